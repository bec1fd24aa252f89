/*
 * Enables the five skin buttons of one character up to the image index its saved level unlocks,
 * and re-evaluates them on any frame where the level has changed. A button click forwards its
 * index to UI_Status and opens the skin confirmation box.
 */
using UnityEngine;

public class Panel_Gallery : MonoBehaviour {
	
	public int m_iCharacterIndex;
	
	public UIButton[] m_btnGallery;
	
	private UserSaveData userData;
	private SaveData saveData;
	private UI_Status m_UI_Status;
	
	private int m_iLevel;
	
	void Awake () 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
	}
	
	void Start () 
	{
		// Looked up by object name, so a GameObject called UI_Status must exist when Start runs.
		m_UI_Status = GameObject.Find("UI_Status").GetComponent<UI_Status>();
		UIEventListener.Get(m_btnGallery[0].gameObject).onClick += Gallery1BtnEvent;
		UIEventListener.Get(m_btnGallery[1].gameObject).onClick += Gallery2BtnEvent;
		UIEventListener.Get(m_btnGallery[2].gameObject).onClick += Gallery3BtnEvent;
		UIEventListener.Get(m_btnGallery[3].gameObject).onClick += Gallery4BtnEvent;
		UIEventListener.Get(m_btnGallery[4].gameObject).onClick += Gallery5BtnEvent;
		
		ImageBtnCheck();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnGallery[0].gameObject).onClick -= Gallery1BtnEvent;
		UIEventListener.Get(m_btnGallery[1].gameObject).onClick -= Gallery2BtnEvent;
		UIEventListener.Get(m_btnGallery[2].gameObject).onClick -= Gallery3BtnEvent;
		UIEventListener.Get(m_btnGallery[3].gameObject).onClick -= Gallery4BtnEvent;
		UIEventListener.Get(m_btnGallery[4].gameObject).onClick -= Gallery5BtnEvent;
	}
	
	void Update () 
	{
		LevelCheck();
	}
	
	private void ImageBtnCheck()
	{
		// Example: iSaveIndex 2 enables buttons 0 to 2 and disables 3 and 4, while a value of 4 or
		// more disables none.
		int iSaveIndex = userData.GetCharImgIndex(saveData.GetCharacterLevel(m_iCharacterIndex));
		for(int i=0; i<5; i++)
		{
			m_btnGallery[i].isEnabled = true;
		}
		
		for(int i=iSaveIndex+1; i<5; i++)
		{
			m_btnGallery[i].isEnabled = false;
		}
		
		// A level of 0 or less also locks the first button, whatever iSaveIndex gave.
		if(saveData.GetCharacterLevel(m_iCharacterIndex) <= 0)
		{
			m_btnGallery[0].isEnabled = false;
		}
		
		// Cached so LevelCheck can tell when the level has changed.
		m_iLevel = saveData.GetCharacterLevel(m_iCharacterIndex);
	}
	
	private void LevelCheck()
	{
		// A cheap per-frame comparison, so the buttons are rebuilt only on a change.
		if(m_iLevel == saveData.GetCharacterLevel(m_iCharacterIndex))
		{
			return;
		}
		ImageBtnCheck();
	}
	
	private void Gallery1BtnEvent(GameObject go)
	{
		SkinChange(0);
	}
	
	private void Gallery2BtnEvent(GameObject go)
	{
		SkinChange(1);
	}
	
	private void Gallery3BtnEvent(GameObject go)
	{
		SkinChange(2);
	}
	
	private void Gallery4BtnEvent(GameObject go)
	{
		SkinChange(3);
	}
	
	private void Gallery5BtnEvent(GameObject go)
	{
		SkinChange(4);
	}
	
	private void SkinChange(int index)
	{
		m_UI_Status.CharSkinChange(index);
		userData.MsgBoxOneBtn(eOneBtnMsgBox.CharSkinChange, GlobalData.instance.stringData.GetCharSkinChoice(), string.Empty, 0, 0);
	}
}
