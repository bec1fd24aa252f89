/*
 * Keeps the player's whole save state in one Unity component and writes it to PlayerPrefs as a
 * Base64 string of packed bytes under a single key. Start loads or first-initialises the data,
 * then builds masked copies of coin, jewel, ticket and character levels from random offsets picked
 * in Awake. Every public mutator follows the same order: CheckingData compares a CRC32 of the
 * current serialized bytes with the stored checker, the fields and their masked copies change,
 * HackingCheck compares each copy with its field, and ChangeChecker re-serializes, refreshes the
 * checker and saves. Spending calls then report to GlobalData.instance.serverData.
 */
using UnityEngine;
using System;
using DamienG.Security.Cryptography;

public class SaveData : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the Base64 save string. ClearSaveData, LoadUserData and SaveUserData all
	/// use it, so changing it orphans existing saves.
	/// </summary>
	private const string	m_strSaveDataKey = "gfguserdata";

	/// <summary>
	/// These sizes fix both the array shapes and the byte layout that Serialize and Deserialize
	/// produce. Changing any one of them makes older saves unreadable or misaligned.
	/// </summary>
	private const int		MAX_CHARACTER_TYPE = 10;
	private const int		MAX_PARTS_MOUNT_TYPE = 5;
	private const int		MAX_MAP_TYPE = 10;
	private const int		MAX_MAP_FIELD_COUNT = 16;
	private const int		MAX_SHOP_TYPE = 5;
	private const int		MAX_QUEST_NUM = 30;

	private const int		MAX_TICKET_GIFT = 10;
	private const int		TICKET_GIFT_DELAY = 2;		// 2시간

	/// <summary>
	/// Lowercase hex CRC32 of the last serialized or loaded save bytes. CheckingData compares
	/// against it, and it is replaced only by ChangeChecker and Deserialize.
	/// </summary>
	private string 			checker;				// 체커
	private byte[]			checker_array;			// 체커 어레이 

	/// <summary>
	/// Written first in the packed body. FirstGameInitialize sets it to 1; it is separate from the
	/// Packer's own versionID header.
	/// </summary>
	private int				m_iVersioninfo = 1;		// 버전 정보
	/// <summary>
	/// A value of 0 means the tutorial is still running. LoadUserData treats a loaded 0 as a fresh
	/// start, and several mutators take free or no-op paths while it stays 0.
	/// </summary>
	private int 			m_iTutorial;			// 튜토리얼
	private int				m_iReviewEvent;			// 리뷰 이벤트

	private int				m_iCoin;				// 코인
	private int				m_iJewel;				// 쥬얼
	private int				m_iTicket;				// 티켓
	private int[]			m_iCharacterLevel = new int [MAX_CHARACTER_TYPE];		// 캐릭터 레벨
	private int[]			m_iCharacterSkin = new int[MAX_CHARACTER_TYPE];		//캐릭터 스킨

	/// <summary>
	/// Each cell holds an index into the 20 inventory columns, or -1 for an empty mount.
	/// BadDataCheck resets to -1 any mount that points past column 19 or at an empty slot.
	/// </summary>
	private int[,]			m_iGunPartsChar = new int [MAX_CHARACTER_TYPE, MAX_PARTS_MOUNT_TYPE];												// 캐릭터가 장착하고 있는 파츠 리스트
	/// <summary>
	/// Row 0 holds the item index for each of the 20 slots, and row 1 holds that item's experience.
	/// A row-0 value of 0 or less marks the slot empty.
	/// </summary>
	private int[,]			m_iGunPartsInven = new int [2, 20];												// 저장 파츠 리스트

	private int				m_iMainQuestIndex;		// 메인 퀘스트 인덱스
	private int				m_iSubQuestIndex;		// 서브 퀘스트 인덱스

	private int[,]			m_iClearStage = new int[MAX_MAP_TYPE, MAX_MAP_FIELD_COUNT];			// 클리어 스테이지  -1 클리어 안됨 0(S)~4(F) 랭크, 작을수록 좋음

	private int[]			m_iShopItem = new int[MAX_SHOP_TYPE];							// 상점 아이템 보유수

	/// <summary>
	/// ItemPurchase sets this when called with a negative slot index. UseRandomItem puts it back to
	/// -1.
	/// </summary>
	private int				m_iRandomItem = -1;		// 랜덤 박스 아이템 인덱스 (경험치 아이템은 인벤토리에 바로이전해서 -1)

	/// <summary>
	/// 100 is the first-run value. DayGift reads 100 as "no gift claimed yet" and restarts the
	/// count from 0.
	/// </summary>
	private int				m_iDayGiftKind = 100;	// 일일 보상 단계
	private int				m_iDayGiftTime;			// 일일 보상 시간

	private byte[]			m_byMainQuest = new byte[MAX_QUEST_NUM];		// 메인 퀘스트 완료 목록 -1 대기 0 진행중 1 수행완료 2 보상완료

	private byte[]			m_bySubQuest = new byte[MAX_QUEST_NUM];			// 서브 퀘스트 완료 목록

	/// <summary>
	/// Best wave reached. StageClear raises it only when a stage ends with rank -1.
	/// </summary>
	private int				m_iHellGateClearWave = 1;
	private int				m_iBestScore = 0;		// 베스트 스코어

	/// <summary>
	/// Mutated field by field through the array element, so each entry is changed in place rather
	/// than through a copy.
	/// </summary>
	private stGunAbility[]	m_stGunAbility = new stGunAbility[MAX_CHARACTER_TYPE];	// 총기 강화

	//-------------------------------------------------------------------------------------------//
	/// 세이브 데이트 접근자
	//-------------------------------------------------------------------------------------------//
	public int tutorial { get { return m_iTutorial; } }
	public int review_event { get { return m_iReviewEvent; } }
	public int coin { get { return m_iCoin; } }
	public int jewel { get { return m_iJewel; } }
	public int ticket { get { return m_iTicket; } }
	public int random_item { get { return m_iRandomItem; } }
	public int day_gift_kind { get { return m_iDayGiftKind; } }
	public int day_gift_time { get { return m_iDayGiftTime; } }
	public int hellgate_clear_wave { get { return m_iHellGateClearWave; } }
	public int best_score { get { return m_iBestScore; } }
	/// <summary>
	/// Exposes the constants read-only. This class itself does not use them beyond these two
	/// getters.
	/// </summary>
	public int max_ticket_gift { get { return MAX_TICKET_GIFT; } }
	public int ticket_gift_delay { get { return TICKET_GIFT_DELAY; } }
	
	//-------------------------------------------------------------------------------------------//
	/// 키-밸류 방식 접근자
	//-------------------------------------------------------------------------------------------//
	public int GetCharacterLevel(int index) { return m_iCharacterLevel[index]; }
	public int GetCharacterSkin(int index) { return m_iCharacterSkin[index]; }
	public int GetGunPartsChar(int idx1, int idx2) { return m_iGunPartsChar[idx1, idx2]; }
	public int GetGunPartsInven(int idx1, int idx2) { return m_iGunPartsInven[idx1, idx2]; }
	public int GetClearStage(int idx1, int idx2) { return m_iClearStage[idx1, idx2]; }
	public int GetShopItem(int index) { return m_iShopItem[index]; }
	public byte GetMainQuest(int index) { return m_byMainQuest[index]; }
	public byte GetSubQuest(int index) { return m_bySubQuest[index]; }
	public stGunAbility GetGunAbility(int index) { return m_stGunAbility[index]; }


	/// <summary>
	/// Random offset for coin. m_iTC stores coin minus this value so that HackingCheck can rebuild
	/// the coin value and compare it with m_iCoin.
	/// </summary>
	int m_iRCValue;		// Coin Hacking Check value
	int m_iRJValue;		// Jewel Hacking Check value
	int m_iRTValue;		// Ticket Hacking Check value
	/// <summary>
	/// Offset for character levels. Each m_iCL entry stores this value minus that character's
	/// level, so the level can be recovered by subtraction.
	/// </summary>
	int m_iRCLValue;	//캐릭터 레벨 해킹 체크 벨류
	int[] m_iCL = new int[10];

	/// <summary>
	/// Masked copies of coin, jewel and ticket. Every change to m_iCoin, m_iJewel or m_iTicket must
	/// be followed by the matching update here, or the next HackingCheck fails.
	/// </summary>
	int m_iTC;
	int m_iTJ;
	int m_iTT;

	//-------------------------------------------------------------------------------------------//
	//-------------------------------------------------------------------------------------------//
	// Unity Function
	//-------------------------------------------------------------------------------------------//
	//-------------------------------------------------------------------------------------------//
	void Awake()
	{
		// Random.Range with int arguments excludes the upper bound, so these offsets fall in
		// 0..1073 and 274..561. Awake runs before Start, so the offsets exist before Start
		// computes the masked copies.
		m_iRCValue = UnityEngine.Random.Range (0, 1074);
		m_iRJValue = UnityEngine.Random.Range (0, 1074);
		m_iRTValue = UnityEngine.Random.Range (0, 1074);
		m_iRCLValue = UnityEngine.Random.Range (274, 562);
	}

	void Start()
	{
		// Loading must come first, because the masked copies are computed from the loaded or
		// first-run values. Worked example: coin 500 with offset 300 gives m_iTC 200.
		LoadUserData();
		m_iTC = m_iCoin - m_iRCValue;
		m_iTJ = m_iJewel - m_iRJValue;
		m_iTT = m_iTicket - m_iRTValue;

		for(int i=0; i<m_iCL.Length; ++i)
		{
			// Worked example: m_iRCLValue 400 and level 3 store 397. CharHackingCheck later
			// recovers 400 - 397 = 3.
			m_iCL[i] = m_iRCLValue - m_iCharacterLevel[i];
		}
	}



	//-------------------------------------------------------------------------------------------//
	//
	/// 세이브 데이터
	/// 테스트를 위한 세이브 데이터 지우기.
	//
	//-------------------------------------------------------------------------------------------//
	private void ClearSaveData()
	{
		// An empty stored string makes the next LoadUserData take the first-run path.
		string save_data = string.Empty;

		PlayerPrefs.SetString(m_strSaveDataKey, save_data);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 세이브 데이터
	/// 로컬에 유저 데이터를 얻어오는 부분
	//
	//-------------------------------------------------------------------------------------------//
	private void LoadUserData()
	{
		string str_data = PlayerPrefs.GetString(m_strSaveDataKey);

		// A missing key gives an empty string here, which routes to first-run initialisation.
		if(str_data.Length == 0)
		{
			FirstGameInitialize();
			return;
		} 
		else
		{
			// Convert.FromBase64String throws FormatException if the stored text is not valid
			// Base64.
			byte[] save_data = Convert.FromBase64String(str_data);

			// Deserialize also sets the checker from these exact loaded bytes. BadDataCheck's
			// CheckingData then passes only if re-serializing the fields reproduces those bytes.
			Deserialize(save_data);
			// A save still in the tutorial is discarded and rebuilt from defaults.
			// FirstGameInitialize ends with ChangeChecker, so the checker matches again before
			// BadDataCheck runs.
			if(m_iTutorial == 0)
			{
				ClearSaveData();
				FirstGameInitialize();
			}

			BadDataCheck();
		}
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 세이브 데이터
	/// 로컬에 유저 데이터를 저장하는 부분
	//
	//-------------------------------------------------------------------------------------------//
	private void SaveUserData(string save_data)
	{
		PlayerPrefs.SetString(m_strSaveDataKey, save_data);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 세이브 데이터
	/// 최초 실행시 데이터 초기화
	//
	//-------------------------------------------------------------------------------------------//
	private void FirstGameInitialize()
	{
		// Resets every saved field to its defaults, then ends with ChangeChecker, which writes the
		// new save and sets the checker. The masked copies are not set here; Start builds them
		// after LoadUserData returns.
		m_iVersioninfo = 1;

		m_iTutorial = 0;
		m_iReviewEvent = 0;

		for(int i=0; i<MAX_CHARACTER_TYPE; ++i)
		{
			m_iCharacterLevel[i] = 0;
			m_iCharacterSkin[i] = 0;
			m_stGunAbility[i].iLevel = 0;
			m_stGunAbility[i].iPower = 0;
			m_stGunAbility[i].iCritical = 0;
			m_stGunAbility[i].iSpeed = 0;
			m_stGunAbility[i].iReload = 0;
			for(int j=0; j<MAX_PARTS_MOUNT_TYPE; ++j)
			{
				// -1 marks an empty mount. BadDataCheck and PartsSell use the same value.
				m_iGunPartsChar[i, j] = -1;
			}
		}
		
		for(int i=0; i<2; ++i)
		{
			for(int j=0; j<20; ++j)
			{
				m_iGunPartsInven[i, j] = 0;
			}
		}

		for(int i=0; i<MAX_MAP_TYPE; ++i)
		{
			for(int j=0; j<MAX_MAP_FIELD_COUNT; ++j)
			{
				// -1 means the stage has never been cleared. StageClear always overwrites a
				// negative value.
				m_iClearStage[i, j] = -1;
			}
		}

		m_iCoin = 0;
		m_iJewel = 0;
		m_iTicket = 0;

		for(int i=0; i<MAX_SHOP_TYPE; ++i)
		{
			m_iShopItem[i] = 0;
		}

		m_iRandomItem = -1;

		// Restores the first-run value that DayGift checks for.
		m_iDayGiftKind = 100;

		DateTime date = DateTime.Now;
		m_iDayGiftTime = GlobalData.instance.userData.UnixTimeStampFromDateTime(date);

		m_iMainQuestIndex = 0;
		m_iSubQuestIndex = 0;
		for(int i=0; i<MAX_QUEST_NUM; ++i)
		{
			m_byMainQuest[i] = 0;
			m_bySubQuest[i] = 0;
		}

		m_iHellGateClearWave = 1;
		m_iBestScore = 0;

		//기본 등록해야할 아이템
		m_iCharacterLevel[0] = 1;

		m_iJewel = 0;
		m_iCoin = 0;
		m_iTicket = 10;
		m_iShopItem[0] = 10;
		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 쥬얼 구매 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void Purchase_Jewel(int jewel_num)
	{
		// The checker check comes before any change, because the checker reflects the last saved
		// state. If it came after the change, every call would fail.
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iJewel += jewel_num;
		m_iTJ = m_iJewel - m_iRJValue;

		// On a mismatch the method returns before ChangeChecker. The changed fields are then
		// neither saved nor matched by the checker, so the next CheckingData call will also report
		// an error unless the bytes happen to be unchanged.
		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());

			return;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 캐릭터 고용(레벨사용가능) 처리
	//
	//-------------------------------------------------------------------------------------------//
	public bool EmployCharacter(int cost_jewel, int select_index)
	{
		// Returns true only after the jewels are spent, the character is set to level 1, the save
		// is written and the server is told. Every failure path returns false.
		if(!CheckingData())
		{
			CheckingDataError();
			return false;
		}

		int calc_result = m_iJewel - cost_jewel;
		// Worked example: 5 jewels and a cost of 8 give -3, so the purchase fails with a message
		// and nothing changes.
		if(calc_result < 0)
		{
			PurchaseFail();
			return false;
		}
		
		m_iJewel -= cost_jewel;
		m_iTJ = m_iJewel - m_iRJValue;
		m_iCharacterLevel[select_index] = 1;
		// Keeps the level mask in step with the new level 1, so a later CharHackingCheck on this
		// index passes.
		m_iCL[select_index] = m_iRCLValue - 1;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());

			return false;
		}
		
		ChangeChecker();
		
		// The server item name is the fixed prefix followed by the character index.
		string item_name = "je" + select_index.ToString();
		GlobalData.instance.serverData.Send_CashUse(item_name, cost_jewel);

		return true;
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 파츠 무작위 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void RandomParts(int cost_jewel, int inven_index, int item_index, int item_exp)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Affordability is checked before the inventory slot is overwritten, so a failed purchase
		// leaves the slot as it was.
		int calc_result = m_iJewel - cost_jewel;
		if(calc_result < 0)
		{
			PurchaseFail();
			return;
		}

		// Replaces whatever was in the slot, including any item already there.
		m_iGunPartsInven[0, inven_index] = item_index;
		m_iGunPartsInven[1, inven_index] = item_exp;

		m_iJewel -= cost_jewel;
		m_iTJ = m_iJewel - m_iRJValue;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();

		string item_name = "jrp";
		GlobalData.instance.serverData.Send_CashUse(item_name, cost_jewel);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 캐쉬 아이템 구매 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void CashItemPurchae(int kind, int cost_jewel, int value_num)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Jewels are spent before the kind is checked. For a kind other than 1 or 2, the jewels
		// are still deducted and saved, nothing is granted, and nothing is reported to the server.
		int calc_result = m_iJewel - cost_jewel;
		if(calc_result < 0)
		{
			PurchaseFail();
			return;
		}

		m_iJewel -= cost_jewel;
		m_iTJ = m_iJewel - m_iRJValue;

		switch(kind)
		{
		case 1:
			m_iCoin += value_num;
			m_iTC = m_iCoin - m_iRCValue;

			break;
		case 2:
			m_iTicket += value_num;
			m_iTT = m_iTicket - m_iRTValue;

			break;
		}

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();

		// Reports to the server only after ChangeChecker has saved, and only for kinds 1 and 2.
		switch(kind)
		{
		case 1:
			string item1_name = "jc";
			GlobalData.instance.serverData.Send_CashUse(item1_name, cost_jewel);
			break;
		case 2:
			string item2_name = "jt";
			GlobalData.instance.serverData.Send_CashUse(item2_name, cost_jewel);
			break;
		}
	}
	
	//-------------------------------------------------------------------------------------------//
	//
	/// 인게임 부활 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void InGameRevival(int cost_jewel)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// InGameRevival and GunAbilityLock share this spend-check-save-report pattern and differ
		// only in the server item name.
		int calc_result = m_iJewel - cost_jewel;
		if(calc_result < 0)
		{
			PurchaseFail();
			return;
		}

		m_iJewel -= cost_jewel;
		m_iTJ = m_iJewel - m_iRJValue;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();

		string item_name = "jr";
		GlobalData.instance.serverData.Send_CashUse(item_name, cost_jewel);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 총기 강화 Lock 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void GunAbilityLock(int cost_jewel)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		int calc_result = m_iJewel - cost_jewel;
		if(calc_result < 0)
		{
			PurchaseFail();
			return;
		}

		m_iJewel -= cost_jewel;
		m_iTJ = m_iJewel - m_iRJValue;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();

		string item_name = "jl";
		GlobalData.instance.serverData.Send_CashUse(item_name, cost_jewel);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 아이템 구매 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void ItemPurchase(int cost_coin, int slot_index, int item_index)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}
		
		// The coin cost is deducted here without being compared with the current balance.
		m_iCoin -= cost_coin;
		m_iTC = m_iCoin - m_iRCValue;

		// A negative slot index buys the random-box item and records its index. Any other value
		// adds one to that shop slot's count.
		if(slot_index < 0)
		{
			m_iRandomItem = item_index;
		}
		else
		{
			m_iShopItem[slot_index]++;
		}

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
		
		// The same slot decision is repeated to choose the server item name, after the save has
		// been written.
		if(slot_index < 0)
		{
			string item_name = "csr";
			GlobalData.instance.serverData.Send_CoinUse(item_name, cost_coin);
		}
		else
		{
			string item_name = "cs" + slot_index;
			GlobalData.instance.serverData.Send_CoinUse(item_name, cost_coin);
		}
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// Change the parts of random coin
	//
	//-------------------------------------------------------------------------------------------//
	public void RandomParts_Coin(int cost_coin, int inven_index, int item_index, int item_exp)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// While the tutorial is running the slot is filled for free: no coin changes, no currency
		// check runs and nothing is reported to the server.
		if(m_iTutorial == 0)
		{
			m_iGunPartsInven[0, inven_index] = item_index;
			m_iGunPartsInven[1, inven_index] = item_exp;
			
			ChangeChecker();
			
			return;
		}
		
		int calc_result = m_iCoin - cost_coin;
		if(calc_result < 0)
		{
			PurchaseFail();
			return;
		}

		m_iCoin -= cost_coin;
		m_iTC = m_iCoin - m_iRCValue;

		m_iGunPartsInven[0, inven_index] = item_index;
		m_iGunPartsInven[1, inven_index] = item_exp;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
		
		string item_name = "cp";
		GlobalData.instance.serverData.Send_CoinUse(item_name, cost_coin);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 캐릭터 강화 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UpgradeCharacter(int char_index, int cost_coin)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// During the tutorial a level is granted without cost. The mask is updated so that later
		// checks still agree.
		if(m_iTutorial == 0)
		{
			m_iCharacterLevel[char_index]++;
			m_iCL[char_index] = m_iRCLValue - m_iCharacterLevel[char_index];

			ChangeChecker();
			
			return;
		}
		
		int calc_result = m_iCoin - cost_coin;
		if(calc_result < 0)
		{
			// Unlike the other purchases, a shortage returns silently with no PurchaseFail
			// message.
			return;
		}
		
		m_iCharacterLevel[char_index]++;
		m_iCL[char_index] = m_iRCLValue - m_iCharacterLevel[char_index];
		
		m_iCoin -= cost_coin;
		m_iTC = m_iCoin - m_iRCValue;

		// The level mask is checked before the currency masks. Either mismatch exits before
		// saving.
		if(CharHackingCheck(char_index))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());

			return;
		}

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
		
		string item_name = "cu" + char_index.ToString();
		GlobalData.instance.serverData.Send_CoinUse(item_name, cost_coin);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 캐릭터 스킨 변경
	//
	//-------------------------------------------------------------------------------------------//
	public void CharacterSkinChange(int char_index, int skin_index)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Skin index is stored as given. Only the checker guards it, since it has no masked copy.
		m_iCharacterSkin[char_index] = skin_index;

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 총기 강화 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UpgradeGunCost(int cost)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Handles only the coin side of a gun upgrade. UpgradeGunAbility stores the new stats in a
		// separate call, and each call saves on its own.
		m_iCoin -= cost;
		m_iTC = m_iCoin - m_iRCValue;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();

		string item_name = "cgu";
		GlobalData.instance.serverData.Send_CoinUse(item_name, cost);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 총기 강화 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UpgradeGunAbility(int char_index, stGunAbility next_ability)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Copies the stats into the existing array element. HackingCheck only covers coin, jewel
		// and ticket, so these values rely on the checker alone.
		m_stGunAbility[char_index].iLevel = next_ability.iLevel;
		m_stGunAbility[char_index].iPower = next_ability.iPower;
		m_stGunAbility[char_index].iCritical = next_ability.iCritical;
		m_stGunAbility[char_index].iSpeed = next_ability.iSpeed;
		m_stGunAbility[char_index].iReload = next_ability.iReload;
		
		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}
	
	//-------------------------------------------------------------------------------------------//
	//
	/// 게임 스테이지 결과 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void StageClear(int map_index, int stage_index, int rank, int coin, int wave_num)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Coin is awarded whether or not the rank improves.
		m_iCoin += coin;
		m_iTC = m_iCoin - m_iRCValue;

		// Rank -1 selects the wave record instead of a stage rank. Lower ranks are better: a
		// stored 2 with a new 1 becomes 1, a stored -1 with a new 3 becomes 3, and a stored 1 with
		// a new 2 stays 1.
		if(rank != -1)
		{
			if(m_iClearStage[map_index, stage_index] > rank || m_iClearStage[map_index, stage_index] < 0)
			{
				m_iClearStage[map_index, stage_index] = rank;
			}
		}
		else if(m_iHellGateClearWave < wave_num)
		{
			m_iHellGateClearWave = wave_num;
		}

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 베스트 스코어 기록
	//
	//-------------------------------------------------------------------------------------------//
	public void SetBestScore(int score)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Overwrites the score even if the new value is lower, then passes it on to
		// GlobalData.instance.fbManager after saving.
		m_iBestScore = score;

		ChangeChecker();
		
		GlobalData.instance.fbManager.SetScore(m_iBestScore);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 불량 데이터 검수
	//
	//-------------------------------------------------------------------------------------------//
	private void BadDataCheck()
	{
		// Runs once after a load. It repairs references and quest states, then re-saves through
		// ChangeChecker, even when nothing changed.
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		/// 장착 무기
		for(int i=0; i<MAX_CHARACTER_TYPE; ++i)
		{
			for(int j=0; j<MAX_PARTS_MOUNT_TYPE; ++j)
			{
				int inven_index = m_iGunPartsChar[i, j];

				if(inven_index != -1)
				{
					// Only 20 inventory columns exist, so a larger index is cleared here before it
					// can be used to read m_iGunPartsInven.
					if(inven_index >= 20)
					{
						m_iGunPartsChar[i, j] = -1;
					}
					else if(m_iGunPartsInven[0, inven_index] <= 0)
					{
						m_iGunPartsChar[i, j] = -1;
					}
				}
			}
		}

		/// 메인퀘스트 확인
		if(m_iCharacterLevel[1] > 0 && m_byMainQuest[11] == 0)
		{
			m_byMainQuest[11] = 1;
		}
		if(m_iCharacterLevel[2] > 0 && m_byMainQuest[13] == 0)
		{
			m_byMainQuest[13] = 1;
		}
		if(m_iCharacterLevel[3] > 0 && m_byMainQuest[15] == 0)
		{
			m_byMainQuest[15] = 1;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 메인 퀘스트 진행상활 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void MainQuestUpdate(int index, byte result)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Stores the given state byte directly, without checking the index or the value.
		m_byMainQuest[index] = result;

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 서브 퀘스트 진행상활 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void SubQuestUpdate(int index, byte result)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_bySubQuest[index] = result;

		ChangeChecker();
	}
	
	//-------------------------------------------------------------------------------------------//
	//
	/// 파츠 판매 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void PartsSell(int char_index, int slot_index, int inven_index, int coin)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// A negative character index means the part was not mounted, so only the inventory slot is
		// cleared.
		if(char_index >= 0)
		{
			m_iGunPartsChar[char_index, slot_index] = -1;
		}

		m_iCoin += coin;
		m_iTC = m_iCoin - m_iRCValue;

		// Zeroing both rows marks the slot empty, the same state BadDataCheck treats as having no
		// item.
		m_iGunPartsInven[0, inven_index] = 0;
		m_iGunPartsInven[1, inven_index] = 0;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 파츠 장착 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void PartsEquip(int char_index, int slot_index, int item_index)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Stores the value given as the mount's inventory index. BadDataCheck only validates it on
		// the next load.
		m_iGunPartsChar[char_index, slot_index] = item_index;

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 파츠 합성 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void PartsSynthesis(int inven_index, int item_index, int exp, int cost_coin)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// The synthesis result overwrites this slot. The consumed materials are cleared separately
		// through UsePartsMaterials.
		m_iGunPartsInven[0, inven_index] = item_index;
		m_iGunPartsInven[1, inven_index] = exp;
		
		m_iCoin -= cost_coin;
		m_iTC = m_iCoin - m_iRCValue;
		
		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
		
		string item_name = "cps";
		GlobalData.instance.serverData.Send_CoinUse(item_name, cost_coin);
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 합성 소스 제거 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UsePartsMaterials(int inven_index)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iGunPartsInven[0, inven_index] = 0;
		m_iGunPartsInven[1, inven_index] = 0;

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 티켓 사용 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UseTicket(int num)
	{
		// The tutorial check runs before the checker comparison, so during the tutorial this call
		// changes and checks nothing.
		if(m_iTutorial == 0)
		{
			return;
		}

		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iTicket -= num;
		m_iTT = m_iTicket - m_iRTValue;

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 티켓 상납 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void GiftTicket(int num)
	{
		if(m_iTutorial == 0)
		{
			return;
		}

		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iTicket += num;
		m_iTT = m_iTicket - m_iRTValue;		

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();	
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 기본으로 제공된 플레이 시 사용할 아이템 삭제
	//
	//-------------------------------------------------------------------------------------------//
	public void ShopItemDelete()
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Takes one each from shop slots 2, 1 and 4, never going below zero. Slots 0 and 3 are not
		// touched.
		if(m_iShopItem[2] > 0)
		{
			m_iShopItem[2]--;
		}
		
		if(m_iShopItem[1] > 0)
		{
			m_iShopItem[1]--;
		}
		
		if(m_iShopItem[4] > 0)
		{
			m_iShopItem[4]--;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 상점 아이템 사용 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UseShopItem(int index, int num)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Subtracts without a floor, so the count can go negative if num is larger than what is
		// held.
		m_iShopItem[index] -= num;

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 랜덤 박스 아이템 사용 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void UseRandomItem()
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iRandomItem = -1;

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 리뷰 이벤트 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void ReviewEventComplete(bool review, int event_kind)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Adds event_kind to the running total rather than replacing it.
		m_iReviewEvent += event_kind;

		if(review)
		{
			// A completed review adds 5 to shop slot 0.
			m_iShopItem[0] += 5;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 튜토리얼 완료 처리
	//
	//-------------------------------------------------------------------------------------------//
	public void TutorialComplete(bool bPlay)
	{
		// Returns early once the tutorial is marked done, so the reward is granted at most once
		// per save.
		if(m_iTutorial == 1)
		{
			return;
		}

		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iTutorial = 1;

		if(bPlay)
		{
			// The completion reward of 1000 coin and 2 jewels is given only when bPlay is true.
			// The masked copies are updated alongside the balances.
			m_iCoin += 1000;
			m_iTC = m_iCoin - m_iRCValue;
			m_iJewel += 2;
			m_iTJ = m_iJewel - m_iRJValue;
		}

		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 일일 보상 리셋
	//
	//-------------------------------------------------------------------------------------------//
	public void DayGiftReset()
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		// Sets the stage to 0, so the next DayGift moves it to 1 instead of going through the
		// first-run value.
		m_iDayGiftKind = 0;
		
		ChangeChecker();
	}
	
	//-------------------------------------------------------------------------------------------//
	//
	/// 일일 보상 획득
	//
	//-------------------------------------------------------------------------------------------//
	public void DayGift(int coin, int jewel)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}

		m_iCoin += coin;
		m_iTC = m_iCoin - m_iRCValue;
		
		m_iJewel += jewel;
		m_iTJ = m_iJewel - m_iRJValue;

		// Moves the stage forward and caps it at 4. Worked examples: 100 becomes 0 and then 1, 3
		// becomes 4, and 4 goes to 5 and is clamped back to 4.
		if(m_iDayGiftKind == 100)
		{
			m_iDayGiftKind = 0;
		}
		m_iDayGiftKind++;
		if(m_iDayGiftKind >= 4)
		{
			m_iDayGiftKind = 4;
		}
		
		// Records the claim time through GlobalData's helper, as FirstGameInitialize does.
		DateTime date = DateTime.Now;
		m_iDayGiftTime = GlobalData.instance.userData.UnixTimeStampFromDateTime(date);
		
		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}
	
	//-------------------------------------------------------------------------------------------//
	//
	/// 퀘스트 보상 획득
	//
	//-------------------------------------------------------------------------------------------//
	public void QuestCompensate(int quest_kind, int quest_index, int jewel, int coin, int ticket, int bomb, int power_up, int armor, int heal, int bullet)
	{
		if(!CheckingData())
		{
			CheckingDataError();
			return;
		}
		
		// Quest kind 0 selects the main list and any other value the sub list. The quest is set to
		// state 2 directly, whatever its current state.
		if(quest_kind == 0)
		{
			m_byMainQuest[quest_index] = 2;
		}
		else
		{
			m_bySubQuest[quest_index] = 2;
		}

		m_iJewel += jewel;
		m_iTJ = m_iJewel - m_iRJValue;
		
		m_iCoin += coin;
		m_iTC = m_iCoin - m_iRCValue;
		
		m_iTicket += ticket;
		m_iTT = m_iTicket - m_iRTValue;
		
		// The five consumable arguments map in order onto shop slots 0 through 4.
		m_iShopItem[0] += bomb;
		m_iShopItem[1] += power_up;
		m_iShopItem[2] += armor;
		m_iShopItem[3] += heal;
		m_iShopItem[4] += bullet;
		
		if(HackingCheck())
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
			
			return;
		}

		ChangeChecker();
	}

	private void CheckingDataError()
	{
		// Shows the game-exit message box, the same one used for masked-value mismatches.
		GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());
	}

	private void ChangeChecker()
	{
		// The checker must come from the same bytes that are saved, so that after a reload
		// Deserialize computes the identical CRC32.
		byte[] save_data = Serialize();

		checker = CreateChecker(save_data);

		string str_data = Convert.ToBase64String(save_data);
		
		SaveUserData(str_data);
	}

	private bool CheckingData()
	{
		// Re-serializes the live fields and compares their CRC32 with the stored checker. Any
		// field changed outside ChangeChecker since the last save or load causes a mismatch.
		byte[] save_data = Serialize();

		string checker_check = CreateChecker(save_data);

		if(checker_check != checker)
		{
			return false;
		}

		return true;
	}

	private string CreateChecker(byte[] data)
	{
		string str_checker = string.Empty;

		// Crc32 produces a 4-byte hash, so the checker is always 8 lowercase hex characters.
		Crc32 crc = new Crc32();
		foreach (byte b in crc.ComputeHash(data))
		{
			str_checker += b.ToString("x2").ToLower();
		}

		return str_checker;
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 세이브 데이터
	/// 세이브 데이터전문 만들기
	//
	//-------------------------------------------------------------------------------------------//
	public byte[] Serialize()
	{
		// The Put call order defines the save layout. Deserialize must read the same values in the
		// same order and with the same widths.
		TestProject.Class.Packer pack = new TestProject.Class.Packer();
		
		// This is the Packer header version and is separate from the m_iVersioninfo value written
		// as the first body field.
		pack.versionID = 1;
		pack.PutInt32(m_iVersioninfo);
		
		pack.PutInt32(m_iTutorial);
		pack.PutInt32(m_iReviewEvent);
		
		for(int i=0; i<MAX_CHARACTER_TYPE; ++i)
		{
			pack.PutInt32(m_iCharacterLevel[i]);
			pack.PutInt32(m_iCharacterSkin[i]);
			for(int j=0; j<MAX_PARTS_MOUNT_TYPE; ++j)
			{
				pack.PutInt32(m_iGunPartsChar[i, j]);
			}
		}
		
		for(int i=0; i<2; ++i)
		{
			for(int j=0; j<20; ++j)
			{
				pack.PutInt32(m_iGunPartsInven[i, j]);
			}
		}

		for(int i=0; i<MAX_MAP_TYPE; ++i)
		{
			for(int j=0; j<MAX_MAP_FIELD_COUNT; ++j)
			{
				pack.PutInt32(m_iClearStage[i, j]);
			}
		}

		pack.PutInt32(m_iCoin);
		pack.PutInt32(m_iJewel);
		pack.PutInt32(m_iTicket);

		for(int i=0; i<MAX_SHOP_TYPE; ++i)
		{
			pack.PutInt32(m_iShopItem[i]);
		}

		pack.PutInt32(m_iRandomItem);

		pack.PutInt32(m_iDayGiftKind);
		pack.PutInt32(m_iDayGiftTime);
		
		pack.PutInt32(m_iMainQuestIndex);
		for(int i=0; i<MAX_QUEST_NUM; ++i)
		{
			// Quest states are written as single bytes, while every other field is a 32-bit
			// integer.
			pack.PutByte(m_byMainQuest[i]);
		}
		
		pack.PutInt32(m_iSubQuestIndex);
		for(int i=0; i<MAX_QUEST_NUM; ++i)
		{
			pack.PutByte(m_bySubQuest[i]);
		}
		
		pack.PutInt32(m_iHellGateClearWave);
		pack.PutInt32(m_iBestScore);

		for(int i=0; i<MAX_CHARACTER_TYPE; ++i)
		{
			pack.PutInt32(m_stGunAbility[i].iLevel);
			pack.PutInt32(m_stGunAbility[i].iPower);
			pack.PutInt32(m_stGunAbility[i].iCritical);
			pack.PutInt32(m_stGunAbility[i].iSpeed);
			pack.PutInt32(m_stGunAbility[i].iReload);
		}
		
		// Deserialize reads a 2-byte size and a 2-byte version header from the start of this
		// buffer.
		return pack.GetBuffer();
	}
	
	//-------------------------------------------------------------------------------------------//
	//
	/// 세이브 데이터
	/// 세이브 데이터전문 변경하기
	//
	//-------------------------------------------------------------------------------------------//
	public bool Deserialize(byte[] data)
	{
		// The checker is taken from the raw loaded bytes before parsing, so any later difference
		// between these bytes and a fresh Serialize fails CheckingData.
		checker = CreateChecker(data);
		
		TestProject.Class.Packer pack = new TestProject.Class.Packer();
		
		// BitConverter uses the platform's byte order. The body starts at offset 4, and its length
		// is the header size minus the 4 header bytes.
		pack.size = System.BitConverter.ToUInt16(data, 0);
		pack.versionID = System.BitConverter.ToUInt16(data, 2);
		
		pack.SetData(data, 4, pack.size - 4);
		
		// Each Get must mirror the matching Put in Serialize. A new field has to go at the same
		// position in both methods, or every later field is misread.
		m_iVersioninfo = pack.GetInt32();
		
		m_iTutorial = pack.GetInt32();
		m_iReviewEvent = pack.GetInt32();

		for(int i=0; i<MAX_CHARACTER_TYPE; ++i)
		{
			m_iCharacterLevel[i] = pack.GetInt32();
			m_iCharacterSkin[i] = pack.GetInt32();
			for(int j=0; j<MAX_PARTS_MOUNT_TYPE; ++j)
			{
				m_iGunPartsChar[i, j] = pack.GetInt32();
			}
		}
		
		for(int i=0; i<2; ++i)
		{
			for(int j=0; j<20; ++j)
			{
				m_iGunPartsInven[i, j] = pack.GetInt32();
			}
		}

		for(int i=0; i<MAX_MAP_TYPE; ++i)
		{
			for(int j=0; j<MAX_MAP_FIELD_COUNT; ++j)
			{
				m_iClearStage[i, j] = pack.GetInt32();
			}
		}

		m_iCoin = pack.GetInt32();
		m_iJewel = pack.GetInt32();
		m_iTicket = pack.GetInt32();		

		for(int i=0; i<MAX_SHOP_TYPE; ++i)
		{
			m_iShopItem[i] = pack.GetInt32();
		}

		m_iRandomItem = pack.GetInt32();

		m_iDayGiftKind = pack.GetInt32();
		m_iDayGiftTime = pack.GetInt32();
		
		m_iMainQuestIndex = pack.GetInt32();
		for(int i=0; i<MAX_QUEST_NUM; ++i)
		{
			m_byMainQuest[i] = pack.GetByte();
		}
		
		m_iSubQuestIndex = pack.GetInt32();
		for(int i=0; i<MAX_QUEST_NUM; ++i)
		{
			m_bySubQuest[i] = pack.GetByte();
		}

		m_iHellGateClearWave = pack.GetInt32();
		m_iBestScore = pack.GetInt32();

		for(int i=0; i<MAX_CHARACTER_TYPE; ++i)
		{
			m_stGunAbility[i].iLevel = pack.GetInt32();
			m_stGunAbility[i].iPower = pack.GetInt32();
			m_stGunAbility[i].iCritical = pack.GetInt32();
			m_stGunAbility[i].iSpeed = pack.GetInt32();
			m_stGunAbility[i].iReload = pack.GetInt32();
		}
		
		// Returns true on every path that completes. A buffer that is too short fails with
		// whatever exception the Packer or BitConverter raises, not with false.
		return true;
	}

	//-------------------------------------------------------------------------------------------//
	//
	/// 무기 구매 실패 메세지창
	//
	//-------------------------------------------------------------------------------------------//
	private void PurchaseFail()
	{
		string string_description = GlobalData.instance.stringData.GetPurchaseFail();
		
		// Shows an ordinary one-button message, unlike the exit box used for check failures.
		GlobalData.instance.userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, string_description);
	}

	private bool HackingCheck()
	{
		bool bHacking = false;

		int res_hackC, res_hackJ, res_hackT;

		// Rebuilds each balance from its masked copy. Worked example: with m_iTC 200 and offset
		// 300, coin must equal 500; a coin value of 9999 set without updating m_iTC gives a
		// mismatch and true.
		res_hackC = m_iTC + m_iRCValue;
		res_hackJ = m_iTJ + m_iRJValue;
		res_hackT = m_iTT + m_iRTValue;

		if(res_hackC != m_iCoin
		|| res_hackJ != m_iJewel
		|| res_hackT != m_iTicket)
		{
			bHacking = true;
		}

		return bHacking;
	}

	private bool CharHackingCheck(int index)
	{
		bool bHacking = false;


		// Recovers the level as offset minus stored mask. It is true when this differs from
		// m_iCharacterLevel at that index.
		int res_hackCL =  m_iRCLValue - m_iCL[index];

		if(res_hackCL != m_iCharacterLevel[index])
		{
			bHacking = true;
		}
		
		return bHacking;
	}
}
