/*
 * Options popup that edits settings held in the shared user data. Start copies the stored settings
 * into the toggles and the sensor slider, registers click handlers and shows the client version.
 * Each toggle handler flips its 0/1 value in place; sound and BGM also apply their volume at once.
 * Changes are written to storage only when Exit calls SaveData, after which the panel is
 * destroyed.
 */
using UnityEngine;

public class Panel_Option : MonoBehaviour
{
    public GameObject m_btnExit;
    public GameObject m_btnMinus;
    public GameObject m_btnPlus;

    public UIToggle m_togSound;
    public UIToggle m_togBGM;
    public UIToggle m_togVibrate;
    public UIToggle m_togMotionReload;
    public UIToggle m_togOneHand;

    public UISlider m_sldSensor;

    public UILabel m_txtVersion;

    private UserSaveData userData;
    private SoundManager soundManager;
    private BGMManager bgmManager;

    /// <summary>
    /// Step used by the minus and plus buttons, and also the lowest sensor value MinusEvent allows.
    /// </summary>
    private int m_iSensorValue = 5;

    void Awake()
    {
        userData        = GlobalData.instance.userData;
        soundManager    = GlobalData.instance.soundManager;
        bgmManager      = GlobalData.instance.bgmManager;
    }

	// Use this for initialization
	void Start ()
    {
        SetButtonState();

        UIEventListener.Get(m_btnExit).onClick += ExitEvent;

        UIEventListener.Get(m_btnMinus).onClick += MinusEvent;
        UIEventListener.Get(m_btnPlus).onClick += PlusEvent;

        UIEventListener.Get(m_togSound.gameObject).onClick += SoundEvent;
        UIEventListener.Get(m_togBGM.gameObject).onClick += BGMEvent;
        UIEventListener.Get(m_togVibrate.gameObject).onClick += VibrateEvent;
        UIEventListener.Get(m_togMotionReload.gameObject).onClick += MotionReloadEvent;
        UIEventListener.Get(m_togOneHand.gameObject).onClick += OneHandEvent;

        m_txtVersion.text = "version  " + userData.client_version;
	}

    void OnDestroy()
    {
        UIEventListener.Get(m_btnExit).onClick -= ExitEvent;

        UIEventListener.Get(m_btnMinus).onClick -= MinusEvent;
        UIEventListener.Get(m_btnPlus).onClick -= PlusEvent;

        UIEventListener.Get(m_togSound.gameObject).onClick -= SoundEvent;
        UIEventListener.Get(m_togBGM.gameObject).onClick -= BGMEvent;
        UIEventListener.Get(m_togVibrate.gameObject).onClick -= VibrateEvent;
        UIEventListener.Get(m_togMotionReload.gameObject).onClick -= MotionReloadEvent;
        UIEventListener.Get(m_togOneHand.gameObject).onClick -= OneHandEvent;
    }

    /// <summary>
    /// 버튼 상태
    /// </summary>
    private void SetButtonState()
    {
        // A stored 1 shows as on; any other value shows as off.
        m_togSound.value = userData.m_iSound == 1 ? true : false;
        m_togBGM.value = userData.m_iBGM == 1 ? true : false;
        m_togVibrate.value = userData.m_iVibrate == 1 ? true : false;
        m_togMotionReload.value = userData.m_iMotionReload == 1 ? true : false;
        m_togOneHand.value = userData.m_iOneHandPlay == 1 ? true : false;

        // The sensor is stored as 0 to 100 and the slider uses 0 to 1, so 45 shows as 0.45.
        m_sldSensor.value = userData.m_iSensor / 100f;
    }

    /// <summary>
    /// Exit 버튼 이벤트
    /// </summary>
    private void ExitEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        userData.SaveData();
        Destroy(gameObject);
    }

    /// <summary>
    /// 센서 값 아래로
    /// </summary>
    private void MinusEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        userData.m_iSensor -= m_iSensorValue;
        // Values at or below zero reset to the step. For example, 5 - 5 = 0 becomes 5, so the
        // lowest value is 5, not 0.
        if (userData.m_iSensor <= 0) userData.m_iSensor = m_iSensorValue;

        m_sldSensor.value = userData.m_iSensor / 100f;
    }

    /// <summary>
    /// 센서 값 위로
    /// </summary>
    private void PlusEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        
        userData.m_iSensor += m_iSensorValue;
        // The value is capped at 100, so 98 + 5 = 103 becomes 100.
        if (userData.m_iSensor >= 100) userData.m_iSensor = 100;

        m_sldSensor.value = userData.m_iSensor / 100f;
    }

    /// <summary>
    /// 사운드 이벤트
    /// </summary>
    private void SoundEvent(GameObject go)
    {
        // Volume is applied before the click sound, so the click plays under the new setting.
        userData.m_iSound = userData.m_iSound == 0 ? 1 : 0;
        soundManager.Volume(userData.m_iSound);
        
        soundManager.PlayOneShot(eSound.Button);
    }

    /// <summary>
    /// BGM 이벤트
    /// </summary>
    private void BGMEvent(GameObject go)
    {
        userData.m_iBGM = userData.m_iBGM == 0 ? 1 : 0;
        bgmManager.Volume(userData.m_iBGM);

        soundManager.PlayOneShot(eSound.Button);
    }

    /// <summary>
    /// 진동 이벤트
    /// </summary>
    private void VibrateEvent(GameObject go)
    {
        userData.m_iVibrate = userData.m_iVibrate == 0 ? 1 : 0;
        
        soundManager.PlayOneShot(eSound.Button);
    }

    /// <summary>
    /// 오토리로드 이벤트
    /// </summary>
    private void MotionReloadEvent(GameObject go)
    {   
        userData.m_iMotionReload = userData.m_iMotionReload == 0 ? 1 : 0;

        soundManager.PlayOneShot(eSound.Button);
    }

    /// <summary>
    /// 한손모드 버튼 이벤트
    /// </summary>
    private void OneHandEvent(GameObject go)
    {
        userData.m_iOneHandPlay = userData.m_iOneHandPlay == 0 ? 1 : 0;

        soundManager.PlayOneShot(eSound.Button);
    }

    /// <summary>
    /// Sensor 슬라이드 Event
    /// </summary>
    public void SensorSliderEvent()
    {
        // The int cast truncates, so a slider value of 0.457 gives 45.7 and stores 45. The slider
        // is not snapped to the step of 5, so it can store values such as 47.
        float sensor = m_sldSensor.value * 100;
        userData.m_iSensor = (int)sensor;
    }
}
