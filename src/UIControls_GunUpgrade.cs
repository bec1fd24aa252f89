/*
 * Top bar of the gun upgrade screen: the selected character's gun name, its level, and the coin
 * and jewel counts, plus the ways back to the shop. Update polls the save data every frame and
 * rewrites a label only when its cached value differs. The coin and jewel buttons spawn purchase
 * prefabs under the UI root. Leaving, by button or Escape, clears the four ability-lock flags and
 * then loads the shop scene 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///  -총기 능력치 업그레이드
/// </summary>
public class UIControls_GunUpgrade : MonoBehaviour
{
    public UIButton m_btnBack;                      // 뒤로가기 버튼

    public UIButton m_btnCoinPurchase;              // 코인 구매 버튼

    public UIButton m_btnJewelPurchase;             // 보석 구매 버튼

    public UILabel m_txtName;                       // 총기 이름 텍스트

    public UILabel m_txtLevel;                      // 총기 레벨 텍스트

    public UILabel m_txtJewel;                      // 보유 보석 텍스트

    public UILabel m_txtCoin;                       // 보유 코인 텍스트

    public GameObject m_objCoinPurchase;            // 코인 구매 프리팹

    public GameObject m_objJewelPurchase;           // 보석 구매 프리팹

    private UserSaveData userData;
    private SaveData saveData;
    private SoundManager soundManager;

    /// <summary>
    /// The -1 starting values differ from any non-negative saved value, so the first Update fills
    /// all three labels.
    /// </summary>
    private int m_iLevel = -1;
    private int m_iCoin = -1;
    private int m_iJewel = -1;

    /// <summary>
    /// Set once Escape has started the scene change and never cleared, because the scene is
    /// unloaded soon after.
    /// </summary>
    private bool m_bAndroidBackBtn;                 // 백버튼 연타 방지용

    // 캐릭터 이름 id 배열
    private int[] m_iCharName = 
    {
        1041,
        1042,
        1043,
        1044
    };

    private void Awake()
    {
        userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
        soundManager = GlobalData.instance.soundManager;
    }

    private void Start()
    {
        UIEventListener.Get(m_btnBack.gameObject).onClick += BackBtnEvent;
        UIEventListener.Get(m_btnCoinPurchase.gameObject).onClick += CoinPurchaseBtnEvent;
        UIEventListener.Get(m_btnJewelPurchase.gameObject).onClick += JewelPurchaseBtnEvent;

        // The character index picks a string id from m_iCharName, so it must be 0 to 3.
        m_txtName.text = GlobalData.instance.localData.GetString(m_iCharName[userData.m_iCharacterIndex]);
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnBack.gameObject).onClick -= BackBtnEvent;
        UIEventListener.Get(m_btnCoinPurchase.gameObject).onClick -= CoinPurchaseBtnEvent;
        UIEventListener.Get(m_btnJewelPurchase.gameObject).onClick -= JewelPurchaseBtnEvent;
    }

    private void Update()
    {
        // Polling means changes made elsewhere to the save data, for example while a purchase
        // popup is open, reach the labels on the next frame without any callback.
        LevelCheck();
        CoinCheck();
        JewelCheck();
        BackButton();
    }

    /// <summary>
    /// 총기 레벨 체크
    /// </summary>
    private void LevelCheck()
    {
        // The level is read a second time on the line below when it has changed, so both reads
        // must return the same value within a frame.
        if (m_iLevel == saveData.GetCharacterLevel(userData.m_iCharacterIndex))
        {
            return;
        }

        m_iLevel = saveData.GetCharacterLevel(userData.m_iCharacterIndex);
        m_txtLevel.text = m_iLevel.ToString();
    }

    /// <summary>
    /// 코인 체크
    /// </summary>
    private void CoinCheck()
    {
        if (m_iCoin == saveData.coin)
        {
            return;
        }

        m_iCoin = saveData.coin;
        m_txtCoin.text = m_iCoin.ToString();
    }

    /// <summary>
    /// 보석 갯수 체크
    /// </summary>
    private void JewelCheck()
    {
        if (m_iJewel == saveData.jewel)
        {
            return;
        }
        m_iJewel = saveData.jewel;
        m_txtJewel.text = m_iJewel.ToString();
    }

    /// <summary>
    /// 뒤로가기 버튼 이벤트
    /// </summary>
    private void BackBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        StartCoroutine(ShopScene());
    }

    /// <summary>
    /// 코인 구매 버튼 이벤트
    /// </summary>
    private void CoinPurchaseBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        GameObject obj = Instantiate(m_objCoinPurchase) as GameObject;
        // Parenting under the root puts the popup in the same UI hierarchy. Scale is reset because
        // setting the parent keeps the world scale, which would change the local scale.
        obj.transform.parent = transform.root;
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 보석 구매 버튼 이벤트
    /// </summary>
    private void JewelPurchaseBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        GameObject obj = Instantiate(m_objJewelPurchase) as GameObject;
        obj.transform.parent = transform.root;
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 씬 이동
    /// </summary>
    private IEnumerator ShopScene()
    {
        // <AbilityLock>
        for (int i = 0; i < 4; i++ )
        {
            // Clears the lock flags for all four abilities, so no ability stays locked once this
            // screen is left.
            userData.m_iGunAbilityLock[i] = 0;
        }

        // The scene loads 0.3 seconds after the coroutine starts, not at once.
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("5.Shop");
    }

    /// <summary>
    /// 뒤로가기 버튼
    /// </summary>
    private void BackButton()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // While the tutorial flag is 0, Escape opens the exit message box instead of returning
            // to the shop.
            if (saveData.tutorial == 0)
            {
                userData.MsgBoxOneBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetGameExit(), string.Empty, 0, 0);
                return;
            }

            // Escape is ignored while the server delay box is showing.
            if (GlobalData.instance.GetServerDelayBox())
            {
                return;
            }

            // Only the Escape path checks this flag. The back button starts ShopScene directly.
            if (m_bAndroidBackBtn)
            {
                return;
            }
            m_bAndroidBackBtn = true;
            StartCoroutine(ShopScene());
        }
    }
}
