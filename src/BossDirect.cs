//--------------------------------------------------------------------------------
// BossDirect.cs
// 보스등장 연출.
//--------------------------------------------------------------------------------

using UnityEngine;


//================================================================================
// 보스 UI.
//================================================================================
public class BossDirect : MonoBehaviour
{
	//--------------------------------------------------------------------------------
	public	int			m_iBossIndex;			// 보스 인덱스.
	public	GameObject	m_objHealthBarPrefab;
	public	GameObject	m_objDirectBackPrefab;
	public	GameObject	m_objWarningBarPrefab1;
	public	GameObject	m_objWarningBarPrefab2;
	public	GameObject	m_objNameBarPrefab;
	public	GameObject	m_objNamePrefab;
	public	GameObject	m_objWarningNamePrefab;
	public	GameObject	m_objTargetPrefab1;
	public	GameObject	m_objTargetPrefab2;
	public	GameObject	m_objTargetNamePrefab;
	public	GameObject	m_objHitPointPrefab;
	

	/// <summary>
	/// When false, Step5 hides the hit point right after creating it and Step7 skips its blinking;
	/// it starts as true.
	/// </summary>
	[HideInInspector] public	bool	m_bHitPoint = true;
	/// <summary>
	/// Starting pitch of both the main and BG cameras, set in Step1; Step8 raises it by 13 degrees
	/// per second until it reaches 0, so a start of -26 takes two seconds to return.
	/// </summary>
	public	float	m_fCameraAngle;		// 카메라 회전각도.
	/// <summary>
	/// Seconds Step3 lets the opening animation run before stopping it; the targets appear 0.3 s
	/// later, so 0.5 gives a stop at 0.5 s and targets at 0.8 s.
	/// </summary>
	public	float	m_fTargetOpenFrame;		// 에이밍 sprite 펼쳐지는 프레임 길이.
	/// <summary>
	/// Seconds Step8 waits for the m_strTargetClose animation before playing idle and moving to
	/// Step9.
	/// </summary>
	public	float	m_fTargetCloseFrame;	// 에이밍 sprite 닫는 프레임 길이.
	public	string	m_strTargetClose = string.Empty;	// 에이밍 sprite 닫는 애니메이션.


	/// <summary>
	/// Created in Awake rather than Step1; hidden during the sequence and shown again in Step9, or
	/// shown at once in Start when the stage index is 0.
	/// </summary>
	[HideInInspector] public	GameObject	m_objHealthBar;
	/// <summary>
	/// Anything other than Center hides the targets and their name sprite as soon as Step3 creates
	/// them.
	/// </summary>
	[HideInInspector] public	eBossPos	m_eBossPos;
	[HideInInspector] public	eBossType	m_eBossType;


	//--------------------------------------------------------------------------------
	private enum eBossDirect
	{
		/// <summary>
		/// BossDirectCheck does nothing in None; Step9 sets it when the sequence ends.
		/// </summary>
		None = 0,
		Step1,			// 보스UI 제거.
		Step2,			// 보스 등장 대기.
		Step3,			// 보스의 목표접기 시작.
		Step4,			// 목표가 펼쳐짐.
		Step5,			// 명중지점이 보스를 지목함.
		Step6,			// 센터타겟 표시.
		Step7,			// 명중지점 깜빡 깜빡. 목표가 닫힘.
		Step8,			// 보스가 접힘.
		Step9,			// 연출 끝.
	}
	

	//--------------------------------------------------------------------------------
	// 보스 이름.
	private	int[]		m_iBossName = { 1181, 1182, 1183, 1184, 1185 };
	/// <summary>
	/// m_iBossIndex indexes both this array and m_iBossName, so with five entries each it must be 0
	/// to 4; the m_iBossName entry goes to localData.GetString for the name label, and this one
	/// names the target-name sprite.
	/// </summary>
	private	string[]	m_strTargetName = { 	"boss_in_01s",		// 오토마톤-홍건적대장.
												"boss_in_02s",		// 크툴루의 분신.
												"boss_in_04s",		// 이나세 무지카.
												"boss_in_04s",		// 이나세 무지카.
												"boss_in_05s",	};	// 숀-더-데드.


