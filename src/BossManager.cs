/*
 * Setting must run before the first Update, because it sets the health bar reference and fills the
 * NpcGData health and power that Update reads. Each unpaused frame the boss checks its health,
 * sways if it is a Move boss, and steps a timer that opens the weak point and then attacks when it
 * closes. Hits lower the shared health, and Kill, reached from Damage or Update, keeps
 * userData.m_iBossNum in step with Setting.
 */
using UnityEngine;

// 보스 관리: bossdata 로 체력과 공격력을 채우고, 등장 연출(BossDirect)과 체력바를 설정한다.
// fTargetOpen 초 뒤 목표(약점)가 열리고 fTargetStay 초 뒤 닫히며 공격한다
public class BossManager : MonoBehaviour
{
	/// <summary>
	/// Half-width, in world x, of the Move boss's sway and of the Warp boss's random jump around
	/// the placed x.
	/// </summary>
	private const float MOVE_RANGE = 3f;

	public eBossType	m_eBossType;
	public GameObject	m_objHitPoint;			// 약점 콜라이더 (열렸을 때만 보인다), 없으면 null
	public int			m_iSummonNpcIndex;		// 공격할 때 소환하는 몹의 npcdata 행 (0 = 소환 없음)
	public int			m_iSummonNum;

	private UserSaveData	userData;
	private SoundManager	soundManager;
	private GameEffect		gameEffect;
	private BossData		bossData;
	private NpcGData		npcGData;
	private BossDirect		m_BossDirect;
	private BossHealthBar	m_HealthBar;
	private NpcRespawn		m_NpcRespawn;
	private ResultManager	m_ResultManager;

	/// <summary>
	/// Row in bossdata, kept for the open and stay times and the kill score.
	/// </summary>
	private int		m_iRowIndex;
	private bool	m_bOpen;
	private bool	m_bDeath;
	/// <summary>
	/// One timer for both phases: while closed it counts toward the open time, while open toward
	/// the stay time, and it resets at each switch.
	/// </summary>
	private float	m_fTime;
	private float	m_fMoveTime;
	private float	m_fBaseX;

	private void Awake()
	{
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
		gameEffect = GlobalData.instance.gameEffect;
		bossData = GlobalData.instance.bossData;

		npcGData = GetComponent<NpcGData>();
		m_BossDirect = GetComponent<BossDirect>();
		m_NpcRespawn = FindObjectOfType(typeof(NpcRespawn)) as NpcRespawn;
		m_ResultManager = FindObjectOfType(typeof(ResultManager)) as ResultManager;
	}

	public void Setting(int iRowIndex, eBossPos ePos)
	{
		m_iRowIndex = iRowIndex;
		npcGData.m_iHealth = bossData.GetHP(iRowIndex);
		npcGData.m_iPower = bossData.GetPower(iRowIndex);
		npcGData.m_fSpeed = 1f;

		m_BossDirect.m_eBossPos = ePos;
		m_BossDirect.m_eBossType = m_eBossType;
		m_BossDirect.m_bHitPoint = (m_objHitPoint != null);
		m_HealthBar = m_BossDirect.m_objHealthBar.GetComponent<BossHealthBar>();
		m_HealthBar.SetInfo(npcGData.m_iHealth, ePos);

		// Counts live bosses; Kill lowers it again.
		userData.m_iBossNum++;
	}

	// NpcRespawn places left and right bosses after Setting.
	private void Start()
	{
		// The sway and warp centre on this x, so it has to be read after placement.
		m_fBaseX = transform.position.x;
		if (m_objHitPoint != null) m_objHitPoint.SetActive(false);
	}

	private void Update()
	{
		if (GlobalData.instance.Pause || m_bDeath) return;

		// Clamped at zero so an overkill never shows a negative bar; health lowered by
		// RangeDamage, which never calls Kill, is caught here.
		m_HealthBar.SetCurHealth(Mathf.Max(npcGData.m_iHealth, 0));
		if (npcGData.m_iHealth <= 0)
		{
			Kill(false);
			return;
		}

		// 얼음이면 m_fSpeed 가 0 이라 멈춘다
		if (m_eBossType == eBossType.Move)
		{
			m_fMoveTime += Time.deltaTime * npcGData.m_fSpeed;
			// Sin keeps x within MOVE_RANGE of the base: at m_fMoveTime = pi/2 the boss is 3 units
			// right, at 3pi/2 it is 3 units left.
			SetX(m_fBaseX + Mathf.Sin(m_fMoveTime) * MOVE_RANGE);
		}

		TargetUpdate();
	}

