using UnityEngine;

// 총알: 카메라에서 앞으로 레이를 쏴서 가장 가까운 대상에 데미지를 준다
// "Body" = 몬스터(머리는 m_objHeadTarget) 또는 돌, "Boss_Body" = 보스(약점은 m_objHitPoint), 그리고 보급상자
public class Projectile : MonoBehaviour
{
	private const float RANGE = 200f;

	// Start, not Awake: Shooter turns the projectile for the spread after creating it.
	private void Start()
	{
		// Other colliders (UI, the player) neither take nor stop the shot.
		RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, RANGE);
		Collider col = null;
		Vector3 vPos = Vector3.zero;
		float fDist = RANGE;
		foreach (RaycastHit hit in hits)
		{
			if (hit.distance > fDist || IsTarget(hit.collider) == false)
				continue;
			fDist = hit.distance;
			col = hit.collider;
			vPos = hit.point;
		}
		if (col == null) return;

		Rock rock = col.GetComponent<Rock>();
		ProvisionBox box = col.GetComponent<ProvisionBox>();
		GameObject objRoot = col.transform.root.gameObject;
		if (rock != null)
		{
			rock.Damage(vPos);
			return;
		}
		if (box != null)
		{
			box.Damage(vPos);
			return;
		}
		if (col.tag == "Body")
		{
			NpcManager npc = objRoot.GetComponent<NpcManager>();
			npc.Damage(col.gameObject == npc.m_objHeadTarget, vPos);
		}
		else
		{
			BossManager boss = objRoot.GetComponent<BossManager>();
			boss.Damage(col.gameObject == boss.m_objHitPoint, vPos);
		}

		PartsAbilityMonster parts = objRoot.GetComponent<PartsAbilityMonster>();
		if (parts != null) parts.OccurrenceCheck(vPos);
	}

	private bool IsTarget(Collider col)
	{
		if (col.GetComponent<Rock>() != null || col.GetComponent<ProvisionBox>() != null)
			return true;
		GameObject objRoot = col.transform.root.gameObject;
		if (col.tag == "Body")
			return objRoot.GetComponent<NpcManager>() != null;
		if (col.tag == "Boss_Body")
			return objRoot.GetComponent<BossManager>() != null;
		return false;
	}
}