	//--------------------------------------------------------------------------------
	private	UserSaveData	userData;
	private	SoundManager	soundManager;

	/// <summary>
	/// Starts at Step1, so the first Update after Start runs Step1; each step moves it forward by
	/// one, and Step9 sets None.
	/// </summary>
	private	eBossDirect	m_eBossDirect = eBossDirect.Step1;
	/// <summary>
	/// Shared timer for every timed step; each step resets it to 0 as it moves on, so each wait
	/// counts from the previous transition.
	/// </summary>
	private	float	m_fDirectDelay;

	private	GameObject	m_objBGCamera;
	private	GameObject	m_objBack;
	private	GameObject	m_objWarningBar1;
	private	GameObject	m_objWarningBar2;
	private	GameObject	m_objNameBar;
	private	GameObject	m_objName;
	private	GameObject	m_objWarningName;
	private	GameObject	m_objTarget1;
	private	GameObject	m_objTarget2;
	private	GameObject	m_objTargetName;
	private	GameObject	m_objHitPoint;

	/// <summary>
	/// Found by name in Start and hidden in Step1, so those objects must exist in the scene before
	/// Start runs.
	/// </summary>
	private	GameObject	m_objUserUI_1;
	private	GameObject	m_objUserUI_2;
	private	GameObject	m_objUserUI_3;

	private	UILabel		m_txtBossName;

	/// <summary>
	/// Starts false, so the first 0.1 s toggle in Step7 hides the hit point and the second shows
	/// it.
	/// </summary>
	private	bool	m_bHitPointShow;
	private	float	m_fHitPointShow;


	//--------------------------------------------------------------------------------
	void Awake()
	{
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;


		// 다른 UI 이미지들은 연출 끝난 후에 생성하고
		// 연출 UI 가 시작될때 만들어 지도록 BossDirect 에서 생성인데...
		// 체력바는 다른곳에서 건드리기 때문에 연출 끝나지 않아도 미리 만들어둠.
		m_objHealthBar = Instantiate(m_objHealthBarPrefab) as GameObject;
		GlobalData.instance.UIPositionSetting(m_objHealthBar, m_objHealthBarPrefab, GlobalData.instance.UIRoot);

		// 보스 등장 대기.
		if (userData.m_iStageIndex != 0)
		{
			// Stage index 0 skips the sequence entirely; every other stage stays paused until
			// Step9 clears Pause.
			GlobalData.instance.Pause = true;
		}
	}


	//--------------------------------------------------------------------------------
	void Start()
	{
		// 튜토리얼에서는 처리 필요 없음.
		if (userData.m_iStageIndex == 0)
		{
			// Stage 0 shows the health bar immediately and never looks up the cameras or UI
			// objects or starts the warning sound; Update also returns early there.
			m_objHealthBar.SetActive( true );
			return;
		}


		m_objBGCamera = GameObject.Find( "BG Camera" );

		// UI 구조물 숨기기.
		m_objUserUI_1 = GameObject.Find( "UI_LeftInfo" );
		m_objUserUI_2 = GameObject.Find( "UI_MiddleInfo" );
		m_objUserUI_3 = GameObject.Find( "UI_RightInfo" );


		// The warning sound keeps playing until Step3 stops it when the targets appear.
		soundManager.Play( eSound.BossWarning );
	}


	//--------------------------------------------------------------------------------
	void Update()
	{
		// 튜토리얼에서는 처리 필요 없음.
		if (userData.m_iStageIndex == 0) return;


		BossDirectCheck();
	}


