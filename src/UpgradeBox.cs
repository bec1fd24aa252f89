using UnityEngine;
using System.Collections;


public class UpgradeBox : MonoBehaviour 
{
	#region public변수 입니다.

	public UI_Status m_UI_Status; 			// 컨트롤 다스 강제 참조.
	public GameObject m_btnUpgrade;
	public UILabel m_txtUpgradeCost;

	public GameObject m_objPanelUpgradeInfo;	// 업그레이드시 능력 상승 창
	public GameObject m_objLevelUpEf;			// 업그레이드시 상승하는 이펙트
	public GameObject m_objLevelUpBeamEf;		// 업그레이드 빛

	#endregion

	#region private변수 입니다.

	private UserSaveData userData;
	private SaveData saveData;					// 저장 클래스
	private CharacterData charData;				// 캐릭터 데이터
	private CharacterLevelData levelData; 		// 캐릭터 레벨 데이터	
	private QuestManager questManager;
	private SoundManager soundManager;

	private int m_iUpgradeCost;					// 업그레이드 하기위한 금액
	private bool m_bEffecting;					// 업그레이드 이펙트 출력중인가? false 면 출력중이 아님
	
	#endregion

	#region GlobalData 연동 메소드 입니다.

	void Awake() 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		levelData = GlobalData.instance.levelData;
		charData = GlobalData.instance.charData;
		questManager = GlobalData.instance.questManager;
		soundManager = GlobalData.instance.soundManager;
	}

	#endregion

	#region MonoBeahaviour 메소드 입니다.

	// Use this for initialization
	void Start() 
	{
		UIEventListener.Get(m_btnUpgrade).onClick += UpgradeBtnEvent;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnUpgrade).onClick -= UpgradeBtnEvent;
	}
	#endregion

	#region 해킹체킹 메소드 입니다.

	// 해킹 체킹
	private bool HackingCheck()
	{
		bool Hacking = false;
		
		// 코인 비용이 0 이하일 때
		if(m_iUpgradeCost <= 0) 	
		{
			Hacking = true;
		}	
		
		return Hacking;
	}

	#endregion

	#region 코스트 체킹 메소드 입니다.

	// 비용 체킹
	public void CostCheck()
	{
		int iLevel = saveData.GetCharacterLevel(m_UI_Status.GetSelectIndex());
		if(iLevel >= GlobalData.instance.MaxLevel)
		{	
			gameObject.SetActive(false);
			return;
		}
		
		int iCost = levelData.GetXP(iLevel + 1);
		int iBonusCost = (int)((float)charData.GetXPBonus(m_UI_Status.GetSelectIndex() + 1) / 100f * iCost);
		m_iUpgradeCost = iCost - iBonusCost;
		
		m_txtUpgradeCost.text = m_iUpgradeCost.ToString();
	}

	#endregion

	#region UIEvent 메소드 입니다.

	// 업그레이드 버튼 이벤트 입니다.
	void UpgradeBtnEvent(GameObject go)
	{
		if(m_bEffecting) 
		{
			return;
		}
		
		soundManager.PlayOneShot(eSound.Button);
		
		if(saveData.tutorial == 0)
		{
			if(saveData.GetCharacterLevel(m_UI_Status.GetSelectIndex()) == 1)
			{
				TutorialUpgrade();
			}
			
			return;
		}
				
		// 코인의 보유량에 따른 메세지 박스 (업그레이드 & 코인구매)
		if(saveData.coin >= m_iUpgradeCost)
		{
			UpgradeComplete();
		}
		else
		{
			userData.MsgBoxOneBtn(eOneBtnMsgBox.CoinPurchaseBox, GlobalData.instance.stringData.GetPurchaseCoinBox(), "");
		}
	}
	
	// 튜토리얼중 업그레이드 버튼을 눌렀을 때
	private void TutorialUpgrade()
	{
		Vector3 v3Temp = m_btnUpgrade.transform.localPosition;
		v3Temp.z = -2;
		m_btnUpgrade.transform.localPosition = v3Temp;
		
		UpgradeComplete();
	}
	
	#endregion

	#region 업그레이드 완료 메소드 입니다.
	
	// 캐릭터 업그레이드 효과
	private void UpgradeComplete()
	{
		// 코인 조작이 의심되는 경우 게임 종료.
		if(HackingCheck()) 
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), "");
			return;
		}
		
		m_bEffecting = true;
		int iBefLevel = saveData.GetCharacterLevel(m_UI_Status.GetSelectIndex());
		saveData.UpgradeCharacter(m_UI_Status.GetSelectIndex(), m_iUpgradeCost);
		int iCurLevel = saveData.GetCharacterLevel(m_UI_Status.GetSelectIndex());
		
		// 업그레이드 이펙트 & 스텟 업스케일해서 보여주기
		LevelUpEffect(iBefLevel, iCurLevel);
		
		// 퀘스트 조건 체킹.
		QuestCheck();
	}
	
	// 업그레이드 이펙트
	private void LevelUpEffect(int bef_level, int cur_level)
	{
		StartCoroutine(LevelUpEffect1());
		StartCoroutine(LevelUpEffect2());
		StartCoroutine(LevelUpEffect3());
		StartCoroutine(AbilityInfo(bef_level, cur_level));
	}
	
	// 캐릭터 이미지가 변경됩니다.
	private IEnumerator LevelUpEffect1()
	{
		yield return new WaitForSeconds(0.15f);
		m_UI_Status.CharImageCheck();
		GameObject obj = Instantiate(m_objLevelUpBeamEf) as GameObject;
		Destroy(obj, 0.05f);
	}
	
	// 화면이 흔들립니다.
	private IEnumerator LevelUpEffect2()
	{
		yield return new WaitForSeconds(0.3f);
		iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.1f, 0, 0), 0.2f);
	}
	
	// 레벨업 완료를 알려 주는 이펙트를 출력합니다.
	private IEnumerator LevelUpEffect3()
	{
		yield return new WaitForSeconds(0.2f);
		Instantiate(m_objLevelUpEf);
	}
	
	// 레벨 업 완료 후 현재 캐릭터 레벨 상승효과.
	private IEnumerator AbilityInfo(int bef_level, int cur_level)
	{
		yield return new WaitForSeconds(0.7f);
		
		GameObject obj = Instantiate(m_objPanelUpgradeInfo) as GameObject;
		Panel_UpGradeInfo upgradeInfo = obj.GetComponent<Panel_UpGradeInfo>();
		upgradeInfo.SetInfo(bef_level, cur_level);
		m_bEffecting = false;
		
		CostCheck();
	}

	#endregion

	#region 메인 퀘스트 관련 메소드 입니다.

	// 캐릭터의 레벨에 따른 메인 퀘스트 체킹
	private void QuestCheck()
	{
		int iLevel = saveData.GetCharacterLevel(m_UI_Status.GetSelectIndex());
		
		// 사용할 메인 퀘스트 체킹 (캐릭터 레벨 20, 50)
		switch(userData.m_iCharacterIndex)
		{
		case (int)eCharacterKind.Valery:
			if(iLevel >= 50)
			{
				questManager.MainQuestCheck((int)eMainQuest.NormalChar1_Lv50);
			}
			else if(iLevel >= 20)
			{
				questManager.MainQuestCheck((int)eMainQuest.NormalChar1_Lv20);
			}
			break;
		case (int)eCharacterKind.Bety:
			if(iLevel >= 50)
			{
				questManager.MainQuestCheck((int)eMainQuest.NormalChar2_Lv50);
			}
			break;
		case (int)eCharacterKind.Peper:
			if(iLevel >= 50)
			{
				questManager.MainQuestCheck((int)eMainQuest.NormalChar3_Lv50);
			}
			break;
		case (int)eCharacterKind.Selletia:
			if(iLevel >= 50)
			{
				questManager.MainQuestCheck((int)eMainQuest.NormalChar4_Lv50);
			}
			break;
		}
	}
	
	#endregion
}
