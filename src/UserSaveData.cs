using UnityEngine;
using System;

public class UserSaveData : MonoBehaviour 
{
	private const string m_strSaveDataKey = "gfgsystemdata";
	

	private const string m_strClientVersion = "1.02";
	private const float m_fAndroidVersion = 1.02f;
    private const float m_fiOSVersion = 1.02f;
	[HideInInspector] public string m_strServerVersion;
	[HideInInspector] public string m_strStoreUrl;
    
	public GameObject m_objOneBtnMsgBox;
    
    public string client_version { get { return m_strClientVersion; } }
	//---------------------------------------------------------------------------------------------
	// 장착예약 파츠

	public ePartsRandom m_ePartsRandom = ePartsRandom.Low;


	// 게임진행 데이터
	public eGameMode m_eGameMode;
	public DateTime m_GameStartTime;

	public int m_iStageIndex;
	public int m_iKillNum;			// 킬수
	public int m_iHeadShootNum;		// 헤드샷
	public int m_iScore;			// 획득점수
	public int m_iTScore;			// 총획득점수

	public int m_iGunDamage;		// 게임진행중 총의 데미지 각종능력조정
	public int m_iHP;				// 게임진행중 캐릭터체력
	public int m_iArmor;			// 게임진행중 방패
	public int m_iBaseHP;			// 초기체력 캐릭터별 틀림 그라데이션 조정용
	public int m_iGunBaseDamage;	// 총에 설정되어지기전 데미지  최대공격력에 사용
	public int m_iBaseMagazineAll;	// 초기 무기의 탄약의 양

	public eEspMode m_eESPMode;
	public float m_fESPGage;		// ESP 모드 사용량
	public int m_iRankTotalScore;	// 현재 사용되어지진않음 본체
	public int m_iWaveNum;			// 현재무기 필드에잡은 topdown카메라에서 사용함
	public int m_iBossNum;			// 보스 잡은수

	public int m_iSynthesisPartsItemIndex;	// 조합한 파츠의 파츠 인덱스
	public int m_iSynthesisPartsInvenIndex;	// 조합한 파츠의 인벤 인덱스
	public int m_iSynthesisCost;			// 조합비용
	public int m_iSynthesisAddExp;			// 조합 증가 경험치
	public bool m_bMonsterAttDown;			// 몬스터 공격력 다운 파츠

	public float m_fUserUnbeatableTime = -1.0f;	// 보호막 파츠능력
	public byte m_bytutorialstep;		// tutorial 진행단계
    public bool m_bDayGiftCheck;

    ///////////////////////////////////////////////////////////////////////////////
    // 미션퀘스트 사용용도
	public int m_iCharacterAbility_Grenade;	// 수류탄 능력사용
	public bool m_bRelodNoTime;			// 장전
	public float m_fCriticalEfTime = -1.0f;		// 크리티컬 이펙트 시간
	public int m_iPlayNum;			// 게임실행수
	public int m_iSelectStage;		// 선택된 스테이지
	public int m_iRValue;			// 기본점수+랜덤값 (점수용)
	public int m_iClearBonus;		// 랭크포인트 계산용
	public int m_iCriticalPer;		// 크리티컬 확율
	public float m_fAddCriticalDmg;		// 크리티컬 추가 데미지
    public float m_fAddHeadShootDmg;		// 헤드샷



	// Option 정보
	public int m_iBGM;
	public int m_iSound;
	public int m_iVibrate;
	public int m_iMotionReload;
	public int m_iOneHandPlay;
	public int m_iSensor;


	// 일반정보
	public int m_iSelectMapIndex = 1;	//실사용안함
	
	public int m_iCharacterIndex; // 캐릭터 선택 0,1,2,3
    public int[] m_iGunAbilityLock = new int[4];    // 캐릭터 선택시 능력의 잠금설정이 틀림

    public int m_iMainQuestNewMark;
    public int m_iSubQuestNewMark;

	// 일일보상
    public int m_iTicketGiftTime;


    public stPartsMountAbility[] m_stPartsMountAbility = new stPartsMountAbility[5];    

    void Start()
    {        
        LoadData();
    }

    void Update()
    {
        if (m_fUserUnbeatableTime > 0)
        {
            m_fUserUnbeatableTime -= Time.deltaTime;
        }
    }


	void ClearSaveData ()
	{
		string strValue = string.Empty;
		PlayerPrefs.SetString(m_strSaveDataKey, strValue);
	}


