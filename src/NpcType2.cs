/*
 * Runs one melee enemy that switches to running once hit. Walk moves it toward negative z. Attack
 * waits, animates and deals one hit per cycle. Death plays the death animation. SetInfo has to run
 * after Awake and before Damage, because it stores the run speed as twice the speed at that
 * moment. Each unpaused frame runs the state set through SetState and turns the model toward the
 * camera around the vertical axis.
 */
using UnityEngine;

public class NpcType2 : MonoBehaviour, NpcState {
	UserSaveData	userData; // 변하지 않는 정보가 아니므로 참조로
	SoundManager	soundManager;

	private NpcManager		m_NpcManager;
	private NpcAni			m_Ani;
	private NpcGData		npcGData;
	private eNpcState		m_eState;
	private float			m_fRunSpeed;
	private bool			m_bRun = false;
	
	private float			m_fAttackDelay;
	private float			m_fAttackTime;
	
	private float			m_fAttackAniDelay;
	private float			m_fAttackAniTime;
	private float			m_fAttackDamageFrame;
	private bool			m_bAttackDamage;

	void Awake()
	{
		// 데이터
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
		
		// 클래스
		m_NpcManager = GetComponent<NpcManager>();
		npcGData = GetComponent<NpcGData>();
	}
	
	void Start()
	{
		m_Ani = GetComponent<NpcAni>();
		m_eState = eNpcState.Walk;
	}

	void Update () {
		if ( GlobalData.instance.Pause )
			return;
		
		StateUpdate();
		RotationUpdate();
	}
	
	public void StateUpdate()
	{
		switch(m_eState)
		{
		case eNpcState.Walk:		Walk();			break;
		case eNpcState.Attack:		Attack();		break;
		case eNpcState.Death:	 	Death();		break;
		}

	}
	
	private void RotationUpdate()
	{
		transform.LookAt(Camera.main.transform.position);
		Vector3		v3Rotation = transform.eulerAngles;
		v3Rotation.x = 0;
		v3Rotation.z = 0;
		transform.eulerAngles = v3Rotation;
	}

	// 초기 정보 설정
	public void SetInfo(float fAttackDelay)
	{
		// Run갈때 적용될 속도값을 이때 실행해서 등록한다.
		m_fRunSpeed = npcGData.m_fSpeed * 2;
		m_fAttackDelay = fAttackDelay;
		m_fAttackAniDelay = m_NpcManager.m_fAttackFrame;
		m_fAttackDamageFrame = m_NpcManager.m_fAttackDamageFrame;
	}
	
	// 어택 상태 설정
	public void SetState( eNpcState eState)
	{
		m_eState = eState;
	}
	
	// Walk 상태
	public void Walk()
	{
		// m_bRun only swaps the animation; the faster speed itself lives in npcGData.
		if ( m_bRun) {
			m_Ani.Run();
		}else {
			m_Ani.Walk();
		}
		
		float	fSpeed = npcGData.m_fSpeed;
		if ( userData.m_eESPMode == eEspMode.NpcSlow)	// ESP 적인 슬로우 모드이다.
		{
			fSpeed = npcGData.m_fSpeed * 0.333f;
		}

		Vector3		vPos = transform.position;
		float	fAddZPos = fSpeed * Time.deltaTime;
		transform.position = new Vector3( vPos.x, vPos.y, vPos.z - fAddZPos);
	}
	
	// Attack 상태
	public void Attack()
	{
		float		fAttackDelay = m_fAttackDelay;
		if ( userData.m_eESPMode == eEspMode.NpcSlow)	// ESP 적인 슬로우 모드이다.
		{
			fAttackDelay = m_fAttackDelay * 3;
		}
		
		// 공격
		m_fAttackTime += Time.deltaTime;
		// Example with delay 2, animation length 1 and damage frame 0.4: the enemy idles for 2
		// seconds, hits at about 2.4, and resets at about 3.
		if ( m_fAttackTime >= fAttackDelay) {
			m_Ani.Attack();
			
			m_fAttackAniTime += Time.deltaTime;
			AttackDamage();
			
			if ( m_fAttackAniTime >= m_fAttackAniDelay) {
				m_fAttackTime = 0.0f;
				m_fAttackAniTime = 0.0f;
				
				m_bAttackDamage = false;
			}
		} else {
			m_Ani.Idle();
		}
	}

	private void AttackDamage()
	{
		if ( m_bAttackDamage){
			return;
		}

		// Damage lands once per cycle, on the first frame the animation time reaches the damage
		// frame.
		if ( m_fAttackAniTime >= m_fAttackDamageFrame)
		{
			m_bAttackDamage = true;
			
			switch(m_NpcManager.m_eAttackType)
			{
			case eAttackType.Punch:
				userData.CharacterDamage(npcGData.m_iPower, eGameEf.UserDamagePunch);
				if ( Random.value < 0.5f){
					soundManager.PlayOneShot( eSound.PunchDamage1);
				}else{
					soundManager.PlayOneShot( eSound.PunchDamage2);
				}
				break;
			case eAttackType.Sword:
				userData.CharacterDamage(npcGData.m_iPower, eGameEf.UserDamageSword);
				soundManager.PlayOneShot( eSound.SwordDamage);
				break;
			}
			
			ReflectDmgCheck();
		}
	}

	// 피격 시 달리기 상태로 전환
	public void Damage()
	{
		// Writes the stored run speed into NpcGData, which Walk reads every frame. Repeated hits
		// keep the same doubled value rather than doubling again. Before SetInfo runs, the stored
		// value is 0.
		npcGData.m_fSpeed = m_fRunSpeed;
		m_bRun = true;
	}
	
	// Death 상태
	public void Death()
	{
		m_Ani.Death();
	}
	
	// 반사 데미지 체크
	private void ReflectDmgCheck()
	{
		// m_fReflectDmgPer is a chance compared against Random.value, so 0.2 reflects on about one
		// hit in five, dealing three times the gun damage to this enemy.
		if ( npcGData.m_fReflectDmgPer <= 0)
			return;
		
		// 발동하지 않는다.
		if ( Random.value >= npcGData.m_fReflectDmgPer)
			return;
		
		// 몹 데미지 적용
		int		iDamage = userData.m_iGunDamage * 3;
		npcGData.m_iHealth -= iDamage;
		
		if ( m_NpcManager.m_objHeadTarget == null)
			return;
		
		// Npc 반사 이펙트 생성
		Vector3		vEffPos = m_NpcManager.m_objHeadTarget.transform.position;
		// Places the effect 1.5 units toward negative z from the head target.
		vEffPos.z -= 1.5f;
		GlobalData.instance.gameEffect.InstEffect( eGameEf.ElectricityBall, vEffPos, m_NpcManager.m_objHeadTarget, 1);
	}
}
