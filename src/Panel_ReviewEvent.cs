/*
 * Asks the player for a store review with three buttons; each one plays a click sound and closes
 * the panel.
 */
using UnityEngine;

public class Panel_ReviewEvent : MonoBehaviour
{
	public GameObject m_btnLater;
	public GameObject m_btnNo;
	public GameObject m_btnYes;

	public UILabel m_txtMsg;

	SaveData saveData;
	UserSaveData userData;
	/* 사운드 매니저 스크립트 접속 */
	SoundManager soundManager;
	
	void Awake()
	{
		saveData = GlobalData.instance.saveData;
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_btnLater).onClick += LaterBtnEvent;
		UIEventListener.Get (m_btnNo).onClick += NoBtnEvent;
		UIEventListener.Get (m_btnYes).onClick += YesBtnEvent;
		
		m_txtMsg.text = GlobalData.instance.stringData.GetReviewEvent();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get (m_btnLater).onClick -= LaterBtnEvent;
		UIEventListener.Get (m_btnNo).onClick -= NoBtnEvent;
		UIEventListener.Get (m_btnYes).onClick -= YesBtnEvent;
	}
	
	void LaterBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// Later records nothing, so UIControls_StageSelect may create this panel again when its
		// review condition next holds.
		Destroy(gameObject);
	}
	
	void NoBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// Unlike Later, No and Yes both report their answer to ReviewEventComplete, with false
		// here and true below.
		saveData.ReviewEventComplete(false, 1);
		Destroy(gameObject);
	}
	
	void YesBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// The answer is stored before the store page opens, and only Yes opens it.
		saveData.ReviewEventComplete(true, 1);
		Application.OpenURL( userData.m_strStoreUrl ); 
		Destroy(gameObject);
	}
}
