// In-game: a story stage from the loading screen to the result.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Story-stage facts; its Enemies hides the base one and counts only enemies whose collider is
/// still on, so dying ones drop out at once.
/// </summary>
public class InGameTests : GameTest
{
	// Past the tutorial, with the first map's stages before it cleared, clicks the stage's button on stage select.
	void Stage(int stage, Action before = null)
	{
		PlayStage(() =>
		{
			// Clears map 0's stages before this one, so the stage's button is open; Stage(6)
			// clears indices 0 to 4.
			for (int i = 0; i < stage - 1; i++) Save.StageClear(0, i, 0, 0, 0);
			if (before != null) before();
		}, "Stage" + stage);
		// The stage index stored on the user is 1-based, matching the button number.
		Assert.Equal(stage, User.m_iStageIndex);
	}

	// Only the enemies still to be shot.
	new static NpcManager[] Enemies() { return Object.FindObjectsOfType<NpcManager>().Where(e => e.collider.enabled).ToArray(); }

	// Turns the view onto a point by a drag on the left half (a 3-frame drag applies half its move once).
	void Aim(Vector3 target)
	{
		Transform cam = Camera.main.transform;
		Vector3 d = target - cam.position;
		// Pitch is negated because a positive x rotation tilts the camera down.
		float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
		Vector3 cur = cam.localEulerAngles;
		// Euler angles come back as 0 to 360; values over 180 are moved to -180 to 180 so the
		// difference takes the short way round.
		float curYaw = cur.y > 180 ? cur.y - 360 : cur.y, curPitch = cur.x > 180 ? cur.x - 360 : cur.x;
		float sens = User.m_iSensor * 0.002f;
		// The drag is twice the wanted angle over the sensitivity: sensor 50 gives 0.1, so a 10
		// degree yaw needs a 200-pixel drag; Invariant keeps a dot as the decimal separator.
		Do(FormattableString.Invariant($"drag 300 300 {2 * (yaw - curYaw) / sens} {2 * (curPitch - pitch) / sens} 0.1"));
	}

	// Aims at each enemy's body (or head) and holds fire in the lower right until it dies.
	void ShootAll()
	{
		// At most 40 shots in all, so an enemy that cannot be hit cannot hang the run.
		for (int guard = 0; guard < 40 && Enemies().Length > 0; guard++)
		{
			NpcManager e = Enemies()[0];
			// The position is read through a lambda so each shot aims at where the enemy is now.
			Fire(() => e.transform.position + Vector3.up);
		}
	}

	// Aims where a moving target will be when the shot leaves (7 frames on) and fires once.
	void Fire(Func<Vector3> target)
	{
		Vector3 p0 = target();
		S.Frames(1 / 30f);
		// The one-frame move times 7 extrapolates where the target will be when the shot arrives.
		Aim(target() + (target() - p0) * 7);
		Do("touch 1000 100 0.1");
	}

	void WaitForSpawns(int n)
	{
		// Waits up to 50 seconds, then requires the exact count, so extra spawns fail too.
		for (int i = 0; i < 100 && Enemies().Length < n; i++) S.Frames(0.5f);
		Assert.Equal(n, Enemies().Length);
	}

	[Fact]
	public void AStoryStageSpawnsItsWaveAndEndsWhenTheEnemiesAreShot()
	{
		Stage(1);
		Assert.Equal("01", Text("m_txtWaveNum"));
		// Only the lower right fires; in one-hand mode a drag anywhere turns the view and fires.
		int ammo = Find<Player>().AmmoCount;
		// Touches in the upper right and lower left do not fire, so ammo stays unchanged.
		Do("touch 1000 600 0.3");
		Do("touch 300 100 0.3");
		Assert.Equal(ammo, Find<Player>().AmmoCount);
		User.m_iOneHandPlay = 1;
		Vector3 before = Camera.main.transform.forward;
		// In one-hand mode a single drag both turns the view and fires.
		Do("drag 1000 100 -200 0 0.5");
		Assert.NotEqual(before, Camera.main.transform.forward);
		Assert.True(Find<Player>().AmmoCount < ammo);
		User.m_iOneHandPlay = 0;
		WaitForSpawns(4);
		Assert.Equal(4, Find<NpcRespawn>().m_iNpcNum);
		before = Camera.main.transform.forward;
		Do("drag 300 300 200 0 0.3");
		Assert.NotEqual(before, Camera.main.transform.forward);

		ShootAll();
		Assert.Equal(4, User.m_iKillNum);
		Assert.Equal(0, Find<NpcRespawn>().m_iNpcNum);
		// Four kills give 400, 100 per body kill.
		Assert.Equal(400, User.m_iScore);
		Assert.Equal("400", Text("m_txtScore"));
		Assert.True(User.m_fESPGage > 3f);
		Assert.True(Find<ResultManager>().m_bGameEnd);
		Assert.InRange(Find<UI_MiddleInfo>().m_prgESPBar.value, 0.3f, 0.4f);
		S.Frames(1.5f);
		// Dying enemies are gone 1.5 seconds after the last kill.
		Assert.Empty(Object.FindObjectsOfType<NpcManager>());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// True if any sound source is playing the named clip.
	/// </summary>
	bool Playing(string clip) { return S.Global.soundManager.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == clip); }

