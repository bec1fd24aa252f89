/*
 * Switches between story, hell gate and world map modes with three toggles. A click shows that
 * mode's object, records the choice in userData.m_iSelectStage and m_eChoiceKind, and may open an
 * info panel. GameModeCheck works the other way, setting toggles and objects from the stored
 * choice. Update keeps the title label in step with the mode and the selected map.
 */
using UnityEngine;

public class UI_ModeSelect : MonoBehaviour
{
	public UILabel m_txtStageName;
	public UIToggle[] m_rtnMode;//0: 스토리모드 1: 지옥모드 2: 월드모드
	public GameObject[] m_objMode;
	public GameObject m_objPanelMapInfo;
	public GameObject m_objPanelHellGateInfo;

	UserSaveData userData;
	SaveData saveData;
	/* 사운드 매니저 스크립트 접속 */
	SoundManager soundManager;
	
	/// <summary>
	/// Element 0 is the hell gate title; the rest follow the map index directly, so map 1 gives
	/// 1132, the same key Panel_MapInfo reaches at index 0.
	/// </summary>
	int[] m_iStageName = {1138, 1132, 1133, 1134, 1135, 1136, 1137};

	/// <summary>
	/// Update reads this to choose the title; GameModeCheck and the mode handlers keep it equal to
	/// userData.m_iSelectStage.
	/// </summary>
	[HideInInspector]
	public eChoiceKind m_eChoiceKind;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_rtnMode[0].gameObject).onClick += Mode1BtnEvent;
		UIEventListener.Get (m_rtnMode[1].gameObject).onClick += Mode2BtnEvent;
		UIEventListener.Get (m_rtnMode[2].gameObject).onClick += Mode3BtnEvent;
		
		// These two are hidden first; GameModeCheck then picks the visible object from the stored
		// choice.
		m_objMode[1].SetActive(false);
		m_objMode[2].SetActive(false);
		
		GameModeCheck();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get (m_rtnMode[0].gameObject).onClick -= Mode1BtnEvent;
		UIEventListener.Get (m_rtnMode[1].gameObject).onClick -= Mode2BtnEvent;
		UIEventListener.Get (m_rtnMode[2].gameObject).onClick -= Mode3BtnEvent;
	}
	
	void Update ()
	{
		if( m_eChoiceKind == eChoiceKind.HellGate )
			m_txtStageName.text = GlobalData.instance.localData.GetString( m_iStageName[0] );
		else
			m_txtStageName.text = GlobalData.instance.localData.GetString( m_iStageName[userData.m_iSelectMapIndex] );
	}
	
	void Mode1BtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		m_objMode[0].SetActive(true);
		m_objMode[1].SetActive(false);
		m_objMode[2].SetActive(false);
		
		userData.m_iSelectStage = (int)eChoiceKind.Story;
		m_eChoiceKind = eChoiceKind.Story;
		
		// After 0.3 seconds the map info panel sets story mode again and calls GameModeCheck,
		// overriding any mode clicked in between.
		GameObject obj = (GameObject)Instantiate(m_objPanelMapInfo);
		obj.transform.parent = transform.root;
		obj.transform.localScale = Vector3.one;
		obj.transform.position = Vector3.zero;
	}
	
	void Mode2BtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		m_objMode[0].SetActive(false);
		m_objMode[1].SetActive(true);
		m_objMode[2].SetActive(false);
		
		userData.m_iSelectStage = (int)eChoiceKind.HellGate;
		m_eChoiceKind = eChoiceKind.HellGate;

		if( saveData.tutorial == 1 )
		{
			GameObject obj = (GameObject)Instantiate(m_objPanelHellGateInfo);
			obj.transform.parent = transform.root;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
		}
	}
	
	void Mode3BtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		m_objMode[0].SetActive(false);
		m_objMode[1].SetActive(false);
		m_objMode[2].SetActive(true);
		
		userData.m_iSelectStage = (int)eChoiceKind.WorldMap;
		m_eChoiceKind = eChoiceKind.WorldMap;
	}

	///게임모드를 확인하여 각각의 설정들을 해준다.
	public void GameModeCheck()
	{
		// Values matching no case leave toggles, objects and m_eChoiceKind unchanged.
		switch( userData.m_iSelectStage )
		{
		case (int)eChoiceKind.Story:
			m_eChoiceKind = eChoiceKind.Story;

			m_rtnMode[0].value = true;
			m_rtnMode[1].value = false;
			m_rtnMode[2].value = false;

			m_objMode[0].SetActive(true);
			m_objMode[1].SetActive(false);
			m_objMode[2].SetActive(false);
			break;
		case (int)eChoiceKind.HellGate:
			m_eChoiceKind = eChoiceKind.HellGate;

			m_rtnMode[0].value = false;
			m_rtnMode[1].value = true;
			m_rtnMode[2].value = false;

			m_objMode[0].SetActive(false);
			m_objMode[1].SetActive(true);
			m_objMode[2].SetActive(false);
			break;
		case (int)eChoiceKind.WorldMap:
			m_eChoiceKind = eChoiceKind.WorldMap;

			m_rtnMode[0].value = false;
			m_rtnMode[1].value = false;
			m_rtnMode[2].value = true;

			m_objMode[0].SetActive(false);
			m_objMode[1].SetActive(false);
			m_objMode[2].SetActive(true);
			break;
		}
	}
}
