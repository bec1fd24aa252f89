using UnityEngine;
using System.Collections;

public class UI_Status : MonoBehaviour 
{
	#region public변수 입니다.

	public GameObject m_btnNext;
	public UILabel m_txtName;
	public UILabel m_txtLevel;
	public Employ m_objEmployBox;
	public Skin m_Skin;
	public StatusBox m_StatusBox;
	public UpgradeBox m_UpgradeBox;

	[HideInInspector]public int m_iBefSkinIndex; // 업그레이드창이 닫힐 때 스킨의 이력을 남겨 놓기 위한 변수

	#endregion
	
	#region private변수 입니다.
	
	private const string DATA_CHAR = "data/InGame/Character/";
	
	private GameObject[] m_objCharacter = new GameObject[2];
	
	private UserSaveData userData;
	private SaveData saveData;
	private SoundManager soundManager;
	
	private int m_iSelectIndex;					// 현재 표시되는 캐릭터 인덱스
	private int m_iOutIndex;					// 사라질 때 인덱스
	private int m_iInIndex = 1;					// 새로 등장할 때 인덱스
	
	// 캐릭터 이름 LocalString 인덱스
	private int[] m_iCharName = new int[4]{	1041,	// 발레리
											1042,	// 비티
											1043,	// 페퍼
											1044};	// 셀레티아
	
	private string[,] m_strChar = new string[4,5]{  {"1.Character_Valery1", 
													"1.Character_Valery2", 
													"1.Character_Valery3",
													"1.Character_Valery4",
													"1.Character_Valery5"}, 

													{"2.Character_Bety1", 
													"2.Character_Bety2", 
													"2.Character_Bety3",
													"2.Character_Bety4",
													"2.Character_Bety5"}, 
													
													{"3.Character_Peper1", 
													"3.Character_Peper2", 
													"3.Character_Peper3",
													"3.Character_Peper4",
													"3.Character_Peper5"},
													
													{"4.Character_Selletia1", 
													"4.Character_Selletia2", 
													"4.Character_Selletia3",
													"4.Character_Selletia4",
													"4.Character_Selletia5"}};

	#endregion

	#region GlobalData 연동 메소드 입니다.