	[Fact]
	public void EnemiesAtTheLineTakeArmorFirstThenHpAndTheHudWarnsBelowThirtyPercent()
	{
		// Buying shop slot 2 gives 100 armor.
		Stage(1, () => Save.ItemPurchase(0, 2, 0));
		Assert.Equal(100, User.m_iArmor);
		Assert.Equal("100", Text("m_txtArmor"));
		CharAni face = Find<CharAni>();
		WaitForSpawns(4);
		for (int i = 0; i < 200 && User.m_iArmor == 100; i++) S.Frames(0.1f);
		Assert.True(Enemies().All(e => e.transform.position.z > -11.2f));
		Assert.Equal(100, User.m_iHP);
		// Enemies reaching the line take 5 per hit, from armor first.
		Assert.Equal(95, User.m_iArmor);
		Assert.Equal("95", Text("m_txtArmor"));

		for (int i = 0; i < 300 && User.m_iHP > 30; i++) S.Frames(0.1f);
		// Once HP is at most 30, destroys the enemies so no further hits change the values read
		// below.
		foreach (NpcManager e in Enemies()) Object.Destroy(e.gameObject);
		Assert.Equal(0, User.m_iArmor);
		Assert.Equal(User.m_iHP.ToString(), Text("m_txtHealth"));
		S.Frames(0.35f);
		Assert.True(face.m_sprDanger.gameObject.activeSelf);
		Assert.True(Playing("HeartBeat"));
		bool shown = Find<UI_LeftInfo>().m_imgHealthWarning.gameObject.activeSelf;
		S.Frames(0.1f);
		// The warning image toggles within 0.1 seconds, so it blinks.
		Assert.NotEqual(shown, Find<UI_LeftInfo>().m_imgHealthWarning.gameObject.activeSelf);
	}

