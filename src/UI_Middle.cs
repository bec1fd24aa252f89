/*
 * Rerolls the selected character's gun abilities for coins. ReSet loads the current stats and
 * prices the next level from the stet table. It also clears the rolled deltas and every ability
 * lock. Random or Retry charges the price and rolls a delta for each unlocked ability, previewing
 * current + delta capped at 200. Save writes that result and calls ReSet. Lock buttons open a
 * jewel message box, and Update disables any button whose lock flag has been set. The price is
 * kept split into a random part and a remainder, and HackingCheck recomputes it before each charge
 * or save.
 */
using UnityEngine;

/// <summary>
///  -총기 업그레이드 메인 부분
/// </summary>
public class UI_Middle : MonoBehaviour
{
    public UIButton m_btnRandom;            // 랜덤 버튼

    public UIButton m_btnRetry;             // 다시하기 버튼

    public UIButton m_btnSave;              // 저장 버튼

    public UIButton m_btnHelp;              // 도움말 버튼

    /// <summary>
    /// Start wires exactly four lock buttons, and the lock flags are indexed 0 to 3 in step with
    /// this array.
    /// </summary>
    public UIButton[] m_btnLock;            // 잠금 버튼

    public UISprite[] m_sprArrow;           // 화살표 스프라이트

    /// <summary>
    /// m_sprArrow, m_txtTxt and m_txtNextAbility are indexed by the same loop over
    /// m_sprArrow.Length, so the other two must be at least as long.
    /// </summary>
    public UILabel[] m_txtTxt;              // 텍스트 배열

    public UILabel m_txtCost;               // 코스트 텍스트

    public UILabel[] m_txtCurAbility;       // 현재 능력치 텍스트

    public UILabel[] m_txtNextAbility;      // 증폭할 능력치 텍스트

    public GameObject m_objPanelHelp;       // 도움말 프리팹

    private SaveData saveData;
    private UserSaveData userData;
    private StetData stetData;
    private SoundManager soundManager;

    private int m_iLevel;                       // 레벨

    private stGunAbility m_stCurGunAbility;     // 현재 총기 능력치
    private stGunAbility m_stAddGunAbility;     // 추가된 총기 능력치
    private stGunAbility m_stResultGunAbility;  // 변경된 총기 능력치

    /// <summary>
    /// True only after a roll. Save does nothing until then.
    /// </summary>
    private bool m_bRandom;                     // 랜덤중
    private int m_iCost = 100;                  // 가격
    private Color m_colPlus = new Color(0.0f, 1.0f, 0.0f, 1.0f);

    private Color m_colMinus = new Color(1.0f, 0.0f, 0.0f, 1.0f);


    /// <summary>
    /// Both defaults are overwritten in Start from stet table row 1. The maximum is exclusive.
    /// </summary>
    private int m_iMinValue = -5;               // 랜덤 최소값
    private int m_iMaxValue = 11;               // 랜덤 최대값

    private string[] m_strArrowName =           // 빈화살표, 초록화살표 스프라이트 이름
    {
        "Gun_NextPoint",
        "Gun_NextPointOn"
    };

    private int m_iRC;		// 랜덤비용
    private int m_iTC;		// 총비용

    private void Awake()
    {
        saveData = GlobalData.instance.saveData;
        userData = GlobalData.instance.userData;
        stetData = GlobalData.instance.stetData;
        soundManager = GlobalData.instance.soundManager;
    }

