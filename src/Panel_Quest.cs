/*
 * Builds the quest list panel with a main and a sub tab, filling a scroll grid with one Item_Quest
 * per quest read from MainQuest or SubQuest, together with its saved status from SaveData. Start
 * picks the tab from the new-mark flags in UserSaveData, and each tab click clears and rebuilds
 * the grid. Closing the panel resets both flags and saves.
 */
using UnityEngine;

public class Panel_Quest : MonoBehaviour {	
	
	public GameObject m_btnExit;
	public UIGrid m_Grid;
	public UIScrollView m_scrView;
	public UIToggle[] m_rtnMode;
	public GameObject m_imgMainNewMark;
	public GameObject m_imgSubNewMark;
	
	public Item_Quest m_objItemPrefab;
	
	private SaveData saveData;
	private UserSaveData userData;
	private MainQuest mainQuest;
	private SubQuest subQuest;
	private SoundManager soundManager;
	
	/// <summary>
	/// Order of saved status values in the list: all quests with status 1, then 0, then 3, then 2.
	/// Quests with any other status are not listed.
	/// </summary>
	private int[] m_iListSortIndex = new int[]{1, 0, 3, 2};
	
	// Use this for initialization
	void Awake () {
		saveData = GlobalData.instance.saveData;
		userData = GlobalData.instance.userData;
		mainQuest = GlobalData.instance.mainquestData;
		subQuest = GlobalData.instance.subquestData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start () {
		UIEventListener.Get(m_btnExit).onClick += ExitEvent;
		UIEventListener.Get(m_rtnMode[0].gameObject).onClick += MainQuestEvent;
		UIEventListener.Get(m_rtnMode[1].gameObject).onClick += SubQuestEvent;
		
		QuestSetting();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit).onClick -= ExitEvent;
		UIEventListener.Get(m_rtnMode[0].gameObject).onClick -= MainQuestEvent;
		UIEventListener.Get(m_rtnMode[1].gameObject).onClick -= SubQuestEvent;
	}
	
	private void ExitEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		userData.m_iMainQuestNewMark = 0;
		userData.m_iSubQuestNewMark = 0;
		
		userData.SaveData();
		
		Destroy(gameObject);
	}
	
	private void MainQuestEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		MainQuestSetting();
	}
	
	private void SubQuestEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		SubQuestSetting();
	}
	
	private void QuestSetting()
	{
		// A pending main mark wins over a sub mark; with neither, the main tab is shown.
		if(userData.m_iMainQuestNewMark == 1)
		{
			MainQuestSetting();
			m_rtnMode[0].value = true;
			m_rtnMode[1].value = false;
		}
		else if(userData.m_iSubQuestNewMark == 1)
		{
			SubQuestSetting();
			m_rtnMode[0].value = false;
			m_rtnMode[1].value = true;
		}
		else
		{
			MainQuestSetting();
			m_rtnMode[0].value = true;
			m_rtnMode[1].value = false;
		}
		
		// Markers are removed only for tabs without news, and the flags themselves stay until
		// ExitEvent.
		if(userData.m_iMainQuestNewMark == 0)
		{
			Destroy(m_imgMainNewMark);
		}
		if(userData.m_iSubQuestNewMark == 0)
		{
			Destroy(m_imgSubNewMark);
		}
	}
	
	private void GridChildDelete()
	{
		foreach (Transform child in m_Grid.transform)
		{
			Destroy(child.gameObject);
		}
		// Destroy takes effect after the current frame, so detaching pulls the old items out of
		// the grid now and the reposition below only sees the new ones.
		m_Grid.transform.DetachChildren();
	}
	
	private void MainQuestSetting()
	{
		GridChildDelete();
		
		// One pass per status in sort order, so the list is grouped by status while keeping quest
		// order inside each group.
		for(int i=0; i<4; i++)
		{
			// j runs from 1 to GetLength()-1, and save slot j-1 pairs with data row j.
			for(int j=1; j<mainQuest.GetLength(); j++)
			{
				byte bSaveSort = saveData.GetMainQuest(j-1);
				if(bSaveSort == m_iListSortIndex[i])
				{
					int iJewel = mainQuest.GetJewel(j);
					int iCoin = mainQuest.GetCoin(j);
					int iTicket = mainQuest.GetTicket(j);
					int iGrenade = mainQuest.GetGrenade(j);
					int iAtkUp = mainQuest.GetAtkUp(j);
					int iArmor = mainQuest.GetArmor(j);
					int iRevival = mainQuest.GetRevival(j);
					int iMagazine = mainQuest.GetMagazine(j);
					int iCompMark = mainQuest.GetCompensateMark(j);
					string strTitle = mainQuest.GetTitle(j);
					string strDes = mainQuest.GetDes(j);
					
					Item_Quest QuestItem = Instantiate(m_objItemPrefab) as Item_Quest;
					// The first argument marks the list kind: 0 here for main quests, 1 in
					// SubQuestSetting.
					QuestItem.SetInfo(0, j-1, bSaveSort, iCompMark, 
						iJewel, iCoin, iTicket, iGrenade, iAtkUp, iArmor, iRevival, iMagazine, strTitle, strDes);
					QuestItem.transform.parent = m_Grid.transform;
					QuestItem.transform.localScale = Vector3.one;
					QuestItem.transform.localPosition = Vector3.zero;
				}
			}	
		}
		
		// Reposition and scroll reset run after all items exist, so the layout starts from the top
		// of the new list.
		m_Grid.repositionNow = true;
		m_scrView.ResetPosition();
	}
	
	private void SubQuestSetting()
	{
		GridChildDelete();
		
		for(int i=0; i<4; i++)
		{
			for(int j=1; j<subQuest.GetLength(); j++)
			{
				byte bSaveSort = saveData.GetSubQuest(j-1);
				if(bSaveSort == m_iListSortIndex[i])
				{
					int iJewel = subQuest.GetJewel(j);
					int iCoin = subQuest.GetCoin(j);
					int iTicket = subQuest.GetTicket(j);
					int iGrenade = subQuest.GetGrenade(j);
					int iAtkUp = subQuest.GetAtkUp(j);
					int iArmor = subQuest.GetArmor(j);
					int iRevival = subQuest.GetRevival(j);
					int iMagazine = subQuest.GetMagazine(j);
					int iCompMark = subQuest.GetCompensateMark(j);
					string strTitle = subQuest.GetTitle(j);
					string strDes = subQuest.GetDes(j);
					
					Item_Quest QuestItem = Instantiate(m_objItemPrefab) as Item_Quest;
					QuestItem.SetInfo(1, j-1, bSaveSort, iCompMark, 
						iJewel, iCoin, iTicket, iGrenade, iAtkUp, iArmor, iRevival, iMagazine, strTitle, strDes);
					QuestItem.transform.parent = m_Grid.transform;
					QuestItem.transform.localScale = Vector3.one;
					QuestItem.transform.localPosition = Vector3.zero;
				}
			}
		}
		
		m_Grid.repositionNow = true;
		m_scrView.ResetPosition();
	}
}