	void FirstGame()
	{
		m_iBGM = 1;
		m_iSound = 1;
		m_iVibrate = 1;
		m_iMotionReload = 0;
		m_iOneHandPlay = 0;
		m_iSensor = 50;
		m_iSelectMapIndex = 1;
		m_iCharacterIndex = 0;
        m_iMainQuestNewMark = 0;
        m_iSubQuestNewMark = 0;

        DateTime dateTime = System.DateTime.Now;
        m_iTicketGiftTime = GlobalData.instance.userData.UnixTimeStampFromDateTime(dateTime);


    }

	void LoadData()
	{
		
        string strSettingData = PlayerPrefs.GetString(m_strSaveDataKey);

        //세이브 데이터가 없으면 처음 시작하는것이다
        if(strSettingData.Length == 0)
        {
            FirstGame();
            return;
        }


		string[] strFileDataList;			
		strFileDataList = strSettingData.Split(',');

		int iNum = 0;
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iBGM);
			iNum++;
		}
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iSound);
			iNum++;
		}
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iVibrate);
			iNum++;
		}
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iMotionReload);
			iNum++;
		}
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iOneHandPlay);
			iNum++;
		}
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iSensor);
			iNum++;
		}

		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iSelectMapIndex);
			iNum++;
		}
		if(strFileDataList.Length > iNum) {
			int.TryParse(strFileDataList[iNum], out m_iCharacterIndex);
			iNum++;
		}

        if(strFileDataList.Length > iNum) {
            int.TryParse(strFileDataList[iNum], out m_iMainQuestNewMark);
            iNum++;
        }
        if(strFileDataList.Length > iNum) {
            int.TryParse(strFileDataList[iNum], out m_iSubQuestNewMark);
            iNum++;
        }

        if(strFileDataList.Length > iNum) {
            int.TryParse(strFileDataList[iNum], out m_iTicketGiftTime);
            iNum++;
        }




    }



	/// <summary>
	/// Save data.
	/// 기본정보를 저장합니다
	/// </summary>
	public void SaveData()
	{
		string strValue = string.Empty;
		strValue += m_iBGM.ToString() + ',';
		strValue += m_iSound.ToString() + ',';
		strValue += m_iVibrate.ToString() + ',';
		strValue += m_iMotionReload.ToString() + ',';
		strValue += m_iOneHandPlay.ToString() + ',';
		strValue += m_iSensor.ToString() + ',';

		strValue += m_iSelectMapIndex.ToString() + ',';
		strValue += m_iCharacterIndex.ToString() + ',';
        strValue += m_iMainQuestNewMark.ToString() + ',';
        strValue += m_iSubQuestNewMark.ToString() + ',';
        strValue += m_iTicketGiftTime.ToString() + ',';       

        PlayerPrefs.SetString( m_strSaveDataKey, strValue );
	}

	public void VersionCheck()
	{
		float fServerVer = 0;
		float fClientver = 0;

		float.TryParse(m_strServerVersion, out fServerVer);
		
		fClientver = m_fAndroidVersion;

		if( fClientver >=  fServerVer)
		{			
            

            GlobalData.instance.purchaseManager.QueryInventory();
			
		}
		else
		{
			string message = GlobalData.instance.stringData.GetNewVersion();
            this.MsgBoxOneBtn(eOneBtnMsgBox.ClientUpgrade, message, string.Empty, 0, 0);
		}
	}

	/// <summary>
	/// Characters the damage.
	/// 캐릭터가 공격당한경우
	/// </summary>
	/// <param name="iPower">Power.</param>
	public void CharacterDamage(int iPower, eGameEf eKind)
	{
		if (m_fUserUnbeatableTime > 0)
		{
			return;
		}
		 
		if (m_iArmor > 0)
		{
			m_iArmor -= iPower;
			if (m_iArmor < 0)
			{
				m_iHP += m_iArmor;
				m_iArmor = 0;
			}
		}
		else
		{
			m_iHP -= iPower;
		}

        CharacterSound();

		if (m_iVibrate == 1)
		{
			Handheld.Vibrate();
		}		
		iTween.ShakePosition(Camera.main.gameObject, new Vector3(0,1,0), 0.2f);
		GlobalData.instance.gameEffect.InstUIEffect(eKind);
	}

    void CharacterSound()
    {
        if (m_iHP > 0)
        {
            switch (m_iCharacterIndex)
            {
                case 0: GlobalData.instance.soundManager.PlayOneSound(eSound.Char1Damage);
                    break;
                case 1: GlobalData.instance.soundManager.PlayOneSound(eSound.Char2Damage);
                    break;
                case 2: GlobalData.instance.soundManager.PlayOneSound(eSound.Char3Damage);
                    break;
                case 3: GlobalData.instance.soundManager.PlayOneSound(eSound.Char4Damage);
                    break;
            }
        }
        else
        {
            switch (m_iCharacterIndex)
            {
                case 0: GlobalData.instance.soundManager.PlayOneShot(eSound.Char1Dead);
                    break;
                case 1: GlobalData.instance.soundManager.PlayOneShot(eSound.Char2Dead);
                    break;
                case 2: GlobalData.instance.soundManager.PlayOneShot(eSound.Char3Dead);
                    break;
                case 3: GlobalData.instance.soundManager.PlayOneShot(eSound.Char4Dead);
                    break;
            }
        }
     
    }

	/// <summary>
	/// Gets the char image.
	/// 캐릭터 그라데이션 이미지 가져오기
	/// </summary>
	/// <returns>The char image.</returns>
	/// <param name="iLevel">I level.</param>
	public int GetCharImgIndex(int iLevel)
	{
		int iImgIndex = 0;
		if( iLevel < 7 )	{ iImgIndex = 0; }
		else if( iLevel < 15 )	{ iImgIndex = 1; }
		else if( iLevel < 30 )	{ iImgIndex = 2; }
		else if( iLevel < 50 )	{ iImgIndex = 3; }
		else					{ iImgIndex = 4; }
		return iImgIndex;
	}

	/// <summary>
	/// Guns the parts ability setting.
	/// 파츠가 사용하고있는 능력
	/// </summary>
	void GunPartsAbilitySetting()
	{
		m_bMonsterAttDown = false;
        for (int iSlot = 0; iSlot < m_stPartsMountAbility.Length; iSlot++)
        {
            m_stPartsMountAbility[iSlot].iType = 0;					// 파츠타입 0:없음
            m_stPartsMountAbility[iSlot].bOccurrence = false;		// 발생했는지 여부
            m_stPartsMountAbility[iSlot].fChance = 0.0f;			// 확율
            m_stPartsMountAbility[iSlot].fTime = 0.0f;				// 파츠가 가지고있는 지속시간
            m_stPartsMountAbility[iSlot].iPower = 0;				// 파츠력
            m_stPartsMountAbility[iSlot].fTemp = 0.0f;				// 임의의 계산용
            m_stPartsMountAbility[iSlot].fChancePer = 0.0f;			// 확율에 0.01f하여 계산용
            m_stPartsMountAbility[iSlot].iAddPower = 0;				// 파츠력 즉 추가데미지
        }

		for(int iSlot = 0; iSlot < GlobalData.instance.MaxPartsMount; iSlot++)
		{
            int iPartsChar = GlobalData.instance.saveData.GetGunPartsChar(m_iCharacterIndex, iSlot);		// 무기에 장착된 파츠찾기
            if (iPartsChar >= 0)
            {
                int iPartsInven = GlobalData.instance.saveData.GetGunPartsInven(0, iPartsChar);		// 인벤안에있는 파츠값 찾기
                if (iPartsInven > 0)
                {
                    m_stPartsMountAbility[iSlot].iType = GlobalData.instance.partsData.GetSkillType(iPartsInven);			// 파츠의 능력
                    m_stPartsMountAbility[iSlot].fChance = GlobalData.instance.partsData.GetChance(iPartsInven);			// 파츠의 확율
                    m_stPartsMountAbility[iSlot].fTime = GlobalData.instance.partsData.GetTime(iPartsInven);			// 파츠가 가지고있는 지속시간
                    m_stPartsMountAbility[iSlot].iPower = GlobalData.instance.partsData.GetPower(iPartsInven);			// 파츠력 즉 추가데미지						
                    m_stPartsMountAbility[iSlot].fChancePer = (GlobalData.instance.partsData.GetChance(iPartsInven)) * 0.01f;			// 확율에 0.01f 곱한값
                }
            }
		}
	}

    /// <summary>
    /// Game the start.
    /// 실제 게임실행시 데이터 초기화 하기
    /// 메인UI는 그대로 사용하고
    /// 결과값은 저장하기에 게임데이터만 새로 갱신하여 맞춘다
    /// </summary>
	public void GameStart()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();

        m_iRValue = UnityEngine.Random.Range(22, 128);

		m_iPlayNum ++;		// 게임 플레이수 1증가
		m_iKillNum = 0;		// 킬수
		m_iHeadShootNum = 0;// 헤드샷수 초기화
		m_iScore = 0;		// 획득점수
		m_iTScore = m_iRValue;		// 총획득합계점수

		m_iGunDamage = 0;	// 총의 데미지 
		m_iHP = 0;			// 캐릭터체력
		m_iArmor = 0;		// 방패
		m_iBaseHP = 0;		// 초기체력 캐릭터별 회색화조정값
		m_iGunBaseDamage = 0;	// 무기의 기본 데미지
		m_iBaseMagazineAll = 0;	// 무기의 기총탄환수

		m_eESPMode = eEspMode.None;	// ESP상태 처음에는 None
		m_fESPGage = 0;				// ESP 모드 사용량
		m_iRankTotalScore = 0;			// 본체 현재 사용되어지진않고있다
		m_iBossNum = 0;					// 보스 잡은 수

        m_fUserUnbeatableTime = -1.0f;	// 최초값 -1값을 부여하는것으로 보호막을 없애버린다 0일경우 보호막이 생성된다

        m_bRelodNoTime = false;			// 장전시간 파츠와 미션에서 같이 사용함 (무한사용)
		m_iClearBonus = 0;				// 결과출력시 결과계산용으로 사용
		m_fCriticalEfTime = -1.0f;		// 크리티컬 파츠이펙트 사용 시간값        
        m_iCriticalPer = ((int)(0.1f * GlobalData.instance.saveData.GetGunAbility(
                            m_iCharacterIndex).iCritical));		// 크리티컬 확율 계산식 기본무기에서 가져온다
        m_fAddCriticalDmg = 0;			// 특정캐릭터 크리티컬 데미지부여량
        m_fAddHeadShootDmg = 0;			// 특정캐릭터 헤드샷 데미지부여량


        m_iWaveNum = 0;					// 필드잡은수 카메라에서 쓰이고있다

        GunPartsAbilitySetting();		// 장착된 파츠데이터 가져오기

        // 캐릭터스킬 초기값 설정
		m_iCharacterAbility_Grenade = 0;
        switch (m_iCharacterIndex)
        {
            case 1: m_iCharacterAbility_Grenade = 1;
                break;
            case 3: m_fAddCriticalDmg = 0.2f;
                break;
        }
		GlobalData.instance.Pause = false;	// 초기에는 정지상태가 아니어야 된다

		Application.LoadLevel("InGame");
	}

	public void MsgBoxOneBtn(eOneBtnMsgBox kind, string message, string uid = "", int cost = 0, int num = 0)
	{
		GameObject clone;		

		clone = Instantiate(m_objOneBtnMsgBox) as GameObject;
        MsgBoxOneBtn msgBox = clone.GetComponent<MsgBoxOneBtn>();
        msgBox.SetInfo(kind, message, uid, cost, num);

		GameObject parent = GameObject.Find("UI Root");

		clone.transform.parent = parent.transform;
		clone.transform.localScale = Vector3.one;
	}
	
	public void MsgBoxNoBtn(eOneBtnMsgBox kind, string message, string uid = "", int cost = 0, int num = 0)
	{
		GameObject clone;		
		
		clone = Instantiate(m_objOneBtnMsgBox) as GameObject;
        MsgBoxOneBtn msgBox = clone.GetComponent<MsgBoxOneBtn>();
		msgBox.SetInfo(kind, message, uid, cost, num);
		msgBox.SetNoBtn();
		
		GameObject parent = GameObject.Find("UI Root");
		
		clone.transform.parent = parent.transform;
		clone.transform.localScale = Vector3.one;
	}

	public void MsgBoxExitNoBtn(eOneBtnMsgBox kind, string message, string uid = "", int cost = 0, int num = 0)
	{
		GameObject clone;		
		
		clone = Instantiate(m_objOneBtnMsgBox) as GameObject;
        MsgBoxOneBtn msgBox = clone.GetComponent<MsgBoxOneBtn>();
		msgBox.SetInfo(kind, message, uid, cost, num);
		msgBox.SetExitNoBtn();
		
		GameObject parent = GameObject.Find("UI Root");
		
		clone.transform.parent = parent.transform;
		clone.transform.localScale = Vector3.one;
	}

    public DateTime DateTimeFromUnixTimeStamp(int unixTimeStamp)
    {
        return new DateTime(1970, 1, 1, 9, 0, 0, 0).AddSeconds(unixTimeStamp);
    }


    public int UnixTimeStampFromDateTime(DateTime dateTime)
    {
        return (int)(dateTime - new DateTime(1970, 1, 1, 9, 0, 0, 0)).TotalSeconds;
    }



}