	void Awake() 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}

	#endregion

	#region MonoBehaviour 메소드 입니다.

	// Use this for initialization
	void Start() 
	{		
		UIEventListener.Get(m_btnNext).onClick += NextBtnEvent;
		

		m_objEmployBox.gameObject.SetActive(false);
		
		// 저장된 캐릭터 로드
		int iChar = userData.m_iCharacterIndex;
		int iSkin = saveData.GetCharacterSkin(iChar);
		CharacterLoad(0, iChar, iSkin);

		// 캐릭터 이름 체킹
		m_txtName.text = GlobalData.instance.localData.GetString(m_iCharName[iChar]);

		// 캐릭터 레벨 체킹
		int iLevel = saveData.GetCharacterLevel(iChar);
		m_txtLevel.text = iLevel.ToString();
		
		// 스킨 인덱스 설정 (스킨 선택 버튼위치에 영향을 줌)
		m_iSelectIndex = userData.m_iCharacterIndex;
		m_Skin.GalleryBtnSetting(m_iSelectIndex);
		
		// 스테이터스 체킹
		m_StatusBox.StatusCheck();
		
		// 업그레이드 비용 체킹
		m_UpgradeBox.CostCheck();
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnNext).onClick -= NextBtnEvent;
	}

	#endregion

	#region 캐릭터 체킹 메소드 입니다.

	// 선택되었던 캐릭터 인덱스 값 전달.
	public int GetSelectIndex()
	{
		return m_iSelectIndex;
	}

	// 캐릭터 이미지를 체킹 합니다.
	public void CharImageCheck()
	{
		int iLevel = saveData.GetCharacterLevel(m_iSelectIndex);
		int iSkin = userData.GetCharImgIndex(iLevel);
		
		if(m_objCharacter[m_iOutIndex] != null)
		{
			Destroy(m_objCharacter[m_iOutIndex]);
		}	
		
		CharacterLoad(m_iOutIndex, m_iSelectIndex, iSkin);
		m_txtLevel.text = iLevel.ToString();
		m_StatusBox.StatusCheck();
		
		// 캐릭터 스킨 인덱스 저장
		saveData.CharacterSkinChange(m_iSelectIndex, iSkin);
	}

	// 스킨을 변경 했을 때 캐릭터 이미지를 바꿔줍니다.
	public void CharSkinChange(int index)
	{
		if(m_objCharacter[m_iOutIndex] != null)
		{
			Destroy(m_objCharacter[m_iOutIndex]);
		}
		
		CharacterLoad(m_iOutIndex, m_iSelectIndex, index);
		
		// 스킨 인덱스 이전 값을 저장한다.
		m_iBefSkinIndex = saveData.GetCharacterSkin(m_iSelectIndex);
		
		// 캐릭터 스킨 인덱스 저장
		saveData.CharacterSkinChange(m_iSelectIndex, index);
	}
	
	// 캐릭터 넘기기 버튼.
	private void CharacterCheck()
	{
		m_btnNext.gameObject.SetActive(false);
		
		m_iSelectIndex += 1;
		if(m_iSelectIndex >= 4)
		{
			m_iSelectIndex = 0;
		}
		
		// 스킨 인덱스 설정
		m_Skin.GalleryBtnSetting(m_iSelectIndex);
		
		// 업그레이드 된 레벨 마크 체킹.
		m_StatusBox.CharacterCheck();
		
		// 캐릭터 이름을 바꿔 준다.
		m_txtName.text = GlobalData.instance.localData.GetString(m_iCharName[m_iSelectIndex]);
		
		// 캐릭터가 최초로 생성 되었는지 확인.
		bool bEmployed = true;
		int iLevel = 1;
		if(saveData.GetCharacterLevel(m_iSelectIndex) <= 0)
		{
			bEmployed = false;
		}
		else 
		{
			iLevel = saveData.GetCharacterLevel(m_iSelectIndex);
		}
		
		// 캐릭터 레벨을 표시한다.
		m_txtLevel.text = iLevel.ToString();
		
		// 고용, 업그레이드 체킹
		if(bEmployed) 
		{
			m_objEmployBox.gameObject.SetActive(false);
			m_UpgradeBox.gameObject.SetActive(true);
			m_UpgradeBox.CostCheck();
		}
		else
		{
			m_objEmployBox.gameObject.SetActive(true);
			m_objEmployBox.SelectCharacter();
			m_UpgradeBox.gameObject.SetActive(false);
		}
		
		//---------------------------------------- 생성부분
		// 저장된 스킨 인덱스 로드
		int iSkin = saveData.GetCharacterSkin(m_iSelectIndex);
		
		// 캐릭터 생성
		CharacterLoad(m_iInIndex, m_iSelectIndex, iSkin);
		
		Vector3 v3InTarget = m_objCharacter[m_iInIndex].transform.position;
		Vector3 v3InStart = m_objCharacter[m_iInIndex].transform.position;
		v3InStart.x -= 5;
		m_objCharacter[m_iInIndex].transform.position = v3InStart;
		
		iTween.MoveTo(m_objCharacter[m_iInIndex], 
						iTween.Hash("x", 		v3InTarget.x,
									"easeType", "easeOutCubic", 
									"loopType", "none",
									"time", 0.3f, 
									"delay", 0));
		
		// 캐시 삭제 부분-------------------------------------
		Vector3 v3OutTarget = m_objCharacter[m_iOutIndex].transform.position;
		v3OutTarget.x -= 5;
		
		iTween.MoveTo(m_objCharacter[m_iOutIndex], 
						iTween.Hash("x", 		v3OutTarget.x,
									"easeType", "easeInCubic", 
									"loopType", "none",
									"time", 0.3f, 
									"delay", 0));
		
		StartCoroutine(CharacterDelete());

		// 선택한 캐릭터 인덱스 값을 저장한다.
		if(saveData.GetCharacterLevel(m_iSelectIndex) > 0)
		{
			userData.m_iCharacterIndex = m_iSelectIndex;
			userData.SaveData();
		}
	}
	
	private IEnumerator CharacterDelete()
	{
		yield return new WaitForSeconds(0.3f);
		
		Destroy(m_objCharacter[m_iOutIndex]);
		
		int iTemp = m_iInIndex;
		m_iInIndex = m_iOutIndex;
		m_iOutIndex = iTemp;
		
		// 스테이터스 체킹
		m_StatusBox.StatusCheck();
		
		m_btnNext.gameObject.SetActive(true);
	}	

	#endregion

	#region UIEvent 메소드 입니다.

	// 캐릭터 넘기기 버튼 이벤트 입니다.
	private void NextBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		CharacterCheck();
	}

	#endregion

	#region 캐릭터 로드 메소드 입니다.

	// 캐릭터 불러 오기
	private void CharacterLoad(int iSlot, int iChar, int iSkin)
	{
		m_objCharacter[iSlot] = Instantiate(Resources.Load(DATA_CHAR + m_strChar[iChar, iSkin ])) as GameObject;
		m_objCharacter[iSlot].transform.parent = transform.root;
		m_objCharacter[iSlot].transform.localScale = Vector3.one;
		m_objCharacter[iSlot].transform.localPosition = new Vector3(-329, -169, -2);
	}

	#endregion
}
