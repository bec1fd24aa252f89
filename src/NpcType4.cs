using UnityEngine;
using System.Collections;

public class NpcType4 : MonoBehaviour, NpcState
{
	/// <summary>
	/// 돌던지기 전 Idle 대기 시간 
	/// </summary>
	private float m_fAttackAniDelay = 1.9f;

	/// <summary>
	/// 돌 생성 시간 
	/// </summary>
	private float m_fRockInstTime   = 0.5f;

	/// <summary>
	/// 돌 던지는 시간 
	/// </summary>
	private float m_fRockThrowTime  = 0.533f;

	/// <summary>
	/// 유저 데이터 
	/// </summary>
	private UserSaveData userData;

	/// <summary>
	/// NPC 매니저 
	/// </summary>
	private NpcManager m_NpcManager;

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
	/// 공격 에니메이션 시간 체크 
	/// </summary>
	private float m_fAttackAniTime;

	/// <summary>
	/// 돌 인스턴스 체크 
	/// </summary>
	private bool  m_bRockInst;

	void Awake()
	{
		userData = GlobalData.instance.userData;
		m_NpcManager = gameObject.GetComponent<NpcManager>();
		npcGData = gameObject.GetComponent<NpcGData>();
	}
	
	// Use this for initialization
	void Start ()
	{
		m_Ani = gameObject.GetComponent<NpcAni>();
		m_eState = eNpcState.Attack;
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
			m_Ani.Throw();
			m_fAttackAniTime += Time.deltaTime;

			RockInst();

			if (m_fAttackAniTime >= m_fAttackAniDelay)
			{
				m_fAttackTime       = 0f;
				m_fAttackAniTime    = 0f;
			}
		}
		else
		{
			m_Ani.Idle();
			m_bRockInst = false;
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
		m_Ani.Death();
	}	

	/// <summary>
	/// 돌 인스턴스 
	/// </summary>
	void RockInst()
	{		
		if (m_bRockInst)
			return;

		if (m_fAttackAniTime >= m_fRockInstTime)
		{
			m_bRockInst = true;

			GameObject objRock = Instantiate(m_NpcManager.m_objRockPrefab) as GameObject;
			objRock.transform.parent = m_NpcManager.m_objHand.transform;

			Vector3 v3Position = Vector3.zero;
			v3Position.y += 1.8f;
			objRock.transform.localPosition  = v3Position;

			StartCoroutine(RockThrow(objRock));
		}
	}

	/// <summary>
	/// 돌 던지기 
	/// </summary>
	IEnumerator RockThrow(GameObject objRock)
	{
		yield return new WaitForSeconds(m_fRockThrowTime);
		objRock.transform.parent = null;

		Rock rock = objRock.GetComponent<Rock>();
		rock.Setting(true, npcGData.m_iPower, npcGData.m_fSpeed , 4.5f, 0f);
	}
}
