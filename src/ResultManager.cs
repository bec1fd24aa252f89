/*
 * Shows the end-of-game sequence once ResultManager is flagged by Player.DeathCheck, or by other
 * code setting m_bGameEnd. Awake registers the UI root that Player also uses and pauses for the
 * tutorial when it has not been done. Update ignores Pause, so the countdown runs while the game
 * is frozen. It then shows a clear or fail banner, verifies the score and opens the result panel.
 */
using UnityEngine;

public class ResultManager : MonoBehaviour 
{	
	public GameObject m_objResult;
	public GameObject m_objClearBar;
	public GameObject m_objFailBar;
	public GameObject m_UIRoot;
	
	[HideInInspector]public bool m_bGameEnd = false;
	[HideInInspector]public bool m_bDeath = false;
	[HideInInspector]public bool m_bResultShow = false;	
	
	private UserSaveData userData;
	private SaveData	 saveData;	
	private GameEffect  effectData;
	private BGMManager bgmManager;	
	private SoundManager soundManager;
	
	private bool	m_bDeathEfShow = false;
	private bool    m_bResultBarShow = false;	
	private float 	m_fShowDelay = 2;
	
	private void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;		
		effectData = GlobalData.instance.gameEffect;
		bgmManager = GlobalData.instance.bgmManager;		
		soundManager = GlobalData.instance.soundManager;
						
		// Player.DeathCheck places its continue panel under this root.
		GlobalData.instance.UIRoot = m_UIRoot;		
		
		if(saveData.tutorial == 0)
		{
			GlobalData.instance.Pause = true;
			GlobalData.instance.TutorialLoad();						
		}
		else
		{
			GlobalData.instance.Pause = false;
		}
	}
	
	private void Start()
	{
		userData.m_GameStartTime = System.DateTime.Now;
		bgmManager.Stop((int)eBGM.Basic);
		bgmManager.Play((int)eBGM.InGame);
	}

	// Update is called once per frame
	private void Update () 
	{
		ResultUICheck();		
	}
	
	
	void ResultUICheck()
	{
		if(m_bResultShow == true) return;
		
		if(m_bGameEnd == true)
		{
			// m_fShowDelay starts at 2. After 1 s the banner appears and is destroyed 0.9 s later,
			// and once the delay drops below 0 the result step runs.
			m_fShowDelay -= Time.deltaTime;
			if(m_fShowDelay < 1.0f && m_bResultBarShow == false)
			{
				m_bResultBarShow = true;
				
				if(m_bDeath == true)
				{
					GameObject game_object = Instantiate(m_objFailBar) as GameObject;  
					GlobalData.instance.UIPositionSetting(game_object, m_objFailBar, GlobalData.instance.UIRoot);
					Destroy(game_object, 0.9f);							
				}
				else
				{
					GameObject game_object = Instantiate(m_objClearBar) as GameObject;  
					GlobalData.instance.UIPositionSetting(game_object, m_objClearBar, GlobalData.instance.UIRoot);
					Destroy(game_object, 0.9f);
				}
			}
			
			if(m_fShowDelay < 0.0f)
			{
				GlobalData.instance.Pause = true;
				m_bResultShow = true;

         		saveData.ShopItemDelete();				
          		saveData.UseRandomItem();
				
				// Both branches compute m_iRValue minus m_iTScore, e.g. R 100 and T -5 give 5 +
				// 100 = 105, and T 5 gives 95. If that differs from m_iScore, an exit message box
				// appears instead of the panel. m_bResultShow is already true, so this runs only
				// once.
				int iTime = Mathf.Abs(userData.m_iTScore);
				int iScore = iTime + userData.m_iRValue;
				if(userData.m_iTScore > 0)
				{					
					iScore = userData.m_iRValue - userData.m_iTScore;
				}
				
				if(iScore != userData.m_iScore)
				{
					GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0 );
					return;    
				}
				
				GameObject game_object = Instantiate(m_objResult) as GameObject;  
				GlobalData.instance.UIPositionSetting(game_object, m_objResult, GlobalData.instance.UIRoot);
				Panel_Result panel_result = game_object.GetComponent<Panel_Result>();    
				panel_result.m_bDeath = m_bDeath;				
				
				bgmManager.Stop((int)eBGM.InGame);
				soundManager.PlayOneShot(eSound.Result);
			}
			
			// The death effect is shown once, on the first frame after the game ends.
			if(m_bDeath == true && m_bDeathEfShow == false)
			{
				m_bDeathEfShow = true;
				
				effectData.InstUIEffect(eGameEf.UserDeath);
			}			
		}   
	}
}
