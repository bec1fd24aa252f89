/*
 * Popup menu for EveryPlay video recording. Start wires each button and the face-cam toggle, then
 * hides the ones that do not apply. Start recording is hidden while already recording, share and
 * edit stay hidden until a recording has finished, and face cam is hidden when face-cam recording
 * is off. Each action button calls EveryPlayManager and then CommonFuntion, which plays the click
 * sound, resumes the game and destroys the menu.
 */
using UnityEngine;

public class Panel_EveryPlayMenu : MonoBehaviour
{
    public UIButton m_btnExit;
    public UIButton m_btnStartRecording;
    public UIButton m_btnOpenEveryPlay;
    public UIButton m_btnShareVideo;
    public UIButton m_btnEditVideo;
    public UIToggle m_togFaceCam;

    private SoundManager soundManager;

    void Awake()
    {
        soundManager = GlobalData.instance.soundManager;
    }

	// Use this for initialization
	void Start ()
    {
        UIEventListener.Get(m_btnExit.gameObject).onClick += ExitEvent;
        UIEventListener.Get(m_btnStartRecording.gameObject).onClick += StartRecordingEvent;
        UIEventListener.Get(m_btnOpenEveryPlay.gameObject).onClick  += EveryPlayEvent;
        UIEventListener.Get(m_btnShareVideo.gameObject).onClick  += ShareVideoEvent;
        UIEventListener.Get(m_btnEditVideo.gameObject).onClick   += EditVideoEvent;
        UIEventListener.Get(m_togFaceCam.gameObject).onClick     += FaceCamEvent;

        // These states are checked only once, in Start, so the buttons do not update if the state
        // changes while the menu is open.
        if(EveryPlayManager.instance.IsRecording())
        {
            m_btnStartRecording.gameObject.SetActive(false);
        }

        if(EveryPlayManager.instance.IsRecordingFinished() == false)
        {
            m_btnShareVideo.gameObject.SetActive(false);
            m_btnEditVideo.gameObject.SetActive(false);
        }

        if(EveryPlayManager.instance.IsFaceCamRecording() == false)
        {
            m_togFaceCam.gameObject.SetActive(false);
        }
	}

    void OnDestroy()
    {
        UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitEvent;
        UIEventListener.Get(m_btnStartRecording.gameObject).onClick -= StartRecordingEvent;
        UIEventListener.Get(m_btnOpenEveryPlay.gameObject).onClick  -= EveryPlayEvent;
        UIEventListener.Get(m_btnShareVideo.gameObject).onClick  -= ShareVideoEvent;
        UIEventListener.Get(m_btnEditVideo.gameObject).onClick  -= EditVideoEvent;
        // Handlers are removed on destroy so the listeners on the button objects stop calling into
        // this destroyed component.
        UIEventListener.Get(m_togFaceCam.gameObject).onClick  -= FaceCamEvent;
    }

    /// <summary>
    /// 취소
    /// </summary>
    private void ExitEvent(GameObject go)
    {
        CommonFuntion();
    }

    /// <summary>
    /// 녹화시작
    /// </summary>
    private void StartRecordingEvent(GameObject go)
    {
        EveryPlayManager.instance.StartRecording();
        CommonFuntion();
    }

    /// <summary>
    /// EveryPlay 이동
    /// </summary>
    private void EveryPlayEvent(GameObject go)
    {
        EveryPlayManager.instance.ShowEveryPlay();
        CommonFuntion();
    }

    /// <summary>
    /// 비디오 공유
    /// </summary>
    private void ShareVideoEvent(GameObject go)
    {
        EveryPlayManager.instance.ShowSharingMode();
        CommonFuntion();
    }

    /// <summary>
    /// 비디오 편집
    /// </summary>
    private void EditVideoEvent(GameObject go)
    {
        EveryPlayManager.instance.PlayLastRecording();
        CommonFuntion();
    }

    /// <summary>
    /// 페이스 캠
    /// </summary>
    private void FaceCamEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        // The toggle shows the bool that FaceCamMode returns, not its own click state, so it
        // follows the manager. The menu stays open after this.
        m_togFaceCam.value = EveryPlayManager.instance.FaceCamMode();
    }

    /// <summary>
    /// 공통 기능 정리
    /// </summary>
    private void CommonFuntion()
    {
        soundManager.PlayOneShot(eSound.Button);

        // Restoring timeScale to 1 and clearing Pause before the panel is removed means every exit
        // path, including Exit, resumes play.
        Time.timeScale = 1;
        GlobalData.instance.Pause = false;
        Destroy(gameObject);
    }
}
