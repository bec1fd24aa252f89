/*
 * Map selection toggle that hides itself until the previous map is cleared and shows the stored
 * map as selected. Choosing a different map saves the choice and opens a map info panel.
 */
using UnityEngine;

public class WordMapSelectBtn : MonoBehaviour {
	public int m_iIndex;
	public GameObject m_objPanelMapInfo;
	
	private UserSaveData userData;
	private SaveData saveData;
	private SoundManager soundManager;
	
	private UIToggle m_rtnStage;
	
	private bool m_bStartInit;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start()
	{
		m_rtnStage = GetComponent<UIToggle>();
		UIEventListener.Get(m_rtnStage.gameObject).onClick += StageBtnEvent;
		
		MapLockCheck();
		MapSelectCheck();
		
		m_bStartInit = true;
	}
	
	void OnDestroy()
	{
		// Skips unsubscribing when Start never ran, since m_rtnStage is then unset.
		if(!m_bStartInit)
		{
			return;
		}
		UIEventListener.Get(m_rtnStage.gameObject).onClick -= StageBtnEvent;
	}
	
	void MapLockCheck()
	{
		if(m_iIndex == 1)
		{
			return;
		}
		// Map 1 is always open. Any other map n needs a clear rank that is neither negative nor F
		// on stage 15 of the map at index n - 2, so map 3 checks GetClearStage(1, 15).
		if(saveData.GetClearStage(m_iIndex - 2, 15) < 0 || saveData.GetClearStage(m_iIndex - 2, 15) == (int)eRANK.F)
		{
			gameObject.SetActive(false);
		}
	}
	
	void MapSelectCheck()
	{
		if(userData.m_iSelectMapIndex == m_iIndex)
		{
			m_rtnStage.value = true;
		}
		else
		{
			m_rtnStage.value = false;
		}
	}
	
	void StageBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		if(userData.m_iSelectMapIndex != m_iIndex)
		{
			userData.m_iSelectMapIndex = m_iIndex;
			userData.SaveData();
			
			GameObject objMapInfo = Instantiate(m_objPanelMapInfo) as GameObject;
			objMapInfo.transform.parent = transform.root;
			objMapInfo.transform.localScale = Vector3.one;
			objMapInfo.transform.position = Vector3.zero;
		}
	}
}
