using UnityEngine;

// 몬스터 관리: npcdata 로 능력치를 채우고, 같은 오브젝트의 NpcState(NpcType1~8)를 움직이고,
// 데미지, 킬 점수, ESP 게이지, 제거를 처리한다
public class NpcManager : MonoBehaviour
{
	private const float ATTACK_LINE = -11f;		// 이 z 까지 오면 공격
	private const float DEATH_TIME = 1.5f;		// 죽은 뒤 제거까지
	private static readonly Color ICE_COLOR = new Color(0.5f, 0.8f, 1f, 1f);

	public float		m_fAttackFrame;			// 공격 애니 길이
	public float		m_fAttackDamageFrame;	// 공격 애니 중 데미지 시점
	public eAttackType	m_eAttackType;
	public GameObject	m_objHeadTarget;		// 머리 콜라이더 (헤드샷)
	public GameObject	m_objBodyTarget;
	public GameObject	m_objMesh;
	public GameObject	m_objHand;
	public GameObject	m_objRockPrefab;
	public Color		m_NormalColor = Color.white;

	private UserSaveData	userData;
	private SoundManager	soundManager;
	private GameEffect		gameEffect;
	private NpcData			npcData;
	private NpcGData		npcGData;
	private NpcState		m_NpcState;
	private NpcRespawn		m_NpcRespawn;

	private int		m_iNpcIndex;
	private bool	m_bAttack;
	private bool	m_bDeath;
	private bool	m_bIceColor;
	private float	m_fDeathTime;

	private void Awake()
	{
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
		gameEffect = GlobalData.instance.gameEffect;
		npcData = GlobalData.instance.npcData;

		npcGData = GetComponent<NpcGData>();
		m_NpcState = GetComponent(typeof(NpcState)) as NpcState;
		m_NpcRespawn = FindObjectOfType(typeof(NpcRespawn)) as NpcRespawn;
	}

	public void SetInfo(int iNpcIndex)
	{
		m_iNpcIndex = iNpcIndex;
		npcGData.m_iHealth = npcData.GetHP(iNpcIndex);
		npcGData.m_iPower = npcData.GetPower(iNpcIndex);
		npcGData.m_fSpeed = npcData.GetSpeed(iNpcIndex);
		m_NpcState.SetInfo(npcData.GetAttackTime(iNpcIndex));
	}

	private void Update()
	{
		if (GlobalData.instance.Pause) return;

		if (m_bDeath)
		{
			m_fDeathTime += Time.deltaTime;
			if (m_fDeathTime >= DEATH_TIME) Destroy(gameObject);
			return;
		}

		IceColorCheck();

		// 불, 얼음, 반사 데미지도 체력을 깎는다
		if (npcGData.m_iHealth <= 0)
		{
			Kill(false);
			return;
		}

		if (m_bAttack == false && transform.position.z <= ATTACK_LINE)
		{
			m_bAttack = true;
			m_NpcState.SetState(eNpcState.Attack);
		}
	}

	private void IceColorCheck()
	{
		if (m_bIceColor == npcGData.m_bIceColor) return;
		m_bIceColor = npcGData.m_bIceColor;
		// PartsAbilityMonster puts m_NormalColor back when the ice ends.
		if (m_bIceColor) m_objMesh.renderer.material.color = ICE_COLOR;
	}

	// 총알 명중
	public void Damage(bool bHead, Vector3 vPos)
	{
		if (m_bDeath) return;

		int iDamage = GunDamage(userData, bHead);
		gameEffect.InstEffect(eGameEf.Blood, vPos, 1f);
		TakeDamage(iDamage, bHead);
	}

	// 헤드샷(보스는 약점)과 크리티컬: BossManager 도 쓴다
	public static int GunDamage(UserSaveData userData, bool bHead)
	{
		int iDamage = userData.m_iGunDamage;
		if (bHead)
			iDamage = (int)(iDamage * (2f + userData.m_fAddHeadShootDmg));
		if (Random.Range(0, 100) < userData.m_iCriticalPer)
		{
			iDamage = (int)(iDamage * (2f + userData.m_fAddCriticalDmg));
			userData.m_fCriticalEfTime = 0.3f;
		}
		return iDamage;
	}

	// Player 의 수류탄 (SendMessage)
	public void GrenadeDamage(int iDamage)
	{
		if (m_bDeath) return;
		TakeDamage(iDamage, false);
	}

	// PartsAbilityMonster 의 전기 (SendMessage)
	public void RangeDamage(int iDamage)
	{
		GrenadeDamage(iDamage);
	}

	// NpcType8 자폭: no score
	public void NpcBomb()
	{
		if (m_bDeath) return;
		soundManager.PlayOneShot(eSound.ExplosionAttack);
		Death();
	}

	private void TakeDamage(int iDamage, bool bHead)
	{
		npcGData.m_iHealth -= iDamage;
		m_NpcState.Damage();
		if (npcGData.m_iHealth <= 0) Kill(bHead);
	}

	private void Kill(bool bHead)
	{
		KillScore(userData, gameEffect, bHead ? npcData.GetHeadScore(m_iNpcIndex) : npcData.GetBodyScore(m_iNpcIndex), bHead);
		if (bHead) soundManager.PlayOneShot(eSound.HeadShot);
		soundManager.PlayOneShot(eSound.NpcDie1 + Random.Range(0, 4));

		// ESP 흡혈: a kill gives back a tenth of the base health
		if (userData.m_eESPMode == eEspMode.BloodHeal && userData.m_iHP < userData.m_iBaseHP)
			userData.m_iHP = Mathf.Min(userData.m_iHP + userData.m_iBaseHP / 10, userData.m_iBaseHP);

		Death();
	}

	// 킬 점수: m_iTScore goes down by what m_iScore goes up (ResultManager compares them). BossManager 도 쓴다
	public static void KillScore(UserSaveData userData, GameEffect gameEffect, int iScore, bool bHead)
	{
		userData.m_iScore += iScore;
		userData.m_iTScore -= iScore;
		userData.m_iKillNum++;
		userData.m_fESPGage += 1f;
		if (bHead) userData.m_iHeadShootNum++;
		gameEffect.InstKillBox(bHead ? eGameEf.HeadShotBox : eGameEf.KillBox);
	}

	private void Death()
	{
		m_bDeath = true;
		// 시체는 맞지 않는다
		collider.enabled = false;
		if (m_objHeadTarget != null) m_objHeadTarget.SetActive(false);
		m_NpcState.SetState(eNpcState.Death);
		m_NpcRespawn.m_iNpcNum--;
	}
}