	[Fact]
	public void EachEnemyKindMovesAsItsScriptSays()
	{
		Stage(1);
		WaitForSpawns(4);
		foreach (NpcManager e in Enemies()) Object.Destroy(e.gameObject);
		NpcRespawn respawn = Find<NpcRespawn>();
		// Resetting the count lets rows 1 to 8 each spawn one enemy of their kind without ending
		// the wave.
		respawn.m_iNpcNum = 0;
		for (int row = 1; row <= 8; row++) respawn.StageWaveOneKindSetting(row, 1, 0);
		S.Frames(1.5f);
		NpcManager[] all = Object.FindObjectsOfType<NpcManager>();
		// Picks the first enemy that carries the given movement script.
		Func<Type, NpcManager> kind = t => all.First(e => e.GetComponent(t) != null);
		Vector3[] start = all.Select(e => e.transform.position).ToArray();
		float maxY5 = 0;
		// Records the highest point type 5 reaches, since it can come back down before the end.
		for (int i = 0; i < 30; i++) { S.Frames(0.1f); maxY5 = Mathf.Max(maxY5, kind(typeof(NpcType5)).transform.position.y); }
		Func<Type, Vector3> moved = t => kind(t).transform.position - start[Array.IndexOf(all, kind(t))];
		Assert.Equal(0, moved(typeof(NpcType1)).x, 3);
		Assert.True(moved(typeof(NpcType1)).z < -3);
		Assert.NotEqual(0, moved(typeof(NpcType3)).x);
		// Type 4 does not move; the rock fact below relies on it staying put.
		Assert.Equal(Vector3.zero, moved(typeof(NpcType4)));
		Assert.True(maxY5 > 1);
		Assert.True(moved(typeof(NpcType6)).y < 0);
		Assert.Equal("walk", kind(typeof(NpcType2)).animation.playing);

		// A hit makes the runner run; a glider explodes; the bomber blows up at the line: no score.
		kind(typeof(NpcType2)).Damage(false, Vector3.zero);
		S.Frames(0.1f);
		Assert.Equal("run", kind(typeof(NpcType2)).animation.playing);
		NpcManager glider = kind(typeof(NpcType6)), bomber = kind(typeof(NpcType8));
		glider.GrenadeDamage(1000);
		S.Frames(0.1f);
		Assert.False(glider.m_objMesh.activeSelf);
		int score = User.m_iScore, hp = User.m_iHP;
		// Waits for the bomber to reach the line, where its collider turns off.
		for (int i = 0; i < 200 && bomber.collider.enabled; i++) S.Frames(0.1f);
		Assert.False(bomber.collider.enabled);
		Assert.Equal(score, User.m_iScore);
		Assert.True(User.m_iHP <= hp - 15);

		// The thrower's rock hits unless shot down in flight.
		foreach (NpcManager e in Enemies().Where(e => e.GetComponent<NpcType4>() == null)) Object.Destroy(e.gameObject);
		Rock rock = null;
		// Reassigns rock every frame and stops once one exists within 3 units of z = 0 or lower.
		for (int i = 0; i < 200 && ((rock = Find<Rock>()) == null || rock.transform.position.z > -3); i++) S.Frames(1 / 30f);
		Fire(() => rock.transform.position);
		// Unity's == treats a destroyed object as null, so this checks that the shot destroyed the
		// rock.
		Assert.True(rock == null);
		hp = User.m_iHP;
		for (int i = 0; i < 60 && User.m_iHP == hp; i++) S.Frames(0.1f);
		// The next rock that lands costs 8 HP.
		Assert.Equal(hp - 8, User.m_iHP);
	}

	[Fact]
	public void FiringEmptiesTheMagazineAndReloadsByButtonByItselfAndByTilt()
	{
		Stage(1);
		Player player = Find<Player>();
		Do("touch 1000 100 1");
		int left = player.AmmoCount;
		// One second of fire leaves 20 to 27 rounds of 30.
		Assert.InRange(left, 20, 27);
		Assert.Equal(left.ToString(), Text("m_txtBullet"));
		Do("click m_btnReload");
		S.Frames(2f);
		Assert.Equal(30, player.AmmoCount);
		// The reserve pays for the refill: 24 left gives 240 - 6 = 234.
		Assert.Equal(240 - (30 - left), player.AmmoMaxCount);
		Assert.Equal(player.AmmoMaxCount.ToString(), Text("m_txtTotalBullet"));

		Do("touch 1000 100 0.3");
		left = player.AmmoCount;
		Do("tilt 0.6");
		// A tilt does nothing while motion reload is off.
		Assert.Equal(left, player.AmmoCount);
		User.m_iMotionReload = 1;
		S.Frames(0.6f);
		Do("touch 1000 100 0.3");
		Assert.True(player.AmmoCount < 30);
		Do("tilt -0.6");
		// With motion reload on, tilting down and back up refills the magazine.
		Do("tilt 0.6");
		Assert.Equal(30, player.AmmoCount);

		player.AmmoMaxCount = 3;
		S.Frames(2f);
		Do("touch 1000 100 8");
		// An 8-second hold with a reserve of 3 empties both magazine and reserve.
		Assert.Equal(0, player.AmmoCount + player.AmmoMaxCount);
		S.Frames(player.m_fFireDelay * 10 + 0.2f);
		// After ten fire delays plus 0.2 seconds, one round is back in the magazine.
		Assert.Equal(1, player.AmmoCount);

		// Another character keeps its own reload time while playing.
		Stage(1, () => User.m_iCharacterIndex = 1);
		S.Frames(0.5f);
		// Character 1 has a 2-second reload and a 6-round magazine.
		Assert.Equal(2f, Find<Player>().AmmoReloadTime, 3);
		Assert.Equal(6, Find<Player>().AmmoCount);
	}

