/*
 * Wires the bottom buttons of the ranking screen. Option, quest and recording menu panels are
 * spawned under the root, invite calls fbManager's friend selector request, and shop slides the
 * ranking panel out before loading the shop scene. A marker above the quest button is shown when
 * either quest new-mark flag is 1 at Start and is removed when the quest panel opens.
 */
using UnityEngine;
using System.Collections;

public class UI_BottomBtnRanking : MonoBehaviour {	
	
	public GameObject m_btnOption;
	public GameObject m_btnInvite;
	public GameObject m_btnShop;
	public GameObject m_btnQuest;
	public GameObject m_btnEveryPlay;
	
	public GameObject m_objPanelOption;
	public GameObject m_objPanelQuest;
	public GameObject m_objNewQuestSuccessPrefab;
	public GameObject m_objPanelEveryPlayMenu;
	
	public UI_Ranking m_UIRanking;
	
	private UserSaveData userData;
	private SoundManager soundManager;
	
	/// <summary>
	/// Only created in Start when a new mark is pending, so it may stay null.
	/// </summary>
	private GameObject m_objNewQuestSuccess;
	
	void Awake () 
	{
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start () 
	{
		UIEventListener.Get(m_btnOption).onClick += OptionEvent;
		UIEventListener.Get(m_btnInvite).onClick += InviteEvent;
		UIEventListener.Get(m_btnShop).onClick += ShopEvent;
		UIEventListener.Get(m_btnQuest).onClick += QuestEvent;
		UIEventListener.Get(m_btnEveryPlay).onClick += EveryPlayEvent;
		
		if(userData.m_iMainQuestNewMark == 1 || userData.m_iSubQuestNewMark == 1)
		{
			m_objNewQuestSuccess = Instantiate(m_objNewQuestSuccessPrefab) as GameObject;
			m_objNewQuestSuccess.transform.parent = transform;
			m_objNewQuestSuccess.transform.localScale = Vector3.one;
			Vector3 vBtnPos = m_btnQuest.transform.localPosition;
			// Places the marker 56 units above the quest button in this object's local space.
			vBtnPos.y += 56.0f;
			m_objNewQuestSuccess.transform.localPosition = vBtnPos;
		}
		
		// The recording button is hidden when EveryPlayManager reports recording as unavailable.
		if(!EveryPlayManager.instance.IsEveryPlay())
		{
			m_btnEveryPlay.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnOption).onClick -= OptionEvent;
		UIEventListener.Get(m_btnInvite).onClick -= InviteEvent;
		UIEventListener.Get(m_btnShop).onClick -= ShopEvent;
		UIEventListener.Get(m_btnQuest).onClick -= QuestEvent;
		UIEventListener.Get(m_btnEveryPlay).onClick -= EveryPlayEvent;
	}
	
	private void OptionEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		GameObject option = Instantiate(m_objPanelOption) as GameObject;
		// Parented to the root rather than this bar, with scale reset to one after reparenting.
		option.transform.parent = transform.root;
		option.transform.localScale = Vector3.one;
	}
	
	private void InviteEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		GlobalData.instance.fbManager.CallAppRequestAsFriendSelector();
	}
	
	private void ShopEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		m_UIRanking.SceneOut();
		StartCoroutine(ShopScene());
	}
	
	private void QuestEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		Destroy(m_objNewQuestSuccess);
		
		GameObject quest = Instantiate(m_objPanelQuest) as GameObject;
		quest.transform.parent = transform.root;
		quest.transform.localScale = Vector3.one;
	}
	
	private void EveryPlayEvent(GameObject go)
	{
		// While GlobalData.REC is set, the same button stops recording instead of opening the
		// menu, and it plays no click sound.
		if(GlobalData.instance.REC)
		{
			EveryPlayManager.instance.StopRecording();
		}
		else
		{
			soundManager.PlayOneShot(eSound.Button);
			
			GameObject menu = Instantiate(m_objPanelEveryPlayMenu) as GameObject;
			menu.transform.parent = transform.root;
			menu.transform.localScale = Vector3.one;
			menu.transform.localPosition = Vector3.zero;
		}
	}
	
	IEnumerator ShopScene()
	{
		// Waits out the 0.3 second SceneOut tween before switching scenes.
		yield return new WaitForSeconds(0.3f);
		
		Application.LoadLevel("5.Shop");
	}
}
