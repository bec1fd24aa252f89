/*
 * Drives the top bar of the parts screen: it shows the current character's name, level, coins and
 * jewels, and opens coin or jewel purchase boxes. The level, coin and jewel caches start at -1, so
 * the first Update always writes the labels; after that, each label is rewritten only when the
 * saved value changes. The Back button and the Android Escape key both clear the pending synthesis
 * cost and added experience, then load the gun-edit scene after a short delay. Button handlers are
 * added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class UIControls_PS : MonoBehaviour
{
    public UIButton m_btnBack;                        // Back 버튼.
    public UIButton m_btnCoinPurchase;                // 코인 구입 버튼.
    public UIButton m_btnJewelPurchase;               // 쥬얼 구입 버튼.

    public UILabel m_txtName;                         // 캐릭터 이름.
    public UILabel m_txtLevel;                        // 레벨.
    public UILabel m_txtJewel;                        // 쥬얼.
    public UILabel m_txtCoin;                         // 코인.

    public GameObject m_objCoinPurchase;              // 코인 구입 박스. 
    public GameObject m_objJewelPurchase;             // 쥬얼 구입 박스.

    private UserSaveData userData;                    // 유저데이타 제어 클래스.
    private SaveData saveData;                        // 세이브데이타 제어 클래스.
    private SoundManager soundManager;                // 사운드 매니져 클래스.

    /// <summary>
    /// The -1 start value never equals a real level or amount, so each Check method fills its label
    /// on the first frame.
    /// </summary>
    private int m_iLevel = -1;
    private int m_iCoin = -1;
    private int m_iJewel = -1;
    /// <summary>
    /// String-table ids read through localData.GetString and indexed by m_iCharacterIndex, so the
    /// character index must be 0 to 3.
    /// </summary>
    private int[] m_iCharName = new int[4] { 1041, 1042, 1043, 1044 };

    /// <summary>
    /// Set on the first Escape that starts the scene change, so repeated key presses don't start
    /// the coroutine again.
    /// </summary>
    private bool m_bAndroidBackBtn;

    //-----------------------------------------------------------------------------------------
    // 시 작.
    //-----------------------------------------------------------------------------------------
    private void Awake()
    {
        this.userData = GlobalData.instance.userData;
        this.saveData = GlobalData.instance.saveData;
        this.soundManager = GlobalData.instance.soundManager;
    }
    
    //-----------------------------------------------------------------------------------------
    // 초기 설정.
    //-----------------------------------------------------------------------------------------
    private void Start()
    {
        // Handlers are added through UIEventListener in Start and removed with the same delegates
        // in OnDestroy, so a destroyed panel leaves no listeners behind.
        UIEventListener.Get(this.m_btnBack.gameObject).onClick += this.BackBtnEvent;
        UIEventListener.Get(this.m_btnCoinPurchase.gameObject).onClick += this.CoinPurchaseBtnEvent;
        UIEventListener.Get(this.m_btnJewelPurchase.gameObject).onClick += this.JewelPurchaseBtnEvent;

        // The name is set only once, so it assumes the character doesn't change while this screen
        // is open.
        this.m_txtName.text = GlobalData.instance.localData.GetString(this.m_iCharName[this.userData.m_iCharacterIndex]);
    }

    //-----------------------------------------------------------------------------------------
    // 파괴.
    //-----------------------------------------------------------------------------------------
    private void OnDestroy()
    {
        UIEventListener.Get(this.m_btnBack.gameObject).onClick -= this.BackBtnEvent;
        UIEventListener.Get(this.m_btnCoinPurchase.gameObject).onClick -= this.CoinPurchaseBtnEvent;
        UIEventListener.Get(this.m_btnJewelPurchase.gameObject).onClick -= this.JewelPurchaseBtnEvent;
    }
    //-----------------------------------------------------------------------------------------
    // 업데이트.
    //-----------------------------------------------------------------------------------------
    private void Update()
    {
        // The order matters only in that BackButton runs after the labels are refreshed in the
        // same frame.
        this.LevelCheck();
        this.CoinCheck();
        this.JewelCheck();
        this.BackButton();
    }

    //-----------------------------------------------------------------------------------------
    // 레벨 체크.
    //-----------------------------------------------------------------------------------------
    private void LevelCheck()
    {
        // GetCharacterLevel is called here and, on a change, again on the next line, so the label
        // always shows the value just compared.
        if( this.m_iLevel == this.saveData.GetCharacterLevel(this.userData.m_iCharacterIndex) )
            return;

        this.m_iLevel = this.saveData.GetCharacterLevel(this.userData.m_iCharacterIndex);
        this.m_txtLevel.text = this.m_iLevel.ToString();
    }

    //-----------------------------------------------------------------------------------------
    // 코인 체크.
    //-----------------------------------------------------------------------------------------
    private void CoinCheck()
    {
        // Polled every frame instead of notified, so purchases made in the spawned boxes show up
        // here without a callback.
        if( this.m_iCoin == this.saveData.coin )
            return;

        this.m_iCoin = this.saveData.coin;
        this.m_txtCoin.text = this.m_iCoin.ToString();
    }

    //-----------------------------------------------------------------------------------------
    // 쥬얼 체크.
    //-----------------------------------------------------------------------------------------
    private void JewelCheck()
    {
        if( this.m_iJewel == this.saveData.jewel )
            return;

        this.m_iJewel = this.saveData.jewel;
        this.m_txtJewel.text = this.m_iJewel.ToString();
    }

    //-----------------------------------------------------------------------------------------
    // Back 버튼 이벤트.
    //-----------------------------------------------------------------------------------------
    private void BackBtnEvent( GameObject go )
    {
        this.soundManager.PlayOneShot( eSound.Button );
        // Clearing these before leaving drops any material selection that has not been
        // synthesised, so the next parts screen starts from zero.
        this.userData.m_iSynthesisCost = 0;
        this.userData.m_iSynthesisAddExp = 0;

        // The scene loads 0.3 seconds later, which leaves time for the button sound to play.
        this.StartCoroutine( this.GunEditScene() );
    }

    //-----------------------------------------------------------------------------------------
    // 코인 구입 버튼 이벤트.
    //-----------------------------------------------------------------------------------------
    private void CoinPurchaseBtnEvent( GameObject go )
    {
        this.soundManager.PlayOneShot( eSound.Button );
        // The purchase box prefab is cloned under the UI root; the scale is reset to one after
        // reparenting, so the box isn't left with a scale inherited from the new parent.
        GameObject obj = Instantiate( this.m_objCoinPurchase ) as GameObject;
        obj.transform.parent = this.transform.root;
        obj.transform.localScale = Vector3.one;
    }

    //-----------------------------------------------------------------------------------------
    // 쥬얼 구입 버튼 이벤트.
    //-----------------------------------------------------------------------------------------
    private void JewelPurchaseBtnEvent( GameObject go )
    {
        this.soundManager.PlayOneShot( eSound.Button );
        GameObject obj = Instantiate( this.m_objJewelPurchase ) as GameObject;
        obj.transform.parent = this.transform.root;
        obj.transform.localScale = Vector3.one;
    }

    //-----------------------------------------------------------------------------------------
    // 총 편집 씬 이동.
    //-----------------------------------------------------------------------------------------
    private IEnumerator GunEditScene()
    {
        yield return new WaitForSeconds( 0.3f );
        // Loads the gun-edit scene by name, so the scene must be in the build under exactly this
        // name.
        Application.LoadLevel( "8.GunEdit" );
    }

    //-----------------------------------------------------------------------------------------
    // Back 버튼.
    //-----------------------------------------------------------------------------------------
    private void BackButton()
    {
        if( Input.GetKeyUp( KeyCode.Escape ) )
        {
            // While tutorial is 0, Escape only asks whether to exit the game and never leaves this
            // screen.
            if( saveData.tutorial == 0 )
            {
                this.userData.MsgBoxOneBtn( eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetGameExit(), string.Empty, 0, 0 ); // 게임을 종료 하시겠습니까?
                return;
            }
            
            // Escape is ignored while the server delay box is up.
            if( GlobalData.instance.GetServerDelayBox() ) return;

            if( m_bAndroidBackBtn == true ) return;
            m_bAndroidBackBtn = true;

            // Does the same reset as BackBtnEvent, but runs only once because of
            // m_bAndroidBackBtn.
            this.userData.m_iSynthesisCost = 0;
            this.userData.m_iSynthesisAddExp = 0;
            this.StartCoroutine( this.GunEditScene() );
        }
    }
}
