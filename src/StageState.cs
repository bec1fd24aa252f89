/*
 * Drives one stage button on the stage-select map. It locks the button until the previous stage is
 * cleared above rank F, shows this stage's own rank badge, and on click spends a ticket to launch
 * the stage. Both checks rerun only when the selected map changes.
 */
using UnityEngine;

public class StageState : MonoBehaviour
{
	public int m_iIndex;
	public UISprite m_sprRank;
	public GameObject m_objLoading;

	UserSaveData userData;
	SaveData saveData;
	/* 사운드 매니저 스크립트 접속 */
	SoundManager soundManager;
	UIButton m_btnStage;

	string[] m_strRankName = { "out_stage_ranks", "out_stage_ranka", "out_stage_rankb" 
			, "out_stage_rankc", "out_stage_rankf" } ;
			
	bool m_bStartInit;
	/// <summary>
	/// Starting at -1, below the 1-based map indices, makes the first Update run the checks.
	/// </summary>
	private int m_iSelectMapIndex = -1;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_btnStage = GetComponent<UIButton>();
		UIEventListener.Get (m_btnStage.gameObject).onClick += StageBtnEvent;
		m_bStartInit = true;
	}
	
	void OnDestroy()
	{
		if( m_bStartInit == false )
			return;
		
		UIEventListener.Get (m_btnStage.gameObject).onClick -= StageBtnEvent;
	}
	
	void Update()
	{
		BtnSettingCheck();
	}
	
	void BtnSettingCheck()
	{
		if( m_iSelectMapIndex == userData.m_iSelectMapIndex )
		{
			return;
		}
		
		m_iSelectMapIndex = userData.m_iSelectMapIndex;
		
		if( m_iIndex > 1 ) //1스테이지는 버튼 활성화 시킨다.
		{
			//이전단계 클리어 스테이지 확인
			int rank = saveData.GetClearStage( userData.m_iSelectMapIndex - 1, m_iIndex - 2 ) ;
			//rank = -1 이면 비활성화 만들어준다.
			if( rank < 0 || rank == (int)eRANK.F )
			{
				m_btnStage.isEnabled = false;
			}
			else
			{
				m_btnStage.isEnabled = true;
			}
		}
		
		RankSetting();
	}
	
	void RankSetting()
	{
		//스테이지 등급
		int rankidx = saveData.GetClearStage( userData.m_iSelectMapIndex - 1, m_iIndex - 1 ) ;
		if( rankidx < 0 )
			m_sprRank.gameObject.SetActive(false);
		else
		{
			m_sprRank.gameObject.SetActive(true);
			// The rank value indexes the badge names directly, so it must stay below 5.
			m_sprRank.spriteName = m_strRankName[ rankidx ] ;
		}
	}
	
	void StageBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		if( saveData.ticket>= 1 )
		{
			// The loading panel's Start calls GameStart, which reads this index and mode.
			userData.m_iStageIndex = m_iIndex ;
			userData.m_eGameMode = eGameMode.Stage;

			saveData.UseTicket(1);
			GameObject obj = (GameObject)Instantiate(m_objLoading);
			GlobalData.instance.UIPositionSetting( obj, m_objLoading
			                                      , transform.root.gameObject);
		}
		else
		{
			TicketPurchaseMsgBox();
		}
	}

	void TicketPurchaseMsgBox()
	{
		string txt = GlobalData.instance.stringData.GetPurchaseTicketBox();
		userData.MsgBoxOneBtn( eOneBtnMsgBox.TicketPurchaseBox, txt
				, string.Empty, 0, 0);
	}
}