    private void Start()
    {
        UIEventListener.Get(m_btnRandom.gameObject).onClick += RandomBtnEvent;
        UIEventListener.Get(m_btnRetry.gameObject).onClick += RetryBtnEvent;
        UIEventListener.Get(m_btnSave.gameObject).onClick += SaveBtnEvent;
        UIEventListener.Get(m_btnHelp.gameObject).onClick += HelpBtnEvent;
        UIEventListener.Get(m_btnLock[0].gameObject).onClick += Lock1BtnEvent;
        UIEventListener.Get(m_btnLock[1].gameObject).onClick += Lock2BtnEvent;
        UIEventListener.Get(m_btnLock[2].gameObject).onClick += Lock3BtnEvent;
        UIEventListener.Get(m_btnLock[3].gameObject).onClick += Lock4BtnEvent;

        // <StetTable>
        m_iMinValue = stetData.GetMin(1);
        // The +1 makes the table maximum reachable, because Random.Range with ints excludes its
        // upper bound. For example, a table range of -5 to 10 stores 11 and rolls -5 to 10.
        m_iMaxValue = stetData.GetMax(1) + 1;

        ReSet();
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnRandom.gameObject).onClick -= RandomBtnEvent;
        UIEventListener.Get(m_btnRetry.gameObject).onClick -= RetryBtnEvent;
        UIEventListener.Get(m_btnSave.gameObject).onClick -= SaveBtnEvent;
        UIEventListener.Get(m_btnHelp.gameObject).onClick -= HelpBtnEvent;
        UIEventListener.Get(m_btnLock[0].gameObject).onClick -= Lock1BtnEvent;
        UIEventListener.Get(m_btnLock[1].gameObject).onClick -= Lock2BtnEvent;
        UIEventListener.Get(m_btnLock[2].gameObject).onClick -= Lock3BtnEvent;
        UIEventListener.Get(m_btnLock[3].gameObject).onClick -= Lock4BtnEvent;
    }

    /// <summary>
    /// Update only disables lock buttons. They are enabled again only in ReSet.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < m_btnLock.Length; i++)
        {
            if (userData.m_iGunAbilityLock[i] == 1)
            {
                m_btnLock[i].isEnabled = false;
            }
        }
    }

    /// <summary>
    /// 재설정
    /// </summary>
    private void ReSet()
    {
        m_bRandom = false;

        m_btnRetry.gameObject.SetActive(false);
        m_btnRandom.gameObject.SetActive(true);

        for (int i = 0; i < m_sprArrow.Length; i++ )
        {
            m_sprArrow[i].spriteName = m_strArrowName[0];
            m_txtTxt[i].gameObject.SetActive(true);
            m_txtNextAbility[i].text = string.Empty;
        }

        // <Setting>
        m_stCurGunAbility = saveData.GetGunAbility(userData.m_iCharacterIndex);

        m_iLevel = m_stCurGunAbility.iLevel;
        // Level 21 and above all use the cost in row 21. Lower levels use the next level's row, so
        // level 4 is priced from row 5.
        if (m_iLevel >= 21)
        {
            m_iCost = stetData.GetCost(21);
        }
        else
        {
            int iShopNextLv = m_iLevel + 1;
            m_iCost = stetData.GetCost(iShopNextLv);
        }

        // <HighRand>
		m_iRC = Random.Range( 52, 376 );	// 랜덤비용
		// Example: a cost of 500 with a random part of 100 stores 400. The split is redrawn on
		// every ReSet.
		m_iTC = m_iCost - m_iRC;		// 총비용

        m_txtCost.text = m_iCost.ToString();

        // <Gun>
        m_txtCurAbility[0].text = m_stCurGunAbility.iPower.ToString();
        m_txtCurAbility[1].text = m_stCurGunAbility.iCritical.ToString();
        m_txtCurAbility[2].text = m_stCurGunAbility.iSpeed.ToString();
        m_txtCurAbility[3].text = m_stCurGunAbility.iReload.ToString();

        // <AddAbility>
        m_stAddGunAbility.iLevel = m_iLevel + 1;
        // Zeroed here only. A retry does not clear these, so a locked ability keeps the delta from
        // its last roll, which is 0 before the first roll.
        m_stAddGunAbility.iPower = 0;
        m_stAddGunAbility.iCritical = 0;
        m_stAddGunAbility.iSpeed = 0;
        m_stAddGunAbility.iReload = 0;

        // <ResultAbility>
        m_stResultGunAbility.iLevel = m_iLevel + 1;
        // Until a roll happens, the result equals the current stats.
        m_stResultGunAbility.iPower = m_stCurGunAbility.iPower;
        m_stResultGunAbility.iCritical = m_stCurGunAbility.iCritical;
        m_stResultGunAbility.iSpeed = m_stCurGunAbility.iSpeed;
        m_stResultGunAbility.iReload = m_stCurGunAbility.iReload;

        // <AbilityLock>
        for (int i = 0; i < m_btnLock.Length; i++)
        {
            m_btnLock[i].isEnabled = true;
            // Clears every lock, so locks last for one save at most.
            userData.m_iGunAbilityLock[i] = 0;
        }
    }

    /// <summary>
    /// 랜덤 버튼 이벤트
    /// </summary>
    private void RandomBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RandomClick();
    }

    /// <summary>
    /// 다시하기 버튼 이벤트
    /// </summary>
    private void RetryBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RandomClick();
    }

    /// <summary>
    /// 저장 버튼 이벤트
    /// </summary>
    private void SaveBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        // Ignored until a roll has produced a result.
        if (m_bRandom == true)
        {
            SaveClick();
        }
    }

    /// <summary>
    /// 도움말 버튼 이벤트
    /// </summary>
    private void HelpBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        GameObject obj = Instantiate(m_objPanelHelp) as GameObject;
        obj.transform.parent = transform.root;
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    ///  1번 능력치 잠금
    /// </summary>
    private void Lock1BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        // The lock number passed to the message box is 1-based, while the lock flags are 0-based.
        LockAbility(1, GlobalData.instance.stringData.GetLock1());
    }

    /// <summary>
    /// 2번 능력치 잠금
    /// </summary>
    private void Lock2BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        LockAbility(2, GlobalData.instance.stringData.GetLock2());
    }

    /// <summary>
    /// 3번 능력치 잠금
    /// </summary>
    private void Lock3BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        LockAbility(3, GlobalData.instance.stringData.GetLock3());
    }

    /// <summary>
    /// 4번 능력치 잠금
    /// </summary>
    private void Lock4BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        LockAbility(4, GlobalData.instance.stringData.GetLock4());
    }

    /// <summary>
    /// 능력치 잠금
    /// </summary>
    /// <param name="index">잠금번호</param>
    /// <param name="message">메세지</param>
    private void LockAbility(int index, string message)
    {
        // At least one jewel is needed to open the lock box. Otherwise the jewel purchase box is
        // shown.
        if (saveData.jewel >= 1)
        {
            userData.MsgBoxOneBtn(eOneBtnMsgBox.GunLockAbility, message, string.Empty, index, 0);
        }
        else
        {
            userData.MsgBoxOneBtn(eOneBtnMsgBox.JewelPurchaseBox, GlobalData.instance.stringData.GetPurchaseJewelBox(), string.Empty, 0, 0);
        }
    }

    /// <summary>
    /// 뷴석, 수리비용 검사
    /// </summary>
    private bool HackingCheck()
    {
        bool bResult = false;

        // Recomputes the price from its two parts. A mismatch, or a price of zero or less, flags
        // the data.
        int rnd = m_iTC + m_iRC;

        if (rnd != m_iCost || m_iCost<=0)
        {
            bResult = true;
        }

        // Rolled deltas stay below m_iMaxValue, so this flags only a delta above the rolling
        // range.
        if (m_stAddGunAbility.iPower > m_iMaxValue
                || m_stAddGunAbility.iCritical > m_iMaxValue
                || m_stAddGunAbility.iSpeed > m_iMaxValue
                || m_stAddGunAbility.iReload > m_iMaxValue)
        {
            bResult = true;
        }

        // RandomAbility caps results at 200, so anything larger is flagged.
        if (m_stResultGunAbility.iPower > 200
                || m_stResultGunAbility.iCritical > 200
                || m_stResultGunAbility.iSpeed > 200
                || m_stResultGunAbility.iReload > 200)
        {
            bResult = true;
        }

        return bResult;
    }
    /// <summary>
    /// 저장버튼 클릭 이벤트
    /// </summary>
    private void SaveClick()
    {
        if (HackingCheck())
        {
            GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
            return;
        }

        // Saves first, then ReSet reloads the saved stats, so the new values show and the next
        // level is priced.
        saveData.UpgradeGunAbility(userData.m_iCharacterIndex, m_stResultGunAbility);

        ReSet();
    }

    /// <summary>
    /// 랜덤버튼 클릭 이벤트
    /// </summary>
    private void RandomClick()
    {
        // The check runs before any coins are taken.
        if (HackingCheck())
        {
            GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
            return;
        }

        // Each Random or Retry charges the full price again before rolling.
        if (saveData.coin >= m_iCost)
		{
			saveData.UpgradeGunCost(m_iCost);
            RandomAbility();
        }
        else
        {
            userData.MsgBoxOneBtn(eOneBtnMsgBox.CoinPurchaseBox, GlobalData.instance.stringData.GetPurchaseCoinBox(), string.Empty, 0, 0);
        }
    }

    /// <summary>
    /// 능력치 랜덤
    /// </summary>
    private void RandomAbility()
    {
        m_bRandom = true;

        m_btnRetry.gameObject.SetActive(true);
        m_btnRandom.gameObject.SetActive(false);

        for (int i = 0; i < m_sprArrow.Length; i++)
        {
            m_sprArrow[i].spriteName = m_strArrowName[1];
            m_txtTxt[i].gameObject.SetActive(false);
        }
        // Only unlocked abilities get a new roll. Locked ones keep their existing delta.
        if (userData.m_iGunAbilityLock[0] == 0)
        {
            m_stAddGunAbility.iPower = Random.Range(m_iMinValue, m_iMaxValue);
        }
        if (userData.m_iGunAbilityLock[1] == 0)
        {
            m_stAddGunAbility.iCritical = Random.Range(m_iMinValue, m_iMaxValue);
        }
        if (userData.m_iGunAbilityLock[2] == 0)
        {
            m_stAddGunAbility.iSpeed = Random.Range(m_iMinValue, m_iMaxValue);
        }
        if (userData.m_iGunAbilityLock[3] == 0)
        {
            m_stAddGunAbility.iReload = Random.Range(m_iMinValue, m_iMaxValue);
        }

        // <Result>
        m_stResultGunAbility.iPower = m_stCurGunAbility.iPower + m_stAddGunAbility.iPower;
        // Deltas can be negative, so a result can fall below the current value. No lower bound is
        // applied.
        m_stResultGunAbility.iCritical = m_stCurGunAbility.iCritical + m_stAddGunAbility.iCritical;
        m_stResultGunAbility.iSpeed = m_stCurGunAbility.iSpeed + m_stAddGunAbility.iSpeed;
        m_stResultGunAbility.iReload = m_stCurGunAbility.iReload + m_stAddGunAbility.iReload;

        string strPower = m_stResultGunAbility.iPower.ToString();
        string strCritical = m_stResultGunAbility.iCritical.ToString();
        string strSpeed = m_stResultGunAbility.iSpeed.ToString();
        string strReload = m_stResultGunAbility.iReload.ToString();

        // <MAX>
        if (m_stResultGunAbility.iPower >= 200)
        {
            // Example: 196 + 7 = 203 is stored as 200 and shown as "MAX".
            m_stResultGunAbility.iPower = 200;
            strPower = "MAX";
        }
        if (m_stResultGunAbility.iCritical >= 200)
        {
            m_stResultGunAbility.iCritical = 200;
            strCritical = "MAX";
        }
        if (m_stResultGunAbility.iSpeed >= 200)
        {
            m_stResultGunAbility.iSpeed = 200;
            strSpeed = "MAX";
        }
        if (m_stResultGunAbility.iReload >= 200)
        {
            m_stResultGunAbility.iReload = 200;
            strReload = "MAX";
        }

        // <Color>
        if (m_stAddGunAbility.iPower < 0)
        {
            // Negative deltas show in red with their own minus sign, such as "-3  =  47". Zero or
            // positive deltas show in green with a "+", such as "+0  =  50".
            m_txtNextAbility[0].color = m_colMinus;
            m_txtNextAbility[0].text = m_stAddGunAbility.iPower.ToString() + "  =  " + strPower;
        }
        else
        {
            m_txtNextAbility[0].color = m_colPlus;
            m_txtNextAbility[0].text = "+" + m_stAddGunAbility.iPower.ToString() + "  =  " + strPower;
        }
        if (m_stAddGunAbility.iCritical < 0)
        {
            m_txtNextAbility[1].color = m_colMinus;
            m_txtNextAbility[1].text = m_stAddGunAbility.iCritical.ToString() + "  =  " + strCritical;
        }
        else
        {
            m_txtNextAbility[1].color = m_colPlus;
            m_txtNextAbility[1].text = "+" + m_stAddGunAbility.iCritical.ToString() + "  =  " + strCritical;
        }
        if (m_stAddGunAbility.iSpeed < 0)
        {
            m_txtNextAbility[2].color = m_colMinus;
            m_txtNextAbility[2].text = m_stAddGunAbility.iSpeed.ToString() + "  =  " + strSpeed;
        }
        else
        {
            m_txtNextAbility[2].color = m_colPlus;
            m_txtNextAbility[2].text = "+" + m_stAddGunAbility.iSpeed.ToString() + "  =  " + strSpeed;
        }
        if (m_stAddGunAbility.iReload < 0)
        {
            m_txtNextAbility[3].color = m_colMinus;
            m_txtNextAbility[3].text = m_stAddGunAbility.iReload.ToString() + "  =  " + strReload;
        }
        else
        {
            m_txtNextAbility[3].color = m_colPlus;
            m_txtNextAbility[3].text = "+" + m_stAddGunAbility.iReload.ToString() + "  =  " + strReload;
        }
    }
}
