// Bosses: stage 16 of each map and the Hell Gate boss waves.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	const string FIRE = "touch 1000 100 1", SHOT = "touch 1000 100 0.05";		// the lower right of the screen fires

	// Past the tutorial, starts map-stage (stage 0 = Hell Gate from wave iWave + 1) through the loading panel.
	Session Stage(int map, int stage, int iWave = 0)
	{
		StartAt("3.Ranking");
		User.m_iSelectMapIndex = map;
		User.m_iStageIndex = stage;
		User.m_eGameMode = stage == 0 ? eGameMode.HellGate : eGameMode.Stage;
		UnityEngine.Object.Instantiate(Prefabs.Loading);
		Engine.Step();
		User.m_iWaveNum = iWave;
		S.Frames(0.1f);
		Assert.Equal("InGame", S.Level);
		return S;
	}

	static BossManager[] Bosses() { return UnityEngine.Object.FindObjectsOfType<BossManager>(); }
	static int Health(BossManager b) { return b.GetComponent<NpcGData>().m_iHealth; }
	static float Bar(BossManager b) { return b.GetComponent<BossDirect>().m_objHealthBar.GetComponent<BossHealthBar>().m_prgNormalBar.value; }
	static bool Shown(string name) { return Engine.Objects.Any(g => g.name == name + "(Clone)" && g.activeInHierarchy); }

	// Runs frames until the entrance is over and play goes on.
	void Resume()
	{
		for (int i = 0; i < 300 && S.Global.Pause; i++) Engine.Step();
		Assert.False(S.Global.Pause);
	}

	// Fires until the boss is gone (or the time runs out).
	void Kill(BossManager b, float fMax = 60f)
	{
		for (float t = 0; t < fMax && b != null && Health(b) > 0; t += 1.1f) Do(FIRE);
	}

	// Turns the view by dragging on the left half of the screen.
	void Turn(float dx) { Do("drag 300 300 " + (dx * 15f / 14f).ToString(CultureInfo.InvariantCulture) + " 0 0.5"); }

	[Fact]
	public void ABossComesInWithItsEntranceThenPlayResumesWithItsHealthBar()
	{
		Stage(1, 16);
		BossManager boss = Bosses().Single();
		Assert.Equal(1, User.m_iBossNum);
		Assert.True(S.Global.Pause);
		Assert.Null(Find("UI_LeftInfo"));
		Assert.Null(Find("UI_RightInfo"));
		Assert.Equal(348f, Camera.main.transform.localEulerAngles.x, 1);
		Assert.Equal(348f, Find("BG Camera").transform.localEulerAngles.x, 1);
		Assert.True(Shown("boss_warning_up") && Shown("boss_warning_down") && Shown("boss_danger"));
		Assert.False(boss.GetComponent<BossDirect>().m_objHealthBar.activeSelf);
		Assert.Equal("idle", boss.animation.playing);

		S.Frames(1.3f);
		Assert.Equal("targetopen", boss.animation.playing);
		S.Frames(1.5f);
		Assert.True(Shown("boss_target_in") && Shown("boss_target_out") && Shown("TargetName"));
		Assert.Equal("boss_in_01s", Find("TargetName(Clone)").GetComponent<UISprite>().spriteName);
		S.Frames(1.2f);
		Assert.False(Shown("boss_target_in") || Shown("boss_danger"));
		Assert.Equal(S.Global.localData.GetString(1181), Find("BossName(Clone)").GetComponent<UILabel>().text);
		bool[] blink = new bool[8];
		S.Frames(0.6f);
		for (int i = 0; i < blink.Length; i++) { Engine.Step(); Engine.Step(); Engine.Step(); blink[i] = Shown("boss_hitpoint"); }
		Assert.Contains(true, blink);
		Assert.Contains(false, blink);
		Assert.True(S.Global.Pause);

		S.Frames(2f);
		Assert.False(S.Global.Pause);
		Assert.Equal(0f, Camera.main.transform.localEulerAngles.x);
		Assert.NotNull(Find("UI_LeftInfo"));
		Assert.False(Shown("boss_warning_up") || Shown("BossName") || Shown("boss_hitpoint"));
		Assert.Contains("BossHealthBar(Clone)/m_prgNormalBar: bar 1", Do("show"));
		Assert.Equal(2000, Health(boss));
	}

	[Fact]
	public void ShotsTakeItsHealthTheBarFollowsItAttacksAsItsDataSaysAndMinionsKeepComing()
	{
		Stage(1, 16);
		Resume();
		BossManager boss = Bosses().Single();
		int iHP = User.m_iHP, iDamage = User.m_iGunDamage;
		Assert.Equal(0, User.m_iCriticalPer);

		Do(FIRE);
		Assert.True(Find<NpcRespawn>().m_iNpcNum > 0);
		int iShot = 2000 - Health(boss);
		Assert.True(iShot > 0 && iShot % iDamage == 0);
		Assert.Equal(Health(boss) / 2000f, Bar(boss), 3);
		// aimed at the weak point: while the target is shut the body takes the shot, once open (after 3 s) it takes double
		Do("drag 300 300 0 34 0.5");
		int iHealth = Health(boss);
		Do(SHOT);
		Assert.Equal(iDamage, iHealth - Health(boss));
		S.Frames(1.3f);
		iHealth = Health(boss);
		Do(SHOT);
		Assert.Equal(2 * iDamage, iHealth - Health(boss));
		// bossdata 1001: the target stays open 2 s, then the boss hits for 10
		S.Frames(1.5f);
		Assert.Equal(iHP, User.m_iHP);
		S.Frames(0.4f);
		Assert.Equal(iHP - 10, User.m_iHP);

		// the last boss (map 5) calls two more minions with each attack (after 2 + 1.5 s)
		Stage(5, 16);
		Resume();
		S.Frames(3.3f);
		int iNpc = Find<NpcRespawn>().m_iNpcNum;
		S.Frames(0.4f);
		Assert.Equal(iNpc + 2, Find<NpcRespawn>().m_iNpcNum);
	}

	[Fact]
	public void ItsDeathScoresEndsTheBossStageWithRankSSavesStage16AndClearsTheBossQuest()
	{
		StartAt("3.Ranking");
		for (int i = 0; i < 15; i++) Save.StageClear(0, i, 2, 0, 0);
		Stage(1, 16);
		Resume();
		User.m_iGunDamage = 2000;		// one shot, before any minion comes into the line of fire
		Do(FIRE);
		Assert.Empty(Bosses());
		Assert.Equal(0, User.m_iBossNum);
		Assert.Equal(5000, User.m_iScore);
		Assert.True(Find<ResultManager>().m_bGameEnd);
		Assert.Equal(-1, Save.GetClearStage(0, 15));
		S.Frames(5.5f);
		Assert.Null(MsgBox());
		Assert.Contains("m_sprRank: sprite result_rank_s", Do("show"));
		Assert.Equal(0, Save.GetClearStage(0, 15));
		Assert.Equal(1, Save.GetMainQuest(0));
		Assert.Null(Find("m_btnNextGame"));
		Assert.Equal(2, User.m_iSelectStage);		// back to the world map, where map 2 is now open
	}

	[Fact]
	public void TwoBossesShareTheScreenAndTheStageEndsOnlyWhenBothAreDown()
	{
		Stage(6, 16);
		BossManager[] bosses = Bosses().OrderBy(b => b.transform.position.x).ToArray();
		Assert.Equal(2, bosses.Length);
		Assert.Equal(2, User.m_iBossNum);
		S.Frames(2.8f);
		Assert.False(Shown("boss_target_in"));		// the target marks are for a lone boss
		Resume();
		Transform left = bosses[0].GetComponent<BossDirect>().m_objHealthBar.transform, right = bosses[1].GetComponent<BossDirect>().m_objHealthBar.transform;
		Assert.Equal(new Vector3(-100, 300, 0), left.localPosition);
		Assert.Equal(new Vector3(100, 300, 0), right.localPosition);
		Assert.Equal(0.5f, left.localScale.x);

		User.m_iGunDamage = 1500;
		User.m_iHP = 10000;
		Turn(-98);
		Kill(bosses[0], 10f);
		Assert.Equal(1, User.m_iBossNum);
		S.Frames(1.2f);
		Assert.False(Find<ResultManager>().m_bGameEnd);
		Assert.Single(Bosses());

		Turn(196);
		Kill(bosses[1], 10f);
		Assert.Equal(0, User.m_iBossNum);
		Assert.True(Find<ResultManager>().m_bGameEnd);
		S.Frames(5.5f);
		Assert.Contains("m_sprRank: sprite result_rank_s", Do("show"));
	}

	[Fact]
	public void AnElectricPartReachesTheBossButGrenadesDoNot()
	{
		StartAt("3.Ranking");
		Save.RandomParts(0, 0, 30, 0);		// electricity, level 10: 23 %, 130 % of the gun's damage
		Save.PartsEquip(0, 0, 0);
		Stage(1, 16);
		Resume();
		BossManager boss = Bosses().Single();
		int iDamage = User.m_iGunDamage;
		for (int i = 0; i < 3; i++) Do(FIRE);
		int iTaken = 2000 - Health(boss);
		Assert.NotEqual(0, iTaken % iDamage);
		int iSpark = iDamage * 130 / 100;
		Assert.Contains(Enumerable.Range(1, iTaken / iSpark), n => (iTaken - n * iSpark) % iDamage == 0);

		int iHealth = Health(boss);
		Do("click m_btnGrenade");
		S.Frames(0.6f);
		Assert.Equal(9, Save.GetShopItem(0));
		Assert.Equal(iHealth, Health(boss));
	}

	[Fact]
	public void HellGateWaveFiveBringsABossWithoutAPauseAndTheWavesGoOnAfterIt()
	{
		StartAt("3.Ranking");
		for (int i = 0; i < GlobalData.instance.MaxPartsInven; i++) Save.RandomParts(0, i, 1, 0);	// no room for the wave's gift
		Stage(0, 0, 4);
		Assert.Equal(5, User.m_iWaveNum);
		Assert.Empty(Bosses());
		S.Frames(1.6f);
		BossManager boss = Bosses().Single();
		Assert.False(S.Global.Pause);
		Assert.True(boss.GetComponent<BossDirect>().m_objHealthBar.activeSelf);
		Assert.False(Shown("boss_warning_up"));
		Assert.Equal(1, User.m_iBossNum);

		Kill(boss);
		Assert.Equal(0, User.m_iBossNum);
		Assert.False(Find<ResultManager>().m_bGameEnd);
		for (int i = 0; i < 6 && User.m_iWaveNum == 5; i++) { Do("click m_btnGrenade"); S.Frames(1f); }
		Assert.Equal(6, User.m_iWaveNum);
	}
}
