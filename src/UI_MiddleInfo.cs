/*
 * Runs the special-power gauge and the critical-hit overlay. While no mode is active,
 * userData.m_fESPGage slowly decays and is shown as a fraction of the character's charge maximum.
 * When it reaches full, a mode chosen by character index is switched on with an effect and sounds.
 * The bar then drains to zero over the mode duration and the mode returns to None. Nothing updates
 * while the global Pause flag is set.
 */
using UnityEngine;
using System.Collections;

public class UI_MiddleInfo : MonoBehaviour 
{
	public UIProgressBar m_prgESPBar;
	public GameObject m_objEspOnPrefab;
	public GameObject m_objEspModeGage;
	public UISprite m_imgCriticalEf;
	public NpcRespawn m_scriptNpcRespawn;

	private UserSaveData userData;
    private SaveData saveData;
    private CharacterData charData;
    private CharacterLevelData levelData;
	private SoundManager soundManager;
	private GameObject m_objEspOn;
	private int m_iGageMax;
	private float m_fGageValue;
	private float m_fESPTime;
	private float m_fNoKillTime;

	private void Awake() {
		userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
        charData = GlobalData.instance.charData;
        levelData = GlobalData.instance.levelData;
        soundManager = GlobalData.instance.soundManager;
	}

	private void Start()
	{
		m_iGageMax = charData.GetESPCharge(userData.m_iCharacterIndex + 1);
        m_fESPTime = charData.GetESPTime(userData.m_iCharacterIndex + 1);
        // Duration is the character's base ESP time plus the bonus of each level gained.
        for(int i = 1; i < saveData.GetCharacterLevel(userData.m_iCharacterIndex) + 1; i++)
        {
            m_fESPTime += levelData.GetESP(i);
        }
		// The idle decay rate per second. For example, an ESP time of 10 gives 1/10/2 = 0.05.
		m_fNoKillTime = 1f / m_fESPTime / 2;
	}

	void Update()
	{
		if (GlobalData.instance.Pause == true)
			return;

		GageCheck();
		ESPModeGageCheck();
		CriticalEfCheck();
	}

	private void GageCheck()
	{
		if (userData.m_eESPMode != eEspMode.None)
			return;

		userData.m_fESPGage -= Time.deltaTime * m_fNoKillTime;
		if (userData.m_fESPGage < 0f)
			userData.m_fESPGage = 0f;

		// For example, a gauge of 25 with a maximum of 50 shows 0.5.
		m_fGageValue = userData.m_fESPGage / m_iGageMax;
		
		if(m_fGageValue >= 1f)
		{
			m_fGageValue = 1f;
			// The mode depends only on the character index. Indices outside 0–3 leave the mode
			// unchanged.
			switch(userData.m_iCharacterIndex)
			{
			case (int)eCharacterKind.Valery:
				userData.m_eESPMode = eEspMode.NpcSlow;
				break;
			case (int)eCharacterKind.Bety:
				userData.m_eESPMode = eEspMode.ReloadSpeed;
				break;
			case (int)eCharacterKind.Peper:
				userData.m_eESPMode = eEspMode.OnePointShot;
				break;
			case (int)eCharacterKind.Selletia:
				userData.m_eESPMode = eEspMode.BloodHeal;
				break;
			}
			
			ESPModeEffect();
            soundManager.PlayOneShot(eSound.EspStart);
            soundManager.Play(eSound.EspMode);
		}
		
		m_prgESPBar.value = m_fGageValue;
	}

	private void ESPModeGageCheck()
	{
		if (userData.m_eESPMode == eEspMode.None)
			return;

		// The bar drains from 1 to 0 in m_fESPTime seconds, for example 0.1 per second for 10 s.
		m_fGageValue -= Time.deltaTime / m_fESPTime;
		
		if(m_fGageValue <= 0f)
		{
			m_fGageValue = 0f;
			userData.m_eESPMode = eEspMode.None;
			// The stored gauge is cleared so charging starts again from empty.
			userData.m_fESPGage = 0f;
            soundManager.Stop(eSound.EspMode);
			if(m_objEspOn != null)
			{
				Destroy(m_objEspOn);
				m_objEspOn = null;
			}
		}

		m_prgESPBar.value = m_fGageValue;
	}

	private void ESPModeEffect()
	{
		// Respawning pauses while the start effect plays. EspStopStart resumes it 0.5 s later.
		m_scriptNpcRespawn.RespawnStop();
		if(m_objEspOn != null)
		{
			Destroy(m_objEspOn);
			m_objEspOn = null;
		}
		m_objEspOn = Instantiate(m_objEspOnPrefab) as GameObject;
		GlobalData.instance.UIPositionSetting(m_objEspOn, m_objEspOnPrefab, GlobalData.instance.UIRoot);
		StartCoroutine(EspStopStart());
	}

	private System.Collections.IEnumerator EspStopStart()
	{
		yield return new WaitForSeconds(0.5f);
		m_scriptNpcRespawn.RespawnContinue();
        GameObject obj = Instantiate(m_objEspModeGage) as GameObject;
        GlobalData.instance.UIPositionSetting(obj, m_objEspModeGage, GlobalData.instance.UIRoot);
        EspModeGage script = obj.GetComponent<EspModeGage>();
        // The spawned gauge object gets the same duration that drains the bar here.
        script.m_fEspTime = m_fESPTime;
    }

	private void CriticalEfCheck()
	{
		// A negative timer hides the overlay. Otherwise the timer counts down each frame while the
		// overlay shows.
		if(userData.m_fCriticalEfTime < 0f)
			m_imgCriticalEf.gameObject.SetActive(false);
		else
		{
			userData.m_fCriticalEfTime -= Time.deltaTime;
			m_imgCriticalEf.gameObject.SetActive(true);
		}
	}
}
