/*
 * Runs the left HUD panel each frame: score, health and armor labels, a scrolling character bar,
 * the low-health warning, and the pause and recording buttons. Each value is cached and the label
 * changes only when userData differs. Health and armor are shown as a percentage of a total health
 * worked out at Start from the character's base HP plus the HP of each level gained. At or below
 * 30% the character portrait goes to its danger state, a warning sprite blinks and a heartbeat
 * loops. The buttons open panels that set the global Pause flag and stop time.
 */
using UnityEngine;

public class UI_LeftInfo : MonoBehaviour 
{
	private const string DATA_PAUSE = "data/InGame/Panel_Pause";
	private const string DATA_CHARUI = "data/InGame/CharUI/";

	public UIButton m_btnEveryPlay;
	public UIButton m_btnPause;
	public UISprite m_imgCharBar;
	public UISprite m_imgCharBG;
	public UISprite m_imgHealthWarning;
	public UILabel m_txtScore;
	public UILabel m_txtArmor;
	public UILabel m_txtHealth;
	public GameObject m_objPanelEveryPlayMenu;

	private UserSaveData userData;
    private SaveData saveData;
    private SoundManager soundManager;
    private CharacterLevelData levelData;
    private CharacterData charData;
	private float m_fBGUp;
	private float m_fBGBottom;
    /// <summary>
    /// The -1 starting values make the first check refresh the display, unless the real value is
    /// also -1.
    /// </summary>
    private int m_iScore = -1;
	private int m_iArmor = -1;
	private int m_iTotalHealth;
	private int m_iHealth = -1;
	private float m_fWarningTime;
	private bool m_bWarning;
	private bool m_bWarningTime;
	private bool m_bHealthWarningSound;
	private CharAni m_CharAni;

	/// <summary>
	/// Rows are indexed by character index and columns by skin index, so those must be 0–3 and 0–4.
	/// </summary>
	private string[,] m_strCharUI = new string[4, 5] {
													 {"1.UI_Valery1", "1.UI_Valery2", "1.UI_Valery3", "1.UI_Valery4", "1.UI_Valery5"},
													 {"2.UI_Bety1", "2.UI_Bety2", "2.UI_Bety3", "2.UI_Bety4", "2.UI_Bety5"},
													 {"3.UI_Peper1", "3.UI_Peper2", "3.UI_Peper3", "3.UI_Peper4", "3.UI_Peper5"},
													 {"4.UI_Selletia1", "4.UI_Selletia2", "4.UI_Selletia3", "4.UI_Selletia4", "4.UI_Selletia5"},
												    };

	private void Awake() {
		userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
        soundManager = GlobalData.instance.soundManager;
        levelData = GlobalData.instance.levelData;
        charData = GlobalData.instance.charData;
	}
	
	private void Start()
	{
		// These handlers are removed in OnDestroy.
		UIEventListener.Get(m_btnPause.gameObject).onClick += PauseBtnEvent;
		UIEventListener.Get(m_btnEveryPlay.gameObject).onClick += EveryPlayEvent;

		int iCharIndex = userData.m_iCharacterIndex;
		int iCharLevel = saveData.GetCharacterLevel(iCharIndex);
		int iCharSkin = saveData.GetCharacterSkin(iCharIndex);
		GameObject objCharUI = Instantiate(Resources.Load(DATA_CHARUI + m_strCharUI[iCharIndex, iCharSkin])) as GameObject;
		objCharUI.transform.parent = m_imgCharBG.gameObject.transform;
		objCharUI.transform.localScale = Vector3.one;
		objCharUI.transform.localPosition = Vector3.zero;
		m_CharAni = objCharUI.GetComponent<CharAni>();
		
		float fHalfHeight = m_imgCharBG.height / 2;
		m_fBGUp = m_imgCharBG.transform.position.y + fHalfHeight - 5;
		m_fBGBottom = m_imgCharBG.transform.position.y - fHalfHeight + 5;
		
		// Character data is keyed by index + 1. Level HP is added for levels 1 up to the current
		// level. For example, a base of 100 at level 2 with 10 per level gives 120.
		m_iTotalHealth = charData.GetHP(userData.m_iCharacterIndex + 1);
		for (int i = 1; i < iCharLevel + 1; i++)
		{
			m_iTotalHealth += levelData.GetHP(i);
		}

		m_imgHealthWarning.gameObject.SetActive(false);

		if (EveryPlayManager.instance.IsEveryPlay() == false)
			m_btnEveryPlay.gameObject.SetActive(false);

        // Resets the time scale, which the pause and recording buttons set to 0.
        Time.timeScale = 1f;
	}

	private void OnDestroy()
	{
		UIEventListener.Get(m_btnPause.gameObject).onClick -= PauseBtnEvent;
		UIEventListener.Get(m_btnEveryPlay.gameObject).onClick -= EveryPlayEvent;
	}