	//--------------------------------------------------------------------------------
	private void BossDirectCheck()
	{
		if (m_eBossDirect == eBossDirect.None) return;

		// At most one step runs per frame; when a step finishes it sets the next state, which
		// first runs on the following frame.
		switch (m_eBossDirect)
		{
			case eBossDirect.Step1:
				BossDirectStep1();
				break;

			case eBossDirect.Step2:
				BossDirectStep2();
				break;

			case eBossDirect.Step3:
				BossDirectStep3();
				break;

			case eBossDirect.Step4:
				BossDirectStep4();
				break;

			case eBossDirect.Step5:
				BossDirectStep5();
				break;

			case eBossDirect.Step6:
				BossDirectStep6();
				break;

			case eBossDirect.Step7:
				BossDirectStep7();
				break;

			case eBossDirect.Step8:
				BossDirectStep8();
				break;

			case eBossDirect.Step9:
				BossDirectStep9();
				break;
		}
	}


	//--------------------------------------------------------------------------------
	// 유저 UI 셋팅.
	private void BossDirectStep1()
	{
		// UI 구조물 숨기기.
		m_objUserUI_1.SetActive( false );
		m_objUserUI_2.SetActive( false );
		m_objUserUI_3.SetActive( false );
		m_objHealthBar.SetActive( false );

		// 카메라 회전.
		GameObject objCamera = Camera.main.gameObject;
		// Both cameras get the same pitch so they stay aligned; Step8 turns them back together.
		objCamera.transform.localEulerAngles = new Vector3( m_fCameraAngle, 0f, 0f );
		m_objBGCamera.transform.localEulerAngles = new Vector3( m_fCameraAngle, 0f, 0f );


		// 보스등장 연출 UI 생성.
		// BackGround.
		m_objBack = Instantiate( m_objDirectBackPrefab ) as GameObject;
		GlobalData.instance.UIPositionSetting( m_objBack, m_objDirectBackPrefab, GlobalData.instance.UIRoot );

		// 경고바(위).
		m_objWarningBar1 = Instantiate( m_objWarningBarPrefab1 ) as GameObject;
		GlobalData.instance.UIPositionSetting( m_objWarningBar1, m_objWarningBarPrefab1, GlobalData.instance.UIRoot );

		// 경고바(아래).
		m_objWarningBar2 = Instantiate( m_objWarningBarPrefab2 ) as GameObject;
		GlobalData.instance.UIPositionSetting( m_objWarningBar2, m_objWarningBarPrefab2, GlobalData.instance.UIRoot );
		
		m_objNameBar = Instantiate( m_objNameBarPrefab ) as GameObject;
		GlobalData.instance.UIPositionSetting( m_objNameBar, m_objNameBarPrefab, GlobalData.instance.UIRoot );
		
		// 보스  이저 등장 알려주는 텍스트.
		m_objName = Instantiate( m_objNamePrefab ) as GameObject;
		GlobalData.instance.UIPositionSetting( m_objName, m_objNamePrefab, GlobalData.instance.UIRoot );

		// 경고바와 dangar.
		m_objWarningName = Instantiate( m_objWarningNamePrefab ) as GameObject;
		GlobalData.instance.UIPositionSetting( m_objWarningName, m_objWarningNamePrefab, GlobalData.instance.UIRoot );

		m_txtBossName = m_objName.GetComponent<UILabel>();
		m_txtBossName.text = GlobalData.instance.localData.GetString( m_iBossName[m_iBossIndex] );
		// The name label is filled in now but stays hidden until Step5.
		m_txtBossName.gameObject.SetActive( false );


		// 보스 등장.
		animation.Play ( "idle" );


		m_eBossDirect = eBossDirect.Step2;
	}


	//--------------------------------------------------------------------------------
	// 목표 펼치기.
	private void BossDirectStep2()
	{
		m_fDirectDelay += Time.deltaTime;
		// One-second pause after the sequence UI appears, before the boss animation changes.
		if (m_fDirectDelay >= 1f)
		{
			m_fDirectDelay = 0f;


			// Shot bosses only replay idle; every other type plays targetopen, which Step3 stops
			// after m_fTargetOpenFrame seconds.
			if (m_eBossType == eBossType.Shot)
			{
				animation.Play( "idle" );
			}
			else
			{
				animation.Play( "targetopen" );
			}


			// 보스가 접는소리(1).
			soundManager.PlayOneShot( eSound.Boss1Growl );


			m_eBossDirect = eBossDirect.Step3;
		}
	}


