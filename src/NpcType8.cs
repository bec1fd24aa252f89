using UnityEngine;

public class NpcType8 : MonoBehaviour , NpcState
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
	/// 달리기 속도 
	/// </summary>
	private float m_fRunSpeed;

	/// <summary>
	/// 달리기 상태 체크 
	/// </summary>
	private bool  m_bRun;

	/// <summary>
	/// 공격 딜레이 
	/// </summary>
	private float m_fAttackDelay;

	/// <summary>
	/// 데스 상태체크 
	/// </summary>
	private bool  m_bDeath;

	/// <summary>
	/// 공격 시간 체크 
	/// </summary>
	private float m_fAttackTime;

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
		angle.x = 0f;
		angle.z = 0f;
		transform.eulerAngles = angle;
	}

	/// <summary>
	/// 정보 셋팅 
	/// </summary>
	/// <param name="fAttackDelay"></param>
	public void SetInfo(float fAttackDelay)
	{
		m_fRunSpeed   = npcGData.m_fSpeed * 2f;
		m_fAttackDelay = fAttackDelay;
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
	/// </summary>
	public void Walk()
	{
		if (m_bRun)
		{
			m_Ani.Run();
		}
		else
		{
			m_Ani.Walk();
		}

		float speed = npcGData.m_fSpeed;

		if (userData.m_eESPMode == eEspMode.NpcSlow)
		{
			speed = npcGData.m_fSpeed * 0.333f;
		}

		Vector3 v3Position = transform.position;
		float z = v3Position.z - (speed * Time.deltaTime);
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
			AttackDamage();
		}
		else
		{
			m_Ani.Attack();
		}
	}

	/// <summary>
	/// 공격 처리 
	/// </summary>
	void AttackDamage()
	{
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

		m_NpcManager.NpcBomb();
	}
	
	/// <summary>
	/// 데미지 처리 
	/// </summary>
	public void Damage()
	{
		npcGData.m_fSpeed = m_fRunSpeed;
		
		m_bRun = true;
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
}