	private void Update()
	{		
		CharScreenCheck();
		ScoreCheck();
		HealthCheck();
		ArmorCheck();
		HealthWarningCheck();
	}

	private void CharScreenCheck()
	{
		Vector3 vBGPos = m_imgCharBar.transform.localPosition;
		// The bar moves down 20 units per second and jumps back to the top bound once it reaches
		// the bottom bound.
		vBGPos.y -= Time.deltaTime * 20f;
		if (vBGPos.y <= m_fBGBottom)
			vBGPos.y = m_fBGUp;
		m_imgCharBar.transform.localPosition = vBGPos;
	}

	private void ScoreCheck()
	{
		if (m_iScore == userData.m_iScore)
			return;
		m_iScore = userData.m_iScore;
		m_txtScore.text = m_iScore.ToString();
	}

	private void HealthCheck()
	{
		if (m_iHealth == userData.m_iHP)
			return;

		// Negative HP is clamped to 0 in userData itself, and the heartbeat stops.
		if(userData.m_iHP <= 0)
		{
			userData.m_iHP = 0;
            soundManager.Stop(eSound.HeartBeat);
		}

		// The percentage is truncated. For example, 45 of 120 gives 37.5, shown as 37.
		float fPer = (float)userData.m_iHP / m_iTotalHealth * 100;
		int iPer = (int)fPer;

		if(m_iHealth > userData.m_iHP)
			m_CharAni.SetState(eCharAniState.damage, iPer);
		else
			m_CharAni.Revival();

		m_iHealth = userData.m_iHP;
		m_txtHealth.text = iPer.ToString();

		// Above 30% the warning stops. Because the state is set after the damage state above, it
		// takes over immediately.
		if(iPer > 30)
		{
			m_CharAni.SetState(eCharAniState.normal, iPer);
			m_bWarningTime = false;
			m_imgHealthWarning.gameObject.SetActive(false);

			if(m_bHealthWarningSound == true)
			{
				m_bHealthWarningSound = false;
                soundManager.Stop(eSound.HeartBeat);
			}
		}
		else
		{
			m_CharAni.SetState(eCharAniState.danger, iPer);
			// Turns on blinking in HealthWarningCheck. The heartbeat starts only once, guarded by
			// m_bHealthWarningSound.
			m_bWarningTime = true;
			
			if(m_bHealthWarningSound == false)
			{
				m_bHealthWarningSound = true;
                soundManager.Play(eSound.HeartBeat);
			}

			// At 0 HP the heartbeat is stopped again, even if it was just started above, and starts
			// again when a revival leaves the health in danger.
			if(userData.m_iHP <= 0)
			{
				m_bHealthWarningSound = false;
                soundManager.Stop(eSound.HeartBeat);
			}
		}
	}

	private void ArmorCheck()
	{
		if (m_iArmor == userData.m_iArmor)
			return;

		if(userData.m_iArmor < 0)
			userData.m_iArmor = 0;

		m_iArmor = userData.m_iArmor;

		// Armor is also divided by total health, not by a separate armor maximum.
		float fPer = (float)m_iArmor / m_iTotalHealth * 100;
		int iPer = (int)fPer;
		m_txtArmor.text = iPer.ToString();
	}

	private void PauseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject objPause = Instantiate(Resources.Load(DATA_PAUSE)) as GameObject;
		objPause.transform.parent = transform.root;
		objPause.transform.localScale = Vector3.one;
		objPause.transform.localPosition = Vector3.zero;
		// The Pause flag stops the ESP gauge updates in UI_MiddleInfo. Time.timeScale 0 stops
		// scaled time.
		GlobalData.instance.Pause = true;

        Time.timeScale = 0f;
    }

	private void EveryPlayEvent(GameObject go)
	{
		// While recording, the button only stops the recording. Otherwise it opens the recording
		// menu and pauses like the pause button.
		if (GlobalData.instance.REC == true)
			EveryPlayManager.instance.StopRecording();
		else {
			soundManager.PlayOneShot(eSound.Button);
			
			GameObject objEveryPlayMenu = Instantiate(m_objPanelEveryPlayMenu) as GameObject;
			objEveryPlayMenu.transform.parent = transform.root;
			objEveryPlayMenu.transform.localScale = Vector3.one;
			objEveryPlayMenu.transform.localPosition = Vector3.zero;
			GlobalData.instance.Pause = true;
			
			Time.timeScale = 0f;
		}
	}

	private void HealthWarningCheck()
	{
		if(m_bWarningTime == false)
			return;
		// The sprite flips every 0.1 s, so it shows about five times a second.
		m_fWarningTime += Time.deltaTime;
		if(m_fWarningTime >= 0.1f)
		{
			m_fWarningTime = 0f;
			m_bWarning = !m_bWarning;
			m_imgHealthWarning.gameObject.SetActive(m_bWarning);
		}
	}
}
