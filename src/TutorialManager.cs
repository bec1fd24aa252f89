using UnityEngine;

// 튜토리얼: 단계(GlobalData.TutIndex = doc/tutorialtalk 의 행)마다 그 화면에서 대사 3줄을 보이고
// 터치하면 다음 단계로. 인게임 대사 뒤에 몹을 시작하고, 마지막 대사 뒤에 튜토리얼을 끝낸다
public class TutorialManager : MonoBehaviour
{
	private const string INGAME = "InGame";

	public GameObject	m_objTalkBox;
	public UILabel		m_txtTalk1;
	public UILabel		m_txtTalk2;
	public UILabel		m_txtTalk3;
	public UIButton		m_btnNext;		// 화면 전체 터치
	public UIButton		m_btnSkip;

	// Screen of each step (rows 1..11 of doc/tutorialtalk) and what it waits for:
	// 1 the drawn part's popup is up, 2 the parts popup is open (userData.m_bytutorialstep), 3 a part is mounted.
	private string[] m_strStepScene = { "3.Ranking", "6.StageSelect", INGAME, INGAME, "6.StageSelect", "5.Shop",
										"4.CharacterEdit", "8.GunEdit", "10.PartsRandom", "8.GunEdit", "8.GunEdit" };
	private int[] m_iStepWait = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 3 };

	private UserSaveData	userData;
	private SaveData		saveData;
	private SoundManager	soundManager;
	private TutorialTalk	m_TutorialTalk;
	private string			m_strScene;
	private bool			m_bTalk;
	private bool			m_bEnd;

	private void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;

		m_TutorialTalk = gameObject.AddComponent<TutorialTalk>();
		m_TutorialTalk.DataLoad();
		m_strScene = Application.loadedLevelName;
	}

	private void Start()
	{
		UIEventListener.Get(m_btnNext.gameObject).onClick += NextBtnEvent;
		UIEventListener.Get(m_btnSkip.gameObject).onClick += SkipBtnEvent;
		m_objTalkBox.SetActive(false);
	}

	private void OnDestroy()
	{
		UIEventListener.Get(m_btnNext.gameObject).onClick -= NextBtnEvent;
		UIEventListener.Get(m_btnSkip.gameObject).onClick -= SkipBtnEvent;
	}

	private void Update()
	{
		if (m_bTalk || m_bEnd) return;

		int iStep = GlobalData.instance.TutIndex;
		if (iStep > m_strStepScene.Length)
		{
			TutorialEnd(true);
			return;
		}

		if (m_strStepScene[iStep - 1] == m_strScene && StepReady(m_iStepWait[iStep - 1]))
		{
			m_bTalk = true;
			m_txtTalk1.text = m_TutorialTalk.GetTalk(iStep, 0);
			m_txtTalk2.text = m_TutorialTalk.GetTalk(iStep, 1);
			m_txtTalk3.text = m_TutorialTalk.GetTalk(iStep, 2);
			m_objTalkBox.SetActive(true);
		}
		else if (m_strScene == INGAME)
		{
			// 인게임 설명이 끝났거나 없다: 몹 시작 (the game must not stay paused)
			m_bEnd = true;
			GameStart();
			Destroy(gameObject);
		}
	}

	private bool StepReady(int iWait)
	{
		if (iWait < 3) return userData.m_bytutorialstep >= iWait;
		for (int i = 0; i < GlobalData.instance.MaxPartsMount; i++)
		{
			if (saveData.GetGunPartsChar(userData.m_iCharacterIndex, i) >= 0) return true;
		}
		return false;
	}

	private void NextBtnEvent(GameObject go)
	{
		if (m_bTalk == false) return;
		soundManager.PlayOneShot(eSound.Button);

		m_bTalk = false;
		m_objTalkBox.SetActive(false);
		GlobalData.instance.TutIndex++;
	}

	private void SkipBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		TutorialEnd(false);
	}

	private void TutorialEnd(bool bPlay)
	{
		if (m_bEnd) return;
		m_bEnd = true;
		if (m_strScene == INGAME) GameStart();
		saveData.TutorialComplete(bPlay);
		Destroy(gameObject);
	}

	// ResultManager paused the game for the tutorial.
	private void GameStart()
	{
		GlobalData.instance.Pause = false;
		NpcRespawn npcRespawn = FindObjectOfType(typeof(NpcRespawn)) as NpcRespawn;
		npcRespawn.StartNpcSetting();
	}
}