	//--------------------------------------------------------------------------------
	// 목표가 다 펼쳐물 때까지....
	private void BossDirectStep3()
	{
		m_fDirectDelay += Time.deltaTime;
		if (m_fDirectDelay >= m_fTargetOpenFrame)
		{
			animation.Stop();
		}
		// Both checks read the same timer, so Stop is called on every frame between the two
		// thresholds.
		if (m_fDirectDelay >= m_fTargetOpenFrame + 0.3f)	// 목표 다 펼쳐진 후에 처리.
		{
			m_fDirectDelay = 0f;


			// 목표 생성.
			m_objTarget1 = Instantiate( m_objTargetPrefab1 ) as GameObject;
			GlobalData.instance.UIPositionSetting( m_objTarget1, m_objTargetPrefab1, GlobalData.instance.UIRoot );

			m_objTarget2 = Instantiate( m_objTargetPrefab2 ) as GameObject;
			GlobalData.instance.UIPositionSetting( m_objTarget2, m_objTargetPrefab2, GlobalData.instance.UIRoot );

			m_objTargetName = Instantiate( m_objTargetNamePrefab ) as GameObject;
			GlobalData.instance.UIPositionSetting( m_objTargetName, m_objTargetNamePrefab, GlobalData.instance.UIRoot );
			UISprite sprTargetName = m_objTargetName.GetComponent<UISprite>();
			// m_iBossIndex picks the sprite, e.g. index 2 gives "boss_in_04s".
			sprTargetName.spriteName = m_strTargetName[m_iBossIndex];


			// 목표 흔들기 시작.
			iTween.RotateAdd( m_objTarget2, new Vector3( 0f, 0f, 100f ), 1f );


			// 보스 목표사운드 종료.
			soundManager.Stop( eSound.BossWarning );


			m_eBossDirect = eBossDirect.Step4;


			// Side bosses still get the targets created and tweened, but hidden at once; Step5
			// destroys them either way.
			if (m_eBossPos != eBossPos.Center)
			{
				m_objTarget1.SetActive( false );
				m_objTarget2.SetActive( false );
				m_objTargetName.SetActive( false );
			}
		}
	}


	//--------------------------------------------------------------------------------
	// 목표흔들기가 완결되는것 기다림.
	private void BossDirectStep4()
	{
		m_fDirectDelay += Time.deltaTime;
		if (m_fDirectDelay >= 1f)
		{
			m_fDirectDelay = 0f;

			// Half-second back swing; Step5 waits 0.6 s, so the swing finishes before the targets
			// are destroyed.
			iTween.RotateAdd( m_objTarget2, new Vector3( 0f, 0f, -50f ), 0.5f );
			m_eBossDirect = eBossDirect.Step5;
		}
	}


	//--------------------------------------------------------------------------------
	// 명중 지점 표시.
	private void BossDirectStep5()
	{
		m_fDirectDelay += Time.deltaTime;
		if (m_fDirectDelay >= 0.6f)
		{
			m_fDirectDelay = 0f;


			m_objHitPoint = Instantiate( m_objHitPointPrefab ) as GameObject;
			GlobalData.instance.UIPositionSetting( m_objHitPoint, m_objHitPointPrefab, GlobalData.instance.UIRoot );


			// 목표들은 멀어짐.
			Destroy( m_objTarget1 );
			Destroy( m_objTarget2 );
			Destroy( m_objTargetName );


			// 보스 이름 표시.
			m_txtBossName.gameObject.SetActive( true );

			// Only the warning name goes here; the rest of the sequence UI stays until Step9.
			Destroy( m_objWarningName );


			m_eBossDirect = eBossDirect.Step6;


			if (m_bHitPoint == false)
			{
				// The hidden hit point is still destroyed in Step9 like the visible one.
				m_objHitPoint.SetActive( false );
			}
		}
	}


