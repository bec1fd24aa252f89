/*
 * Drives the ranking screen. On entry it starts the tutorial or the daily gift check, it slides
 * the ranking panel out before loading the stage select scene, and it asks to quit on the back
 * key.
 */
using UnityEngine;
using System.Collections;

public class UIControls_Ranking : MonoBehaviour {	
	
	public GameObject m_btnStart;
	public UI_Ranking m_UIRanking;
	public GameObject m_objDayGift;
	
	private UserSaveData userData;
	private SaveData saveData;
	private SoundManager soundManager;
	
	void Awake () 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start () 
	{
		UIEventListener.Get(m_btnStart).onClick += StarttEvent;
		
		if(saveData.tutorial == 0)
		{
			GlobalData.instance.TutorialLoad();
		}
		else
		{
			DayGiftCheck();
		}
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnStart).onClick -= StarttEvent;
	}
	
	void Update () 
	{
		BackButton();
	}
	
	private void StarttEvent(GameObject go)
	{	
		soundManager.PlayOneShot(eSound.Button);
		
		m_UIRanking.SceneOut();
		// The 0.3 second wait matches the SceneOut tween time, so the scene loads once the panel
		// has left.
		StartCoroutine(StageSelectScene());
	}
	
	private IEnumerator StageSelectScene()
	{
		yield return new WaitForSeconds(0.3f);
		
		Application.LoadLevel("6.StageSelect");
	}
	
	private void DayGiftCheck()
	{
		if(userData.m_bDayGiftCheck)
		{
			return;
		}
		// Set before any branch, so the check runs only once while this flag stays set, even when
		// no gift is shown.
		userData.m_bDayGiftCheck = true;
		
		if(saveData.day_gift_kind == (int)eGiftDay.First)
		{
			GameObject daygift = Instantiate(m_objDayGift) as GameObject;
			daygift.transform.parent = transform.root;
			daygift.transform.localScale = Vector3.one;
		}
		else
		{
			int iSaveTimeStamp = saveData.day_gift_time;
			System.DateTime oSaveDate = userData.DateTimeFromUnixTimeStamp(iSaveTimeStamp);
			System.DateTime oCurDate = System.DateTime.Now;
			// Times are cut to midnight so the gap counts calendar days: a save at 23:50 and a
			// current time of 00:10 the next day give 1.
			System.DateTime oSaveTime = new System.DateTime(oSaveDate.Year, oSaveDate.Month, oSaveDate.Day, 0, 0, 0);
			System.DateTime oCurTime = new System.DateTime(oCurDate.Year, oCurDate.Month, oCurDate.Day, 0, 0, 0);
			System.TimeSpan oGap = oCurTime - oSaveTime;
			int iGap = (int)oGap.TotalDays;
			
			if(iGap <= 0)
			{
				return;
			}
			else if(iGap > 1)
			{
				saveData.DayGiftReset();
			}
			
			GameObject daygift = Instantiate(m_objDayGift) as GameObject;
			daygift.transform.parent = transform.root;
			daygift.transform.localScale = Vector3.one;
		}
	}
	
	private void BackButton()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) 
		{
			// Escape is ignored while the server delay box is up.
			if(GlobalData.instance.GetServerDelayBox())
			{
				return;
			}
			
			userData.MsgBoxOneBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetGameExit(), string.Empty, 0, 0);
		}
	}
}