	[Fact]
	public void TheGrenadeButtonKillsEveryEnemyOnScreen()
	{
		Stage(1);
		WaitForSpawns(4);
		Assert.Equal("10", Text("m_txtGrenade"));
		Do("click m_btnGrenade");
		S.Frames(0.6f);
		Assert.Empty(Enemies());
		Assert.Equal(4, User.m_iKillNum);
		Assert.Equal("9", Text("m_txtGrenade"));
		// The grenade comes out of shop item 0, so 10 drops to 9.
		Assert.Equal(9, Save.GetShopItem(0));
	}

	// Clears the wave with a grenade and runs until the result panel is up.
	Panel_Result ClearByGrenade()
	{
		WaitForSpawns(4);
		Do("click m_btnGrenade");
		S.Frames(0.5f);
		Assert.True(Find<ResultManager>().m_bGameEnd);
		// The clear bar must come up before the result panel.
		return Result("ClearBar(Clone)");
	}

	// Runs until the clear or fail bar and then the result panel are up.
	Panel_Result Result(string bar)
	{
		// Waits up to 200 frames (about 6.7 seconds) for the bar, then 1.2 seconds for the panel.
		for (int i = 0; i < 200 && Find(bar) == null; i++) S.Frames(1 / 30f);
		Assert.NotNull(Find(bar));
		S.Frames(1.2f);
		return Find<Panel_Result>();
	}

	[Fact]
	public void TheResultCountsUpSavesRankAndCoinsAndNextSpendsATicket()
	{
		Stage(1);
		int coin = Save.coin, tickets = Save.ticket;
		Panel_Result result = ClearByGrenade();
		Assert.NotNull(result);
		Assert.True(GlobalData.instance.Pause);
		Assert.False(result.m_btnReGame.gameObject.activeSelf);
		Assert.False(result.m_btnShop.gameObject.activeSelf);
		Assert.Equal("400", result.m_txtScore.text);
		S.Frames(0.8f);
		int shown = int.Parse(result.m_txtTotalScore.text);
		S.Frames(3f);
		int total = int.Parse(result.m_txtTotalScore.text);
		// The total is still counting up after 0.8 seconds.
		Assert.InRange(shown, 1, total - 1);
		// Substring skips the bonus text's first two characters, so only the number is parsed.
		Assert.Equal(total - 400, int.Parse(result.m_txtBonus.text.Substring(2)));
		Assert.Equal("result_rank_s", result.m_sprRank.spriteName);
		Assert.True(result.m_sprRank.gameObject.activeSelf);
		Assert.Equal("STAGE 1-1", result.m_txtGameStage.text);
		// Coins are a tenth of the total plus 60: total 1000 gives 160.
		Assert.Equal(total / 10 + 60, int.Parse(result.m_txtGold.text));
		Assert.Equal(coin + total / 10 + 60, Save.coin);
		// An S rank is saved as 0.
		Assert.Equal(0, Save.GetClearStage(0, 0));

		Do("click m_btnTicketPurchase");
		Assert.NotNull(Find<Panel_TicketPurchase>());
		Do("click m_btnNextGame");
		// Next spends one ticket and goes on to stage 2.
		Assert.Equal(tickets - 1, Save.ticket);
		Assert.Equal("InGame", S.Level);
		Assert.Equal(2, User.m_iStageIndex);
		Assert.Null(Find<Panel_Result>());
		Assert.False(GlobalData.instance.Pause);

		ClearByGrenade();
		Do("click m_btnBack");
		Assert.Equal("6.StageSelect", S.Level);
		Assert.Equal(0, Save.GetClearStage(0, 1));
		Assert.Empty(Engine.Errors);
	}

	// Waits for the enemies to kill the player and leaves the continue box.
	Panel_Result Die()
	{
		// Waits up to 60 seconds for the enemies to bring up the continue panel.
		for (int i = 0; i < 600 && Find<Panel_Continue>() == null; i++) S.Frames(0.1f);
		S.Frames(0.2f);
		Do("click Panel_Continue(Clone)/m_btnExit");
		return Result("FailBar(Clone)");
	}

