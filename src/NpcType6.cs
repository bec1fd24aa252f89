using UnityEngine;

public class NpcType6 : MonoBehaviour , NpcState
{
	/// <summary>
	/// 유저 데이터 
	/// </summary>
	private UserSaveData userData;

	/// <summary>
	/// 사운드 매니져 
	/// </summary>
	private SoundManager soundManager;

	/// <summary>
	/// NPC 매니저 
	/// </summary>
	private NpcManager m_NpcManager;

	/// <summary>
	/// 게임 Effect 
	/// </summary>
	private GameEffect gameEffect;

	/// <summary>
	/// NPC Ani 
	/// </summary>
	private NpcAni m_Ani;

	/// <summary>
	/// NPC 데이터  
	/// </summary>
	private NpcGData npcGData;

	/// <summary>
	/// NPC 상태 
	/// </summary>
	private eNpcState m_eState;

	/// <summary>
	/// 공격 딜레이 
	/// </summary>
	private float m_fAttackDelay;

	/// <summary>
	/// 공격 시간 체크 
	/// </summary>
	private float m_fAttackTime;

	/// <summary>
	/// 공격 에니메이션 딜레이 
	/// </summary>
	private float m_fAttackAniDelay;

	/// <summary>
	/// 공격 에니메이션 시간 체크 
	/// </summary>
	private float m_fAttackAniTime;

	/// <summary>
	/// 공격 데미지 발생 프레임 
	/// </summary>
	private float m_fAttackDamageFrame;

	/// <summary>
	/// 공격 데미지 발생여부 
	/// </summary>
	private bool  m_bAttackDamage;

	/// <summary>
	/// 데스 상태체크 
	/// </summary>
	private bool  m_bDeath;

	/// <summary>
	/// 거리계산 측정 
	/// </summary>
	private float m_fDist;

	void Awake()
	{
		userData     = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
		gameEffect   = GlobalData.instance.gameEffect;
		m_NpcManager = gameObject.GetComponent<NpcManager>();
		npcGData     = gameObject.GetComponent<NpcGData>();
	}
	
	// Use this for initialization
	void Start ()
	{
		m_Ani          = gameObject.GetComponent<NpcAni>();
		m_eState       = eNpcState.Walk;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GlobalData.instance.Pause)
			return;

		StateUpdate();
		RotationUpdate();
	}

	/// <summary>
	/// 상태별 업데이트 
	/// </summary>
	public void StateUpdate()
	{
		switch (m_eState)
		{
			case eNpcState.Walk:   Walk();   break;
			case eNpcState.Attack: Attack(); break;
			case eNpcState.Death:  Death();  break;
		}
	}

	/// <summary>
	/// 회전 체크 
	/// </summary>
	void RotationUpdate()
	{
		// 카메라를 바라본다 
		transform.LookAt(Camera.main.transform.position);
		
		// 회전을 초기화 한다 
		Vector3 angle = transform.eulerAngles;
		angle.z = 0f;
		transform.eulerAngles = angle;
	}
	
	/// <summary>
	/// 정보 셋팅 
	/// </summary>
	/// <param name="fAttackDelay"></param>
	public void SetInfo(float fAttackDelay)
	{
		m_fAttackDelay       = fAttackDelay;
		m_fAttackAniDelay    = m_NpcManager.m_fAttackFrame;
		m_fAttackDamageFrame = m_NpcManager.m_fAttackDamageFrame;
	}
	
	/// <summary>
	/// NPC 상태 셋팅 
	/// </summary>
	/// <param name="eState"></param>
	public void SetState(eNpcState eState)
	{
		m_eState = eState;
	}

	/// <summary>
	/// 이동 처리
	/// 거리에 비례해서 이동 
	/// </summary>
	public void Walk()
	{
		m_Ani.Idle();

		float speed = npcGData.m_fSpeed;

		if (userData.m_eESPMode == eEspMode.NpcSlow)
		{
			speed = npcGData.m_fSpeed * 0.333f;
		}

		Vector3 v3Position = transform.position;
		float z    = v3Position.z - (speed * Time.deltaTime);


		m_fDist    = 11f + z;

		v3Position.y = ((2.3f * m_fDist) * 0.0357f) - 0.5f;

		transform.position = new Vector3(v3Position.x, v3Position.y, z);
	}
	
	/// <summary>
	/// 공격 처리 
	/// </summary>
	public void Attack()
	{
		float fAttackDelay = m_fAttackDelay;
		
		if (userData.m_eESPMode == eEspMode.NpcSlow)
		{
			fAttackDelay = m_fAttackDelay * 3f;
		}
		
		m_fAttackTime += Time.deltaTime;
		
		if (m_fAttackTime >= fAttackDelay)
		{
			m_Ani.Attack();
			m_fAttackAniTime += Time.deltaTime;
			
			AttackDamage();
			
			if (m_fAttackAniTime >= m_fAttackAniDelay)
			{
				m_fAttackTime    = 0f;
				m_fAttackAniTime = 0f;
				m_bAttackDamage  = false;
			}
		}
		else
		{
			m_Ani.Idle();
		}
	}
	
	/// <summary>
	/// 공격 처리 
	/// </summary>
	void AttackDamage()
	{
		if (m_bAttackDamage)
			return;
		
		if (m_fAttackAniTime >= m_fAttackDamageFrame)
		{
			m_bAttackDamage = true;
			
			switch(m_NpcManager.m_eAttackType)
			{
				case eAttackType.Punch:
				{
					userData.CharacterDamage(npcGData.m_iPower, eGameEf.UserDamagePunch);
					
					// 사운드 
					if (Random.value < 0.5f)
					{
						soundManager.PlayOneShot(eSound.PunchDamage1);
					}
					else
					{
						soundManager.PlayOneShot(eSound.PunchDamage2);
					}
					
					break;
				}
				case eAttackType.Sword:
				{
					userData.CharacterDamage(npcGData.m_iPower, eGameEf.UserDamageSword);

					// 사운드 
					soundManager.PlayOneShot(eSound.SwordDamage);

					break;
				}
			}

			ReflectDmgCheck();
		}
	}
	
	/// <summary>
	/// 데미지 처리 
	/// </summary>
	public void Damage()
	{
	}
	
	/// <summary>
	/// 죽었을 때 처리 
	/// </summary>
	public void Death()
	{
		if (m_bDeath)
			return;

		m_bDeath = true;

		gameEffect.InstEffect(eGameEf.MonsterExplosion, m_NpcManager.m_objMesh.transform.position);
		m_NpcManager.m_objMesh.SetActive(false);
		m_NpcManager.m_objBodyTarget.SetActive(false);
	}

	/// <summary>
	/// 반사 되돌리기 
	/// </summary>
	void ReflectDmgCheck()
	{
		if (npcGData.m_fReflectDmgPer <= 0f)
			return;

		if (Random.value >= npcGData.m_fReflectDmgPer)
			return;

		// 반사당하는 데미지 
		int reflectDamage = userData.m_iGunDamage * 3;
		npcGData.m_iHealth -= reflectDamage;

		if (m_NpcManager.m_objHeadTarget == null)
			return;

		Vector3 v3Position = m_NpcManager.m_objHeadTarget.transform.position;
		v3Position.z = v3Position.z - 1.5f;
		GlobalData.instance.gameEffect.InstEffect(eGameEf.ElectricityBall, v3Position, m_NpcManager.m_objHeadTarget, 1f);
	}
}
