// In-game: a story stage from the loading screen to the result (issue 8).
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class InGameTests : GameTest
{
	UserSaveData U { get { return S.Global.userData; } }
	SaveData Save { get { return S.Global.saveData; } }

	// Past the tutorial, starts map-stage as a stage button does: the loading panel's Start calls GameStart.
	Session Stage(int map, int stage, Action before = null)
	{
		StartAt("3.Ranking");
		U.m_iSelectMapIndex = map;
		U.m_iStageIndex = stage;
		U.m_eGameMode = eGameMode.Stage;
		if (before != null) before();
		Object.Instantiate(Prefabs.Make<Panel_Loading>("Panel_Loading"));
		S.Frames(0.2f);
		Assert.Equal("InGame", S.Level);
		return S;
	}

	static NpcManager[] Enemies() { return Object.FindObjectsOfType<NpcManager>().Where(e => e.collider.enabled).ToArray(); }

	string Label(string path) { return Find(path).GetComponent<UILabel>().text; }

	// Turns the view onto a point by a drag on the left half (a 3-frame drag applies half its move once).
	void Aim(Vector3 target)
	{
		Transform cam = Camera.main.transform;
		Vector3 d = target - cam.position;
		float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
		Vector3 cur = cam.localEulerAngles;
		float curYaw = cur.y > 180 ? cur.y - 360 : cur.y, curPitch = cur.x > 180 ? cur.x - 360 : cur.x;
		float sens = U.m_iSensor * 0.002f;
		Do(FormattableString.Invariant($"drag 300 300 {2 * (yaw - curYaw) / sens} {2 * (curPitch - pitch) / sens} 0.1"));
	}

	// Aims at each enemy's body (or head) and holds fire in the lower right until it dies.
	void ShootAll(bool head = false)
	{
		for (int guard = 0; guard < 40 && Enemies().Length > 0; guard++)
		{
			NpcManager e = Enemies()[0];
			Aim(head ? e.m_objHeadTarget.transform.position : e.transform.position + Vector3.up);
			Do("touch 1000 100 0.1");
		}
	}

	void WaitForSpawns(int n)
	{
		for (int i = 0; i < 100 && Enemies().Length < n; i++) S.Frames(0.5f);
		Assert.Equal(n, Enemies().Length);
	}

	[Fact]
	public void AStoryStageSpawnsItsWaveAndEndsWhenTheEnemiesAreShot()
	{
		Stage(1, 1);
		Assert.Equal("01", Label("m_txtWaveNum"));
		WaitForSpawns(4);
		Assert.Equal(4, Find<NpcRespawn>().m_iNpcNum);
		Vector3 before = Camera.main.transform.forward;
		Do("drag 300 300 200 0 0.3");
		Assert.NotEqual(before, Camera.main.transform.forward);

		ShootAll();
		Assert.Equal(4, U.m_iKillNum);
		Assert.Equal(0, Find<NpcRespawn>().m_iNpcNum);
		Assert.Equal(400, U.m_iScore);
		Assert.Equal("400", Label("m_txtScore"));
		Assert.True(U.m_fESPGage > 3f);
		Assert.True(Find<ResultManager>().m_bGameEnd);
		S.Frames(1.5f);
		Assert.Empty(Object.FindObjectsOfType<NpcManager>());
		Assert.Empty(Engine.Errors);
	}
}