	[Fact]
	public void AfterDeathTheResultSavesRankFAndRetryAndShopWork()
	{
		// Stage 3, with stages 1 and 2 cleared first.
		Stage(3);
		int tickets = Save.ticket;
		Panel_Result result = Die();
		Assert.True(result.m_bDeath);
		Assert.False(result.m_btnNextGame.gameObject.activeSelf);
		Assert.Equal(4, Save.GetClearStage(0, 2));
		Do("click m_btnReGame");
		Assert.Equal(tickets - 1, Save.ticket);
		Assert.Equal("InGame", S.Level);
		Assert.Equal(3, User.m_iStageIndex);

		Die();
		Do("click m_btnShop");
		Assert.Equal("5.Shop", S.Level);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATamperedScoreEndsInTheGameDataErrorBox()
	{
		Stage(1);
		WaitForSpawns(4);
		Do("click m_btnGrenade");
		// Raising the score after the grenade breaks its tie to the checker values, the score =
		// RValue - TScore rule asserted in the item fact.
		User.m_iScore += 1000;
		S.Frames(2.5f);
		Assert.Null(Find<Panel_Result>());
		// Instead of the result panel, the game-data error box comes up.
		Assert.Equal(S.Global.stringData.GetErrorGameData(), MsgBox());
	}

	// One shot at an enemy's body or head.
	void Shoot(NpcManager e, bool head)
	{
		// Reads the head or body point on every call, since the enemy moves between frames.
		Fire(() => head ? e.m_objHeadTarget.transform.position : e.transform.position + Vector3.up);
	}

	[Fact]
	public void ItemsRaiseGunPowerHeadShotsAndCriticalsDoubleItAndArmorTakesHitsBeforeHp()
	{
		Stage(1, () => Save.ItemPurchase(0, (int)eShopItem.AtkUp, 0));
		// AtkUp adds 9 to the base gun damage of 30.
		Assert.Equal(30 + 9, User.m_iGunDamage);
		WaitForSpawns(4);
		NpcManager[] e = Enemies().OrderBy(x => x.name).ToArray();
		Shoot(e[0], false);
		// A body shot takes 39 from 50 health, leaving 11.
		Assert.Equal(50 - 39, e[0].GetComponent<NpcGData>().m_iHealth);
		Shoot(e[1], true);
		Assert.False(e[1].collider.enabled);
		Assert.Equal(1, User.m_iHeadShootNum);
		// A head-shot kill scores 150, 50 more than a body kill.
		Assert.Equal(150, User.m_iScore);
		User.m_iCriticalPer = 100;
		Shoot(e[2], false);
		Assert.False(e[2].collider.enabled);
		Assert.Equal(1, User.m_iHeadShootNum);
		// A critical kill adds 100 and does not count as a head shot.
		Assert.Equal(250, User.m_iScore);
		Assert.True(Find<UI_MiddleInfo>().m_imgCriticalEf.gameObject.activeSelf);
		Assert.Equal(User.m_iScore, User.m_iRValue - User.m_iTScore);

		User.m_iArmor = 3;
		int hp = User.m_iHP;
		for (int i = 0; i < 300 && User.m_iArmor > 0; i++) S.Frames(0.1f);
		// The next 5-point hit takes the last 3 armor and 2 HP.
		Assert.Equal(hp - 2, User.m_iHP);
	}

	[Fact]
	public void TheEnemyCountFollowsDeathsEachRowComesInTurnAndTheClearChecksStageQuests()
	{
		Stage(6);
		NpcRespawn respawn = Find<NpcRespawn>();
		// Stage 6 counts 9 enemies per wave while they come in one row at a time.
		Assert.Equal(9, respawn.m_iNpcNum);
		Assert.InRange(Enemies().Length, 0, 1);
		WaitForSpawns(9);
		Do("click m_btnGrenade");
		S.Frames(0.6f);
		// After wave 1 dies the count is 9 again for wave 2, and the stage is not over.
		Assert.Equal(9, respawn.m_iNpcNum);
		Assert.Equal("02", Text("m_txtWaveNum"));
		Assert.False(Find<ResultManager>().m_bGameEnd);
		Assert.Equal(9, User.m_iKillNum);
		WaitForSpawns(9);
		Do("click m_btnGrenade");
		S.Frames(0.6f);
		Assert.True(Find<ResultManager>().m_bGameEnd);
		// The clear bonus is 110 after two waves.
		Assert.Equal(110, User.m_iClearBonus);

		// Clearing stage 6 with stages 1-5 cleared completes the map's first stage quest.
		Assert.Equal(0, Save.GetSubQuest(0));
		Result("ClearBar(Clone)");
		Assert.Equal(1, Save.GetSubQuest(0));
		// The quest is marked when the result comes up, and stage 6 is saved with rank 0.
		Assert.Equal(0, Save.GetClearStage(0, 5));
	}
}
