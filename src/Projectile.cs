using UnityEngine;

// 총알: 카메라에서 앞으로 레이를 쏴서 맞은 것에 데미지를 준다
// "Body" = 몬스터(머리는 m_objHeadTarget) 또는 돌, "Boss_Body" = 보스(약점은 m_objHitPoint), 그리고 보급상자
public class Projectile : MonoBehaviour
{
	private const float RANGE = 200f;

	// Start, not Awake: Shooter turns the projectile for the spread after creating it.
	private void Start()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, RANGE) == false)
			return;

		Collider col = hit.collider;
		Rock rock = col.GetComponent<Rock>();
		ProvisionBox box = col.GetComponent<ProvisionBox>();
		if (rock != null)
		{
			rock.Damage(hit.point);
			return;
		}
		if (box != null)
		{
			box.Damage(hit.point);
			return;
		}

		GameObject objRoot = col.transform.root.gameObject;
		if (col.tag == "Body")
		{
			NpcManager npc = objRoot.GetComponent<NpcManager>();
			if (npc == null) return;
			npc.Damage(col.gameObject == npc.m_objHeadTarget, hit.point);
		}
		else if (col.tag == "Boss_Body")
		{
			BossManager boss = objRoot.GetComponent<BossManager>();
			if (boss == null) return;
			boss.Damage(col.gameObject == boss.m_objHitPoint, hit.point);
		}
		else
			return;

		PartsAbilityMonster parts = objRoot.GetComponent<PartsAbilityMonster>();
		if (parts != null) parts.OccurrenceCheck(hit.point);
	}
}