	private void TargetUpdate()
	{
		// With an open time of 2 and a stay of 1, the weak point opens after 2 s closed and closes
		// with an attack 1 s later, so the boss attacks every 3 s.
		m_fTime += Time.deltaTime;
		if (m_bOpen == false)
		{
			if (m_fTime < bossData.GetTargetOpen(m_iRowIndex)) return;
			m_fTime = 0f;
			m_bOpen = true;
			// Shot bosses skip the open clip but still play the close clip.
			if (m_eBossType != eBossType.Shot) animation.Play("targetopen");
			if (m_objHitPoint != null) m_objHitPoint.SetActive(true);
			return;
		}

		if (m_fTime < bossData.GetTargetStay(m_iRowIndex)) return;
		m_fTime = 0f;
		m_bOpen = false;
		if (m_objHitPoint != null) m_objHitPoint.SetActive(false);
		animation.Play(m_BossDirect.m_strTargetClose);
		Attack();
	}

	private void Attack()
	{
		// Every close hits the player for the boss's power, with no hit check.
		userData.CharacterDamage(npcGData.m_iPower, eGameEf.UserDamagePunch);
		soundManager.PlayOneShot(eSound.Boss1AttackDamage);

		if (m_eBossType == eBossType.Warp)
			SetX(m_fBaseX + Random.Range(-MOVE_RANGE, MOVE_RANGE));
		// 보스가 몹을 소환
		if (m_iSummonNpcIndex > 0)
			m_NpcRespawn.StageWaveOneKindSetting(m_iSummonNpcIndex, m_iSummonNum, 0.5f);
	}

	private void SetX(float fX)
	{
		Vector3 vPos = transform.position;
		vPos.x = fX;
		transform.position = vPos;
	}

	// 총알 명중 (bHitPoint: 약점)
	public void Damage(bool bHitPoint, Vector3 vPos)
	{
		if (m_bDeath) return;

		// Weak-point hits take the headshot multiplier in GunDamage, and a critical roll can
		// multiply again.
		int iDamage = NpcManager.GunDamage(userData, bHitPoint);
		gameEffect.InstEffect(eGameEf.Blood, vPos, 1f);
		npcGData.m_iHealth -= iDamage;
		// Passing bHitPoint makes a killing weak-point shot count as a headshot in KillScore.
		if (npcGData.m_iHealth <= 0) Kill(bHitPoint);
	}

	// PartsAbilityMonster 의 전기 (SendMessage)
	public void RangeDamage(int iDamage)
	{
		if (m_bDeath) return;
		// The next unpaused Update sees the health at or below zero and kills the boss as a body
		// kill.
		npcGData.m_iHealth -= iDamage;
	}

	private void Kill(bool bHitPoint)
	{
		// Set first so Update, Damage and RangeDamage ignore the boss during the second before it
		// is destroyed.
		m_bDeath = true;
		m_HealthBar.SetCurHealth(0);
		// With the collider off, later shots no longer hit the body.
		collider.enabled = false;
		if (m_objHitPoint != null) m_objHitPoint.SetActive(false);

		NpcManager.KillScore(userData, gameEffect, bossData.GetScore(m_iRowIndex), bHitPoint);
		gameEffect.InstEffect(eGameEf.MonsterExplosion, transform.position);
		soundManager.PlayOneShot(eSound.BossDie);

		// 지옥의 문은 보스도 웨이브 몹 수에 들어간다. 보스 스테이지는 보스가 모두 죽으면 끝
		userData.m_iBossNum--;
		// On stage index 0 the boss counts among the wave's monsters; on other stages the game
		// ends when the last boss dies.
		if (userData.m_iStageIndex == 0)
			m_NpcRespawn.m_iNpcNum--;
		else if (userData.m_iBossNum <= 0)
			m_ResultManager.m_bGameEnd = true;

		// The health bar is its own object, so it is destroyed along with the boss.
		Destroy(m_BossDirect.m_objHealthBar, 1f);
		Destroy(gameObject, 1f);
	}
}
