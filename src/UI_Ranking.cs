/*
 * Slides the ranking panel in from the right and fills its grid with one Item_Ranking per friend
 * once fbManager reports its list ready. Update polls fbManager.friend_list_call and clears it, so
 * each ready signal adds the items only once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UI_Ranking : MonoBehaviour {
	
	public UIGrid m_Grid;
	public Item_Ranking m_objItemRanking;

	private SaveData saveData;
	private FBManager fbManager;
	
	private Vector3 m_vScreenOutPos;
	private Vector3 m_vScreenInPos;
	
	private int m_iLoadingCount;
	private int m_iRank = 1;
	
	void Awake()
	{
		saveData = GlobalData.instance.saveData;
		fbManager = GlobalData.instance.fbManager;
	}
	
	void Start () 
	{
		// Off-screen is 1000 pixels past the right edge and on-screen is 10 pixels inside it, both
		// converted to world space; only x is used.
		m_vScreenOutPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 1000, 0, 0));
		m_vScreenInPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 10, 0, 0));
		
		Vector3 vPos = transform.position;
		vPos.x = m_vScreenOutPos.x;
		transform.position = vPos;
		m_vScreenOutPos = vPos;
		
		SceneIn();
		fbManager.Call_RankingInfo();
	}
	
	void Update()
	{
		if(fbManager.friend_list_call)
		{
			fbManager.friend_list_call = false;
			RankingSetting();
		}
	}
	
	private void SceneIn()
	{
		iTween.MoveTo(gameObject, iTween.Hash(
				"x", m_vScreenInPos.x,
				"easeType", "easeOutCubic", 
				"loopType", "none",
				"time", 0.3f, 
				"delay", 0.3f
			)
		);
	}

	public void SceneOut()
	{
		iTween.MoveTo(gameObject, iTween.Hash(
				"x", m_vScreenOutPos.x,
				"easeType", "easeInCubic", 
				"loopType", "none",
				"time", 0.3f, 
				"delay", 0
			)
		);
	}
	
	private void RankingList(int rank, int score, string name, string id)
	{
		Item_Ranking item = Instantiate(m_objItemRanking) as Item_Ranking;
		item.SetInfo(rank, score, name, id);
		item.transform.parent = m_Grid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
	}
	
	private IEnumerator RankingListLoading()
	{
		int iFriendCount = fbManager.appFriends.Count;
		// Null entries are skipped without using up a rank number.
		for(int i=0; i<iFriendCount; i++)
		{
			if(fbManager.appFriends[i] == null)
			{
				continue;
			}
			
			RankingList(m_iRank, fbManager.appFriends[i].score, fbManager.appFriends[i].name, fbManager.appFriends[i].id);
			m_iRank++;
			m_iLoadingCount++;
			
			// Every 10 items the grid is repositioned and the coroutine waits a frame. Example:
			// with 25 friends it yields after items 10 and 20, then repositions once more at the
			// end.
			if(m_iLoadingCount == 10)
			{
				m_iLoadingCount = 0;
				m_Grid.repositionNow = true;
				
				yield return null;
			}
		}
		
		m_Grid.repositionNow = true;
	}
	
	private void RankingSetting()
	{
		// Ranks restart at 1 for each rebuild.
		m_iRank = 1;
		StartCoroutine(RankingListLoading());
	}
}
