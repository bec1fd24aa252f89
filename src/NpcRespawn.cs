/*
 * Drives enemy spawning for one battle scene. Start picks one of three modes from the saved stage
 * index: an endless hell gate, a table-driven stage, or a boss stage. On each unpaused frame,
 * Update runs that mode's check. The check waits until m_iNpcNum is zero or below, then sets up
 * the next wave from the shared data tables. Waves are scheduled through NpcInst, which counts
 * each spawn at once and starts a Respawn coroutine that creates the prefab after a growing delay.
 * Spawn points come from a shuffled index table that iGetRespawnIndex walks through and reshuffles
 * when it is used up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NpcRespawn : MonoBehaviour {
	public ResultManager m_ResultManager;
	public Player m_scriptPlayer;
	public BackGround m_scriptBackGround;

	/// <summary>
	/// Spawn points. BossMonsterInst places a two-boss pair at entries 0 and 5, so at least six are
	/// expected.
	/// </summary>
	public Transform[]	m_trsRespawn;
	public GameObject	m_objPanel_ItemGift;
	/// <summary>
	/// Prefabs, indexed by the mesh index from npcData or the prefab index from bossData.
	/// </summary>
	public GameObject[]	m_objNpc;
	/// <summary>
	/// Spawn counter. This class raises it for every scheduled mob or boss, and every respawn
	/// update holds the next wave while it is above zero.
	/// </summary>
	[HideInInspector] public int	m_iNpcNum;

	private const string DATA_AMMOBOX = "data/InGame/Object/AmmoBox";
	private const string DATA_HEALTHBOX = "data/InGame/Object/HealthBox";
	
	enum eStageKind
	{
		HellGate,
		Stage,
		BossStage,
	}
	
	UserSaveData	userData; // 변하지 않는 정보가 아니므로 참조로
	SaveData		saveData;
	GameEffect		gameEffect;
	StageData		stageData;
	HellGateData	hellgateData;
	NpcData			npcData;
	BossStageData	bossstageData;
	BossData		bossData;
	
	eStageKind		m_eStageKind = eStageKind.Stage;
	int				m_iStageIndex;
	int				m_iMapIndex;
	int				m_iRowIndex;
	/// <summary>
	/// Start delay for the next NpcInst call. Each call adds the wave's respawn time, so spawns
	/// within one wave are staggered.
	/// </summary>
	float			m_fWaveDelay;
	int				m_iPosIndex;
	/// <summary>
	/// Shuffled order of spawn point indices, filled with 0 to 5 in Start. m_iPosIndex is the next
	/// entry to hand out.
	/// </summary>
	int[]			m_iRespawnPos = new int[6];
	
	/// <summary>
	/// Hell gate table row of the current wave. ItemGiftCheck and the boss child spawner read it
	/// again later.
	/// </summary>
	int				m_iCurHellGateIndex = 1;
	/// <summary>
	/// Wave number for which the clear effect last played.
	/// </summary>
	int				m_iHellGateWaveNum;
	int				m_iHellGateBossChildNum;
	float			m_fHellGateBossChildDelay;
	float			m_fHellGateBossChildTime;
	/// <summary>
	/// Set once the gift panel has been shown for a cleared wave, and cleared after the next wave
	/// is set up.
	/// </summary>
	bool			m_bPanel_ItemGift = false;

	void Awake()
	{
		// 데이터
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		gameEffect = GlobalData.instance.gameEffect;
		stageData = GlobalData.instance.stageData;
		hellgateData = GlobalData.instance.hellgateData;
		npcData	= GlobalData.instance.npcData;
		bossstageData = GlobalData.instance.bossstageData;
		bossData = GlobalData.instance.bossData;
	}
	
	void Start()
	{
		m_iStageIndex = userData.m_iStageIndex;
		m_iMapIndex = userData.m_iSelectMapIndex;
		
		// Stage index 0 is the hell gate and 16 is the boss stage. Every other value is a regular
		// stage.
		if( m_iStageIndex == 0)
		{
			m_eStageKind = eStageKind.HellGate;
		}
		else if( m_iStageIndex == 16)
		{
			m_eStageKind = eStageKind.BossStage;
		}
		else
		{
			m_eStageKind = eStageKind.Stage;
		}

		// 리스폰 포지션 초기화
		for(int i=0; i<m_iRespawnPos.Length; i++)
		{
			m_iRespawnPos[i] = i;
		}
		RespawnPosShuffle();
		
		// 튜토리얼 확인
		if( saveData.tutorial == 1)
		{
			// Wave setup runs from here only when the tutorial flag equals 1.
			StartNpcSetting();
		}
	}
	
	void Update () {
		// The flag only stops these per-frame checks. Coroutines that have already started keep
		// counting their WaitForSeconds time.
		if ( GlobalData.instance.Pause )
			return;
		
		switch( m_eStageKind)
		{
		case eStageKind.HellGate:
			HellGateRespawnUpdate();
			break;
		case eStageKind.Stage:
			StageRespawnUpdate();
			break;
		case eStageKind.BossStage:
			BossStageRespawnUpdate();
			break;
		}
	}
	
	public void StartNpcSetting()
	{
		switch( m_eStageKind)
		{
		case eStageKind.HellGate:
			HellGateStartInit();
			break;
		// Finds the first row, from row 1 on, for the selected map and stage. If none matches,
		// m_iRowIndex keeps its value and StageSetting decides from there.
		case eStageKind.Stage:
			// 적 리스폰 정보 읽기
			for(int i=1; i<stageData.GetLength(); i++)
			{
				if( stageData.GetMap(i) == userData.m_iSelectMapIndex
				   && stageData.GetStage(i) == m_iStageIndex)
				{
					m_iRowIndex = i;
					break;
				}
			}
			StageSetting();
			break;
		case eStageKind.BossStage:
			// Passing -1 makes BossMonsterInst read the boss pair for the selected map from the
			// boss stage table.
			BossMonsterInst(-1);
			userData.m_iClearBonus = bossstageData.GetClearBonus(userData.m_iSelectMapIndex);
			break;
		}
	}
	
	// 보스 몬스터 리스폰
	private void BossMonsterInst(int iIndex)
	{
		// A negative iIndex means the boss UIDs come from the boss stage table. Otherwise iIndex
		// itself is the UID of a single boss.
		int[]		iNpcUID = new int[2];
		iNpcUID[0] = iIndex;
		
		if( iIndex < 0)
		{
			// 조력자 활성화
			iNpcUID[0] = bossstageData.GetBossIndex1(userData.m_iSelectMapIndex);
			iNpcUID[1] = bossstageData.GetBossIndex2(userData.m_iSelectMapIndex);
			
			// 조력자 2명 활성화
			if( iNpcUID[1] > 0)
			{
				// A second UID above zero spawns two bosses: the first on the left at spawn point
				// 0, the second on the right at point 5.
				for(int i=0; i<2; i++)
				{
					int		iRowIndex = 0;
					// Linear UID lookup from row 1. When no row matches, row 0 is used.
					for(int j=1; j<bossData.GetLength(); j++)
					{
						if( iNpcUID[i] == bossData.GetUID(j))
						{
							iRowIndex = j;
							break;
						}
					}
					
					int		iPrefabIndex = bossData.GetPrefabIndex(iRowIndex);
					GameObject		obj = Instantiate( m_objNpc[iPrefabIndex], m_objNpc[iPrefabIndex].transform.position, 
						m_objNpc[iPrefabIndex].transform.rotation) as GameObject;
					
					BossManager			script = obj.GetComponent<BossManager>();
					if( i == 0)
					{
						script.Setting(iRowIndex, eBossPos.Left);
						obj.transform.position = m_trsRespawn[0].transform.position;
					}
					else
					{
						script.Setting(iRowIndex, eBossPos.Right);
						obj.transform.position = m_trsRespawn[5].transform.position;
					}
				}
			}
			else		// 조력자 1명 활성화
			{
				// A single boss is set to the center and keeps the prefab's own position.
				int		iRowIndex = 0;
				for(int j=1; j<bossData.GetLength(); j++)
				{
					if( iNpcUID[0] == bossData.GetUID(j))
					{
						iRowIndex = j;
						break;
					}
				}
				
				int		iPrefabIndex = bossData.GetPrefabIndex(iRowIndex);
				GameObject		obj = Instantiate(m_objNpc[iPrefabIndex], m_objNpc[iPrefabIndex].transform.position, 
					m_objNpc[iPrefabIndex].transform.rotation) as GameObject;
				
				BossManager			script = obj.GetComponent<BossManager>();
				script.Setting(iRowIndex, eBossPos.Center);
			}
		}
		else
		{
			int		iRowIndex = 0;
			for(int j=1; j<bossData.GetLength(); j++)
			{
				if( iIndex == bossData.GetUID(j))
				{
					iRowIndex = j;
					break;
				}
			}
			
			int		iPrefabIndex = bossData.GetPrefabIndex(iRowIndex);
			GameObject		obj = Instantiate(m_objNpc[iPrefabIndex], m_objNpc[iPrefabIndex].transform.position, 
				m_objNpc[iPrefabIndex].transform.rotation) as GameObject;
			
			BossManager			script = obj.GetComponent<BossManager>();
			script.Setting(iRowIndex, eBossPos.Center);
		}
	}
	
	// 지옥의문
	private void HellGateStartInit()
	{
		// Resumes the table after the saved wave count, because row 0 is never a wave. For
		// example, a saved count of 4 starts at row 5.
		m_iRowIndex = userData.m_iWaveNum + 1;
		HellGateSetting();
	}
	
	// 지옥의문 다시 시작시 딜레이
	private IEnumerator HellGateStartSetting()
	{
		// Waits three seconds, then clears the spawn counter and sets up the next hell gate wave.
		yield return new WaitForSeconds(3);
		
		m_iNpcNum = 0;
		HellGateSetting();
	}
	
	// 지옥의문 클리어 이펙트
	void HellGateClearEffect()
	{
		// An ammo box drops on every wave number divisible by three, such as 3, 6 and 9.
		if( m_iHellGateWaveNum%3 == 0)
		{
			StartCoroutine( ProvisionBox());
		}
		
		// 맵 이동
		m_scriptPlayer.MapMoveStart();
		// Player and background scroll together and stop after one second.
		m_scriptBackGround.MapMoveStart();
		StartCoroutine( MapMoveStop(1f));
	}
	
	// 맵 이동 정지
	IEnumerator MapMoveStop(float fDelay)
	{
		yield return new WaitForSeconds( fDelay);
		
		// 맵 이동 멈추기
		m_scriptPlayer.MapMoveStop();
		m_scriptBackGround.MapMoveStop();
	}
	
	// 지옥의문 아이템 획득 확인 및 패널 생성
	bool ItemGiftCheck()
	{
		// Returns true only when it creates the gift panel. A zero item UID, a panel already shown
		// for this wave, or a parts inventory with no empty slot each return false.
		int		iItemUID = hellgateData.GetItem( m_iCurHellGateIndex);
		if( iItemUID == 0)
		{
			return false;
		}
		
		if( m_bPanel_ItemGift == true)
		{
			return false;
		}
		
		// 총파츠 슬롯에 빈 곳을 확인한다.
		bool	bFull = true;
		for(int i=0; i<GlobalData.instance.MaxPartsInven; i++)
		{
			if( saveData.GetGunPartsInven(0, i) == 0) // 0은 총 인덱스다. 0만 사용함
			{
				bFull = false;
				break;
			}
		}
		
		if( bFull == true)
		{
			return false;
		}
		
		// 프리팹 생성
		GameObject		obj = Instantiate( m_objPanel_ItemGift) as GameObject;
		GlobalData.instance.UIPositionSetting(obj, m_objPanel_ItemGift, GlobalData.instance.UIRoot );
		
		Panel_ItemGift		script = obj.GetComponent<Panel_ItemGift>();
		script.SetItemSetting( iItemUID);
		
		m_bPanel_ItemGift = true;
		
		return true;
	}
	
	// 지옥의문 업데이트
	void HellGateRespawnUpdate()
	{
		// 보스 리스폰 처리
		if( userData.m_iBossNum > 0)
		{
			// While a boss is alive, this mode only adds boss children and never advances the
			// wave.
			HellGateBossChildRespawn();
			return;
		}
		
		// 생성한 몬스터가 하나라도 존재한다.
		if ( m_iNpcNum > 0) {
			return;
		}
		
		// 지옥의 문 클리어 선물
		if( ItemGiftCheck() == true)
		{
			// Creating the panel uses up this frame. On the next frame the set flag makes
			// ItemGiftCheck return false, so the wave advances.
			return;
		}
		
		// HellGateSetting raises m_iWaveNum every time, so this differs once per cleared wave and
		// the clear effect plays once for it.
		if( m_iHellGateWaveNum != userData.m_iWaveNum)
		{
			m_iHellGateWaveNum = userData.m_iWaveNum;
			HellGateClearEffect();
		}
		
		// 다음 지옥문 단계
		HellGateSetting();
		
		m_bPanel_ItemGift = false;
	}
	
	void HellGateSetting()
	{
		// 지옥의 문 최대 단계가 클리어될 경우 최대단계에서 무작위로 생성한다.
		if( m_iRowIndex >= hellgateData.GetLength())
		{
			// Past the last row, m_iRowIndex stops growing and each wave uses a random row from
			// the ten below it. With 50 rows and m_iRowIndex at 50, Random.Range(40, 50) gives
			// rows 40 to 49.
			int		iMinRow = m_iRowIndex - 10;
			int		iMaxRow = m_iRowIndex - 0;
			
			int		iCurRow = Random.Range(iMinRow, iMaxRow);
			HellGateWaveSetting(iCurRow);
		}
		else
		{
			HellGateWaveSetting(m_iRowIndex);		// 지옥의 문 다음 단계 설정
			m_iRowIndex++;
		}
		
		userData.m_iWaveNum++;
	}
	
	void HellGateWaveSetting(int iIndex)
	{
		// The clear bonus below adds up across hell gate waves, whereas StageSetting overwrites
		// it.
		m_iCurHellGateIndex = iIndex;
		int		iNpcUID = 0;
		int		iNpcRandomNum = 0;
		
		// == 보너스 ==
		userData.m_iClearBonus += hellgateData.GetBouns(iIndex);
		
		// 웨이브 시간 등록
		m_fWaveDelay = hellgateData.GetWaveTime(iIndex);
		
		// 몬스터 리스폰 시간
		float		fRespawnTime = hellgateData.GetRespawnTime(iIndex);
		
		// 몬스터 숫자
		int		iNpcNum = hellgateData.GetNumber(iIndex);
		
		// 보스가 존재할 경우 보스가 OneWave라는 가정하에 하나의 보스만 소환된다.
		int		iBossNum = 0;
		bool	bBossCheck = false;
		// Columns 0 to 3 hold monster UIDs. The boss columns are counted here, and the random
		// picks below assume they come first. For UIDs {1001, 12, 15, 18}, iBossNum is 1.
		for(int i=0; i<4; i++)
		{
			iNpcUID = hellgateData.GetMonster(iIndex, i);
			if( iNpcUID >= 1000)			// 보스UID는 1000 이상이다.
			{
				iBossNum++;
				bBossCheck = true;
			}
		}
		
		//지옥의문 이펙트 생성
		gameEffect.InstUIEffect( eGameEf.DangerText, 4);
		// 보스 리스폰
		if( bBossCheck == true)
		{
			// Picks one boss from columns 0 to iBossNum-1. The boss counts as one spawn, and the
			// row's number becomes the cap for boss children.
			iNpcRandomNum = Random.Range(0, iBossNum);
			iNpcUID = hellgateData.GetMonster(iIndex, iNpcRandomNum);

			StartCoroutine(HellGateBossRespawn(iNpcUID));
			m_iNpcNum++;
			
			m_iHellGateBossChildNum = iNpcNum;
			m_fHellGateBossChildDelay = fRespawnTime;
			return;
		}
		
		// 일반 몹 리스폰
		if( iBossNum >= 4)
			iNpcNum = 0;
		// Each normal mob is drawn from the non-boss columns, iBossNum to 3.
		for(int j=0; j<iNpcNum; j++)
		{
			iNpcRandomNum = Random.Range(iBossNum, 4);
			iNpcUID = hellgateData.GetMonster( iIndex, iNpcRandomNum);
			
			NpcInst(iNpcUID, fRespawnTime);
		}
	}
	
	IEnumerator HellGateBossRespawn(int index)
	{
		yield return new WaitForSeconds(1.5f);
		
		BossMonsterInst(index);
	}
	
	// 지옥의 문 보스 출현시 보스 부하
	void HellGateBossChildRespawn()
	{
		// The boss itself is included in m_iNpcNum, so a cap of 5 allows up to four children at
		// once.
		if( m_iNpcNum >= m_iHellGateBossChildNum)
		{
			return;
		}
		
		// 보스 부하 리스폰
		m_fHellGateBossChildTime += Time.deltaTime;
		if( m_fHellGateBossChildTime >= m_fHellGateBossChildDelay)
		{
			m_fHellGateBossChildTime = 0;
			
			// One child appears every m_fHellGateBossChildDelay seconds, taken from columns 1 to 3
			// of the current row, with no extra spawn delay.
			int		iRandomNum = Random.Range(1, 4);
			int		iNpcUID = hellgateData.GetMonster(m_iCurHellGateIndex, iRandomNum);
			
			// Counted before the coroutine starts, so the cap still holds while the spawn is
			// pending.
			m_iNpcNum++;
			int		iPosIndex = iGetRespawnIndex();
			Vector3		vPos = m_trsRespawn[ iPosIndex].position;
			StartCoroutine( Respawn(0, iNpcUID, vPos));
		}
	}
	

	// 스테이지 몹 리스폰 체크
	void StageRespawnUpdate()
	{
		if ( m_iNpcNum > 0) {
			return;
		}
		
		// 다음 스테이지 로딩
		StageSetting();
	}
	
	void StageSetting()
	{
		// The game ends when the table runs out, or when the next row belongs to a later stage or
		// map.
		if( m_iRowIndex >= stageData.GetLength())
		{
			m_ResultManager.m_bGameEnd = true;
			return;
		}
		else if( stageData.GetStage(m_iRowIndex) > m_iStageIndex
		   || stageData.GetMap(m_iRowIndex) > m_iMapIndex)
		{
			m_ResultManager.m_bGameEnd = true;
			return;
		}
		
		// 스테이지  클리어 보너스 정보
		userData.m_iClearBonus = stageData.GetClearBonus(m_iRowIndex);
		
		// Schedules this row's wave, then moves on to the next row and wave number.
		StageWaveSetting(m_iRowIndex);
		
		m_iRowIndex++;
		userData.m_iWaveNum++;
	}
	
	void StageWaveSetting(int iIndex)
	{
		// 웨이브 시간 등록
		m_fWaveDelay = stageData.GetWaveTime(iIndex);
		
		// 몬스터 리스폰 시간
		float		fRespawnTime = stageData.GetRespawnTime(iIndex);

		// 몬스터 몇마리 생성할지 총 계산 량 구하기
		int		iNpcMaxNum = 0;
		// Five kind columns each give a count, and their sum sizes the spawn list. For example,
		// counts 3, 2, 0, 0, 1 give six entries.
		for(int i=0; i<5; i++)
		{
			iNpcMaxNum += stageData.GetNpcNum(iIndex, i);
		}
		
		// 리스폰할 몬스터 UID 배열 생성
		int		iNextNpcUID = 0;
		int[]	iNpcUIDArray = new int[iNpcMaxNum];
		
		// 리스폰 주기에 따라서 몬스터 숫자와 종류를에 대한 배열 생성
		for(int i=0; i<5; i++)
		{
			int		iNpcNum = stageData.GetNpcNum(iIndex, i);
			for(int j=0; j<iNpcNum; j++)
			{
				// 리스폰할 몹의 NPCIndex 등록
				iNpcUIDArray[iNextNpcUID] = stageData.GetNpcIndex(iIndex, i);
				iNextNpcUID++;
			}
		}
		
		// 생성할 npcIndex 리스폰 순서 섞는다.
		for(int i=0; i<20; i++)
		{
			// Twenty random swaps mix the order. Pairs can repeat, so the result is not an even
			// shuffle.
			int		iRandomNum1 = Random.Range(0, iNpcUIDArray.Length);
			int		iRandomNum2 = Random.Range(0, iNpcUIDArray.Length);
			
			int		iTempNum = iNpcUIDArray[iRandomNum1];
			iNpcUIDArray[iRandomNum1] = iNpcUIDArray[iRandomNum2];
			iNpcUIDArray[iRandomNum2] = iTempNum;
		}
		
		// 생성된 npc인덱스 순서로 리스폰
		for(int i=0; i<iNpcUIDArray.Length; i++)
		{
			// Each spawn uses the running wave delay. With wave time 2 and respawn time 0.5, three
			// mobs appear at 2, 2.5 and 3 seconds.
			NpcInst( iNpcUIDArray[i], fRespawnTime);
		}
		
		//stage 이펙트 생성
		gameEffect.InstUIEffect( eGameEf.DangerText, 4);
	}
	
	// 맨 마지막 보스 몹이 소환하도록하는 기능
	public void StageWaveOneKindSetting( int kind_index, int num, float delay_time)
	{
		// Starts this group 1.3 seconds out, then spaces its spawns by delay_time.
		m_fWaveDelay = 1.3f;
		for(int i=0; i<num; i++)
		{
			NpcInst( kind_index, delay_time);
		}
	}
	
	// 보스스테이지 몹 리스폰
	void BossStageRespawnUpdate()
	{
		// 보스 처치를 확인한다.
		if( userData.m_iBossNum <= 0)
		{
			return;
		}
		
		if ( m_iNpcNum > 0) {
			return;
		}
		
		// 다음 스테이지 로딩
		BossStageSetting();
	}
	
	void BossStageSetting()
	{
		// 보스스테이지에서 몹소환
		int		iMinRow = bossstageData.GetStageMin(userData.m_iSelectMapIndex);
		int		iMaxRow = bossstageData.GetStageMax(userData.m_iSelectMapIndex);
		
		// 보스 스테이지 몹 리스폰 설정
		m_iRowIndex = Random.Range(iMinRow, iMaxRow);
		// Random.Range on ints excludes iMaxRow, so rows run from iMinRow to iMaxRow-1. Row 0
		// gives no mob wave.
		if( m_iRowIndex == 0)
		{
			return;
		}
		
		StageWaveSetting( m_iRowIndex);
	}
	
	// 처음 몬스터 생성
	void NpcInst(int iNpcIndex, float fRespawnDelay)
	{
		// Counted when scheduled, so the respawn updates treat the wave as active during its
		// delay.
		m_iNpcNum++;
		int		iPosIndex = iGetRespawnIndex();
		Vector3		vPos = m_trsRespawn[iPosIndex].position;
		StartCoroutine( Respawn( m_fWaveDelay, iNpcIndex, vPos));
		
		m_fWaveDelay += fRespawnDelay;
	}
	
	IEnumerator Respawn(float fDelay, int iNpcIndex, Vector3 vPos)
	{
		yield return new WaitForSeconds(fDelay);
		
		// 보스스테에지 보스가 처치됐으면 몹을 생성하지 않는다.
		if( m_eStageKind == eStageKind.BossStage
		   && userData.m_iBossNum <= 0)
		{
			yield break;
		}
		
		int		iPrefabIndex = npcData.GetMeshIndex(iNpcIndex);

		Vector3		vRespawnPos = vPos;
		// Only x and z come from the spawn point; the height comes from the prefab.
		vRespawnPos.y = m_objNpc[iPrefabIndex].transform.position.y;
		GameObject		obj = Instantiate( m_objNpc[iPrefabIndex], vRespawnPos, 
			m_objNpc[iPrefabIndex].transform.rotation) as GameObject;
		NpcManager		script	= obj.GetComponent<NpcManager>();
		script.SetInfo( iNpcIndex);
	}

	// 리스폰 포지션 섞는다.
	void RespawnPosShuffle()
	{
		for(int i=0; i<10; i++)
		{
			int		iRandomNum1 = Random.Range ( 0, m_trsRespawn.Length);
			int		iRandomNum2 = Random.Range ( 0, m_trsRespawn.Length);
			
			int		iTemp = m_iRespawnPos[ iRandomNum1];
			m_iRespawnPos[ iRandomNum1] = m_iRespawnPos[ iRandomNum2];
			m_iRespawnPos[ iRandomNum2] = iTemp;
		}
	}
	
	int iGetRespawnIndex()
	{
		// 포지션 리스폰을 다사용했을 경우 다시 초기화한다.
		if( m_iPosIndex >= m_trsRespawn.Length)
		{
			// Once every point has been handed out, the table is reshuffled and read from the
			// start. With six points, each is used once per six spawns.
			RespawnPosShuffle();
			m_iPosIndex = 0;
		}
		int		iRespawnPos = m_iRespawnPos[m_iPosIndex];
		m_iPosIndex++;
		
		return iRespawnPos;
	}
	
	// 아이템 상자 제공
	private IEnumerator ProvisionBox()
	{
		yield return new WaitForSeconds(1.5f);

		GameObject ammobox = Instantiate(Resources.Load(DATA_AMMOBOX)) as GameObject;
		Vector3 vPos = ammobox.transform.position;
		// The box keeps the prefab's y and z, takes the x of the first point in the current
		// shuffle, and is destroyed after five seconds.
		vPos.x = m_trsRespawn[m_iRespawnPos[0]].position.x;
		ammobox.transform.position = vPos;
		Destroy(ammobox, 5);
	}
	
	public void RespawnStop()
	{
		// Slows all scaled time, so movement, timers and WaitForSeconds delays run at one fifth
		// speed.
		Time.timeScale = 0.2f;
	}
	
	public void RespawnContinue()
	{
		Time.timeScale = 1f;
	}
}
