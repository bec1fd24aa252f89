// InGame's boss prefabs: the entrance's UI prefabs, timings and clips, the health bar, the last boss's summons.
using UnityEngine;

public static partial class Prefabs
{
	static GameObject s_bossHealthBar;
	static GameObject[] s_bossDirectUI;

	// The health bar at the top of the screen: a normal bar over a damage bar.
	static GameObject BossHealthBar
	{
		get
		{
			if (s_bossHealthBar != null) return s_bossHealthBar;
			s_bossHealthBar = Make<BossHealthBar>("BossHealthBar");
			s_bossHealthBar.transform.position = new Vector3(0, 300, 0);
			return s_bossHealthBar;
		}
	}

	// Back, warning bars, name bar, warning name, target 1 and 2, hit point: sprites.
	static GameObject[] BossDirectUI
	{
		get
		{
			if (s_bossDirectUI != null) return s_bossDirectUI;
			string[] names = { "boss_back", "boss_warning_up", "boss_warning_down", "boss_name_bar", "boss_danger", "boss_target_in", "boss_target_out", "boss_hitpoint" };
			s_bossDirectUI = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++) s_bossDirectUI[i] = Make<UISprite>(names[i], s => s.spriteName = s.name);
			return s_bossDirectUI;
		}
	}

	// index = BossDirect.m_iBossIndex (boss prefab 8 + index).
	static void BossStaging(GameObject go, int index)
	{
		BossDirect d = go.GetComponent<BossDirect>();
		GameObject[] ui = BossDirectUI;
		d.m_objHealthBarPrefab = BossHealthBar;
		d.m_objDirectBackPrefab = ui[0];
		d.m_objWarningBarPrefab1 = ui[1];
		d.m_objWarningBarPrefab2 = ui[2];
		d.m_objNameBarPrefab = ui[3];
		d.m_objWarningNamePrefab = ui[4];
		d.m_objTargetPrefab1 = ui[5];
		d.m_objTargetPrefab2 = ui[6];
		d.m_objHitPointPrefab = ui[7];
		d.m_fCameraAngle = -12f;
		d.m_fTargetOpenFrame = 0.8f;
		d.m_fTargetCloseFrame = 1f;
		d.m_strTargetClose = "targetclose";
		// The last boss calls Hell Walkers in each attack.
		if (index == 4)
		{
			BossManager b = go.GetComponent<BossManager>();
			b.m_iSummonNpcIndex = 17;
			b.m_iSummonNum = 2;
		}
	}
}
