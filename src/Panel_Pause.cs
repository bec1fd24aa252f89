/*
 * Pause menu that resumes play, quits to stage selection, and edits the one-hand and sensor
 * settings kept in userData. The sensor setting is an integer that the buttons keep between 5 and
 * 100 in steps of 5, and the slider shows it divided by 100. Both ways of leaving reset
 * Time.timeScale, clear the Pause flag and save userData before the panel destroys itself.
 */
using UnityEngine;

public class Panel_Pause : MonoBehaviour 
{
	private UserSaveData userData;
	private SaveData saveData;
	private BGMManager bgmManager;
	private SoundManager soundManager;

	public UIButton m_btnContinue = null;
	public UIButton m_btnExit = null;
	public UIButton m_btnMinus = null;
	public UIButton m_btnPlus = null;
	public UIToggle m_togOneHand = null;
	public UISlider m_sldSensor = null;

	private int m_iSensorValue = 5;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		bgmManager = GlobalData.instance.bgmManager;
		soundManager = GlobalData.instance.soundManager;
	}

	// Use this for initialization
	void Start () 
	{
		SetButtonState();

		UIEventListener.Get(m_btnContinue.gameObject).onClick += ContinueBtnEvent;
		UIEventListener.Get(m_btnExit.gameObject).onClick += ExitBtnEvent;
		UIEventListener.Get(m_togOneHand.gameObject).onClick += OneHandBtnEvent;
		UIEventListener.Get(m_btnMinus.gameObject).onClick += MinusBtnEvent;
		UIEventListener.Get(m_btnPlus.gameObject).onClick += PlusBtnEvent;
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnContinue.gameObject).onClick -= ContinueBtnEvent;
		UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitBtnEvent;	
		UIEventListener.Get(m_togOneHand.gameObject).onClick -= OneHandBtnEvent;	
		UIEventListener.Get(m_btnMinus.gameObject).onClick -= MinusBtnEvent;	
		UIEventListener.Get(m_btnPlus.gameObject).onClick -= PlusBtnEvent;	
	}
	
	void SetButtonState()
	{
		// m_iOneHandPlay is stored as 1 or 0, and the toggle shows 1 as on.
		m_togOneHand.value = (userData.m_iOneHandPlay == 1) ?  true : false;
		m_sldSensor.value = userData.m_iSensor / 100.0f;
	}

	void ContinueBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		Time.timeScale = 1.0f;
		GlobalData.instance.Pause = false;
		
		// The main camera's FPSCamera reapplies the sensitivity, so a change made here takes
		// effect when play resumes.
		FPSCamera fpsCamera = Camera.main.gameObject.GetComponent<FPSCamera>();
		fpsCamera.MouseSensitivitySetting();
		
		userData.SaveData();
		
		Destroy(gameObject);
	}
	
	void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);

		Time.timeScale = 1.0f;
		GlobalData.instance.Pause = false;

		// Save data is updated through ShopItemDelete and UseRandomItem, and the music switches
		// from track 1 to track 0 before the scene load.
		saveData.ShopItemDelete();
		saveData.UseRandomItem();
		bgmManager.Stop(1);
		bgmManager.Play(0);
		soundManager.AllStop();
		
		userData.SaveData();
		
		Application.LoadLevel("6.StageSelect");
		
		Destroy(gameObject);
	}
	
	void OneHandBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);

		userData.m_iOneHandPlay = (userData.m_iOneHandPlay == 0) ?  1 : 0;
	}
	
	void MinusBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		userData.m_iSensor -= m_iSensorValue;
		
		// A result of 0 or below is reset to one step instead; 5 − 5 = 0 becomes 5.
		if (userData.m_iSensor <= 0)
		{
			userData.m_iSensor = m_iSensorValue;
		}
		
		m_sldSensor.value = userData.m_iSensor / 100.0f;
	}

	void PlusBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		userData.m_iSensor += m_iSensorValue;
		
		// Capped at 100, which is a full slider.
		if (userData.m_iSensor >= 100)
		{
			userData.m_iSensor = 100;
		}
		
		m_sldSensor.value = userData.m_iSensor / 100.0f;
	}
	
	/// <summary>
	/// Turns the slider back into the integer setting by truncation, so a slider at 0.437 stores
	/// 43; unlike the minus button, this path sets no floor of 5.
	/// </summary>
	public void SensorSliderEvent()
	{
		float fsldSensorValue = m_sldSensor.value * 100.0f;
		userData.m_iSensor = (int)fsldSensorValue;
	}
}
