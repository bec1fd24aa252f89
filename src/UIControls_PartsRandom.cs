/*
 * Runs one parts draw as soon as the scene starts. Start reads the cost for cash item entry 6 and
 * picks a weighted random part for the current draw type. It then saves the part into the first
 * empty inventory slot, charging jewels or coins. Four coroutines then stagger the presentation:
 * the machine animation at 1 s, the effect and sound at 2.2 s, the part icon at 2.5 s and the
 * result popup at 5 s. Each cost is also held in Awake as a random part plus a remainder, and
 * HackingCheck and HackingCheck_Coin verify that the two still add up before saving.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///  -머신 조작
/// </summary>
public class UIControls_PartsRandom : MonoBehaviour
{
    public SmoothMoves.BoneAnimation m_BoneAnimation;           // 머신 칼드라이버 에니메이션

    public Transform m_trsPartsPos;                             // 부품 생성 위치

    public GameObject m_objPartsIcon;                           // 부품 아이콘 프리팹

    public GameObject m_objEffect;                              // 결과 이펙트 프리팹

    public GameObject m_objResultPopUp;                         // 결과 팝업

    private UserSaveData userData;
    private SaveData saveData;
    private PartsData partsData;
    private PartsRandomData partsrandomData;
    private CashItemData cashitemData;
    private SoundManager soundManager;

    private int m_iItemIndex;                           // 부품 아이템 테이블 인덱스
    private int m_iInvenIndex;                          // 획득한 부품 인벤토리 슬롯 인덱스
    private int m_iCoinCost;
    private int m_iJewelCost;

    /// <summary>
    /// m_iTJ + m_iRJ must equal the jewel cost, and m_iTC + m_iRC must equal the coin cost.
    /// </summary>
    private int m_iTJ;		// 총비용
    private int m_iRJ;		// 랜덤비용
    private int m_iTC;		// 총비용
    private int m_iRC;		// 랜덤비용

    private void Awake()
    {
        userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
        partsData = GlobalData.instance.partsData;
        partsrandomData = GlobalData.instance.partsrandomData;
        cashitemData = GlobalData.instance.cashitemData;
        soundManager = GlobalData.instance.soundManager;

        // <HackingCheck>
        m_iRJ = Random.Range(0, 1024);
        // Example: if GetCost2(6) returns 300 and m_iRJ is 100, m_iTJ becomes 200, and the check
        // adds them back to 300.
        m_iTJ = cashitemData.GetCost2(6) - m_iRJ;

        m_iRC = Random.Range(0, 1024);
        m_iTC = cashitemData.GetCost1(6) - m_iRC;
    }

    private void Start()
    {
        // Read again here. The checks compare the sums built in Awake with these second reads.
        m_iCoinCost = cashitemData.GetCost1(6);
        m_iJewelCost = cashitemData.GetCost2(6);

        RandomResultSetting();
        RandomResult();

        if (saveData.tutorial == 0)
        {
            GlobalData.instance.TutorialLoad();
        }
    }

    private bool HackingCheck()
    {
        bool bResult = false;

        int rnd = m_iTJ + m_iRJ;

        // Returns true when the split no longer adds up to the cost, or when the cost is zero or
        // negative.
        if (rnd != m_iJewelCost || m_iJewelCost <=0)
        {
            bResult = true;
        }

        return bResult;
    }

    private bool HackingCheck_Coin()
    {
        bool bResult = false;

        int rnd = m_iTC + m_iRC;

        if (rnd != m_iCoinCost || m_iCoinCost <= 0)
        {
            bResult = true;
        }

        return bResult;
    }

    /// <summary>
    /// 랜덤 결과 확률 테이블에서 계산하여 부품아이템 테이블 인덱스 설정
    /// </summary>
    private void RandomResultSetting()
    {
        int iTotal = 0;
        // Row 0 is skipped. This first pass sums the chance weights of every row whose type
        // matches the current draw type.
        for (int i = 1; i < partsrandomData.GetLength(); i++)
        {
            int iType = partsrandomData.GetType(i);
            if ((int)userData.m_ePartsRandom == iType)
            {
                iTotal += partsrandomData.GetChance(i);
            }
        }

        // The upper bound is exclusive, so iResult is 0 to iTotal - 1. If no row matches, iTotal
        // is 0, iResult is 0, and m_iItemIndex keeps its default of 0.
        int iResult = Random.Range(0, iTotal);
        iTotal = 0;
        // Walks the matching rows again and picks the first one whose running total exceeds
        // iResult. Example: weights 50, 30 and 20 with iResult 65 give totals 50 and then 80, so
        // the second row is chosen.
        for (int i = 1; i < partsrandomData.GetLength(); i++)
        {
            int iType = partsrandomData.GetType(i);
            if ((int)userData.m_ePartsRandom == iType)
            {
                iTotal += partsrandomData.GetChance(i);
                if (iResult < iTotal)
                {
                    m_iItemIndex = partsrandomData.GetPartsIndex(i);
                    break;
                }
            }
        }

        // Uses the first slot whose value is 0. If no slot is empty, nothing is saved and
        // m_iInvenIndex stays 0.
        for (int i = 0; i < GlobalData.instance.MaxPartsInven; i++)
        {
            if (saveData.GetGunPartsInven(0, i) == 0)
            {
                // High draws charge the jewel cost. Every other draw type charges the coin cost.
                if (userData.m_ePartsRandom == ePartsRandom.High)
                {
                    if (HackingCheck())
                    {
                        GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
                    }
                    else
                    {
                        // <Save>
                        saveData.RandomParts(m_iJewelCost, i, m_iItemIndex, partsData.GetXP(m_iItemIndex));
                    }
                }
                else
                {
                    if (HackingCheck_Coin())
                    {
                        GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
                    }
                    else
                    {
                        // <Save>
                        saveData.RandomParts_Coin(m_iCoinCost, i, m_iItemIndex, partsData.GetXP(m_iItemIndex));
                    }
                }

                // The slot index is recorded, and the loop stops, even when the check fails and
                // the save is skipped.
                m_iInvenIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// 연출
    /// </summary>
    private void RandomResult()
    {
        // All four coroutines start together. The order on screen comes only from their individual
        // delays.
        StartCoroutine(MachineAniPlay());
        StartCoroutine(EffectInst());
        StartCoroutine(PartsItemInst());
        StartCoroutine(PopUpInst());
    }

    /// <summary>
    /// 머신 칼 에니메이션 실행
    /// </summary>
    private IEnumerator MachineAniPlay()
    {
        yield return new WaitForSeconds(1.0f);
        m_BoneAnimation.Play("Start");
    }

    /// <summary>
    /// 부품 아이콘 생성
    /// </summary>
    private IEnumerator PartsItemInst()
    {
        yield return new WaitForSeconds(2.5f);

        GameObject obj = Instantiate(m_objPartsIcon) as GameObject;
        obj.transform.parent = m_trsPartsPos;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        Item_PartsIcon script = obj.GetComponent<Item_PartsIcon>();
        // Passes the drawn item and the slot it was saved in, so the icon shows the part just
        // obtained.
        script.Setting(m_iItemIndex, m_iInvenIndex, false, 10);
    }

    /// <summary>
    ///  이펙트 생성
    /// </summary>
    private IEnumerator EffectInst()
    {
        yield return new WaitForSeconds(2.2f);
        GameObject obj = Instantiate(m_objEffect) as GameObject;
        obj.transform.parent = transform.root;
        obj.transform.localScale = Vector3.one;
        // The negative z places the effect in front of the UI plane.
        obj.transform.localPosition = new Vector3(0.0f, 0.0f, -8.0f);

        soundManager.PlayOneShot(eSound.MachineClose);
    }

    /// <summary>
    /// 팝업 생성
    /// </summary>
    private IEnumerator PopUpInst()
    {
        yield return new WaitForSeconds(5.0f);
        GameObject obj = Instantiate(m_objResultPopUp) as GameObject;
        obj.transform.parent = transform.root;
        obj.transform.localScale = Vector3.one;

        Panel_RandomPopUp script = obj.GetComponent<Panel_RandomPopUp>();
        // Called in the same frame as Instantiate, before the popup's Start, so the popup sees
        // this index.
        script.Setting(m_iItemIndex);
    }
}