	//--------------------------------------------------------------------------------
	// 센터타겟 표시.
	private void BossDirectStep6()
	{
		m_fDirectDelay += Time.deltaTime;
		if (m_fDirectDelay >= 0.5f)
		{
			m_fDirectDelay = 0f;
			// Step6 is only a 0.5 s pause before the blinking starts.
			m_eBossDirect = eBossDirect.Step7;
		}
	}


	//--------------------------------------------------------------------------------
	// 명중지점 깜빡깜빡. 목표가 닫힘.
	private void BossDirectStep7()
	{
		// 명중지점 깜빡깜빡.
		if (m_bHitPoint)
		{
			m_fHitPointShow += Time.deltaTime;
			// Toggles every 0.1 s: at 0.1 s it hides and the flag becomes true, at 0.2 s it shows
			// and the flag becomes false, which plays BossTarget; so the sound plays once per
			// showing, about five times in Step7's one second.
			if (m_fHitPointShow >= 0.1f)
			{
				m_fHitPointShow = 0f;

				m_objHitPoint.SetActive( m_bHitPointShow );
				m_bHitPointShow = !m_bHitPointShow;


				// 명중지점 빨간색으로 표시될 때 사운드.
				if (!m_bHitPointShow)
				{
					soundManager.PlayOneShot( eSound.BossTarget );
				}
			}
		}


		m_fDirectDelay += Time.deltaTime;
		// Step7 lasts one second whether or not the hit point blinks, then the close animation
		// starts.
		if (m_fDirectDelay >= 1f)
		{
			m_fDirectDelay = 0f;


			// The close animation is looked up by name on this object's Animation; Step8 waits
			// m_fTargetCloseFrame seconds for it.
			animation.Play( m_strTargetClose );
			m_eBossDirect = eBossDirect.Step8;
		}
	}


	//--------------------------------------------------------------------------------
	// 보스 접힘. 카메라 제자리 찾아감.
	private void BossDirectStep8()
	{
		m_fDirectDelay += Time.deltaTime;
		// Moving to Step9 depends only on m_fTargetCloseFrame; the camera turns back only on
		// frames spent in Step8, e.g. a start angle of -13 needs one second of this step to reach
		// 0.
		if (m_fDirectDelay >= m_fTargetCloseFrame)
		{
			animation.Play( "idle" );
			m_eBossDirect = eBossDirect.Step9;
		}


		// 카메라 제자리로.
		m_fCameraAngle += Time.deltaTime * 13f;

		// Clamped at 0, so a start angle at or above 0 snaps to 0 on the first frame of Step8.
		if (m_fCameraAngle >= 0f)
		{
			m_fCameraAngle = 0f;
		}

		GameObject objCamera = Camera.main.gameObject;
		objCamera.transform.localEulerAngles = new Vector3( m_fCameraAngle, 0f, 0f );

		m_objBGCamera.transform.localEulerAngles = new Vector3( m_fCameraAngle, 0f, 0f );
	}


	//--------------------------------------------------------------------------------
	// 유저 UI 보여주기. 보스 패턴 시작(인트로 시작).
	private void BossDirectStep9()
	{
		// UI 구조물 보여주기.
		Destroy( m_objHitPoint );
		// The targets and warning name went in Step5; this clears the rest, including the boss
		// name label, which lives on m_objName.
		Destroy( m_objBack );
		Destroy( m_objWarningBar1 );
		Destroy( m_objWarningBar2 );
		Destroy( m_objNameBar );
		Destroy( m_objName );

		m_objUserUI_1.SetActive( true );
		m_objUserUI_2.SetActive( true );
		m_objUserUI_3.SetActive( true );
		m_objHealthBar.SetActive( true );


		m_eBossDirect = eBossDirect.None;
		// Unpauses the game that Awake paused; with the state at None, BossDirectCheck does
		// nothing from here on.
		GlobalData.instance.Pause = false;
	}
}
