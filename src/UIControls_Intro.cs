/*
 * Drives the title screen. Start applies the stored volumes, starts the title BGM, wires the
 * EveryPlay, Facebook and guest buttons, and sends a version check to the server. Each frame,
 * Update shows the EveryPlay button only while EveryPlay is available and opens an exit message
 * box on Escape. Both login buttons lead to the ranking scene, either directly or through Facebook
 * login.
 */
using UnityEngine;

public class UIControls_Intro : MonoBehaviour
{
    public UIButton m_btnEveryPlay;
    public GameObject m_btnFBLogin;
    public GameObject m_btnGuestLogin;
    public GameObject m_objPanelEveryPlayMenu;

    private UserSaveData userData;
    private ServerData serverData;
    private FBManager fbManager;

    private BGMManager bgmManager;
    private SoundManager soundManager;

    void Awake()
    {
        userData    = GlobalData.instance.userData;
        serverData  = GlobalData.instance.serverData;
        fbManager   = GlobalData.instance.fbManager;

        bgmManager      = GlobalData.instance.bgmManager;
        soundManager    = GlobalData.instance.soundManager;
    }

	// Use this for initialization
	void Start ()
    {
        // Volumes are set before Play so the title music starts at the saved level.
        bgmManager.Volume(userData.m_iBGM);
        soundManager.Volume(userData.m_iSound);
        bgmManager.Play((int)eBGM.TitleBack);

        UIEventListener.Get(m_btnEveryPlay.gameObject).onClick     += EveryPlayEvent;
        UIEventListener.Get(m_btnFBLogin).onClick   += FBLoginEvent;
        UIEventListener.Get(m_btnGuestLogin).onClick += GuestLoginEvent;
        
        serverData.Send_VersionCheck();
	}

    void OnDestroy()
    {
        UIEventListener.Get(m_btnEveryPlay.gameObject).onClick -= EveryPlayEvent;
        UIEventListener.Get(m_btnFBLogin).onClick -= FBLoginEvent;
        UIEventListener.Get(m_btnGuestLogin).onClick -= GuestLoginEvent;
    }
	
	// Update is called once per frame
	void Update ()
    {
        EveryPlayCheck();
        BackButton();
	}

    private void EveryPlayCheck()
    {
        if(EveryPlayManager.instance.IsEveryPlay() == false)
        {
            m_btnEveryPlay.gameObject.SetActive(false);
        }
        else
        {
            m_btnEveryPlay.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 이브리플레이 이벤트
    /// </summary>
    private void EveryPlayEvent(GameObject go)
    {
        // While recording, the button stops the recording without a click sound and without
        // opening the menu.
        if (GlobalData.instance.REC)        EveryPlayManager.instance.StopRecording();
        else
        {
            soundManager.PlayOneShot(eSound.Button);

            GameObject obj = Instantiate(m_objPanelEveryPlayMenu) as GameObject;
            // The menu is parented to the scene root and reset to unit scale at the origin.
            obj.transform.parent = transform.root;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 페이스북 로그인 이벤트
    /// </summary>
    private void FBLoginEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        // When the player is not logged in, only the login is started, and the scene is not
        // changed here.
        if (FB.IsLoggedIn == false) fbManager.CallFBLogin();
        else Application.LoadLevel("3.Ranking");
    }

    /// <summary>
    /// 게스트 로그인 이벤트
    /// </summary>
    private void GuestLoginEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        // A guest first ends any open Facebook session, then always goes to the ranking scene.
        if (FB.IsLoggedIn) fbManager.CallFBLogout();
        Application.LoadLevel("3.Ranking");
    }

    /// <summary>
    /// 뒤로가기 버튼
    /// </summary>
    private void BackButton()
    {
        // GetKeyUp fires once per release, so one press opens one message box.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            userData.MsgBoxOneBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetGameExit(), string.Empty, 0, 0);
        }
    }
}
