// In-game: Hell Gate, ESP, battle items, gun parts in play, death and continue, pause.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact boots a fresh session through Play or StartAt, so no state carries over between facts
/// beyond what Dispose resets; facts that call Play twice start over from Start inside one fact.
/// </summary>
public class HellGateTests : GameTest
{
	/// <summary>
	/// Looked up again on every use, so after a second Play it refers to the new level's player.
	/// </summary>
	Player Player { get { return Find<Player>(); } }

	// Past the tutorial: buys items (shop slot, -1 the random item), hires and picks a character,
	// mounts parts (part row per slot), then starts Hell Gate or story stage 1-1 from stage select.
	void Play(bool hellGate, int[] items = null, int character = 0, params int[] parts)
	{
		PlayStage(() =>
		{
			// The assignment both sets the user's selected character and passes the same index to
			// EmployCharacter; 0 skips both and keeps the default character.
			if (character > 0) Save.EmployCharacter(0, User.m_iCharacterIndex = character);
			// A null list buys nothing; every slot gets AtkUp as its random-item argument, which
			// only matters for the -1 slot.
			foreach (int slot in items ?? new int[0]) Save.ItemPurchase(0, slot, (int)eRandomItem.AtkUp);
			for (int i = 0; i < parts.Length; i++)
			{
				// The same index i is used for the purchase and the equip, so the i-th entry of
				// parts ends up on the i-th slot.
				Save.RandomParts_Coin(0, i, parts[i], 0);
				Save.PartsEquip(0, i, i);
			}
		}, hellGate ? "HellGate" : "Story", hellGate ? "m_btnStartWave" : "Stage1");
		// Lets the level run briefly so HUD and player objects exist before a fact asserts on
		// them.
		S.Frames(0.2f);
	}

	/// <summary>
	/// Holds a touch in the lower right, the area that fires, for the given number of seconds.
	/// </summary>
	void Fire(float seconds) { Do("touch 1100 100 " + seconds); }

	// Waits until the wave's enemies are all out, then throws a grenade at them.
	void ClearWave()
	{
		// Waits while fewer enemies exist than the wave's count, in half-second steps capped at 60
		// (30 seconds), so a wave that never fills cannot hang the run.
		for (int i = 0; i < 60 && Find<NpcRespawn>().m_iNpcNum > Enemies().Length; i++) S.Frames(0.5f);
		Do("click m_btnGrenade");
		// Two seconds lets the grenade kills land and the next wave begin before the caller reads
		// the wave number.
		S.Frames(2f);
	}

	// Clears waves up to the wave 5 boss, shoots it and grenades its minions: the gift row's panel comes up.
	Panel_ItemGift ToGift()
	{
		while (User.m_iWaveNum < 5) ClearWave();
		S.Frames(2f);
		// Fires in one-second bursts while a boss remains, at most 60 times.
		for (int i = 0; i < 60 && User.m_iBossNum > 0; i++) Fire(1f);
		ClearWave();
		// The gift panel pauses the game, so a false here means the panel never came up.
		Assert.True(GlobalData.instance.Pause);
		return Find<Panel_ItemGift>();
	}

	void Die()
	{
		// A hit this large empties HP at once, bringing up the continue panel or the result.
		User.CharacterDamage(100000, eGameEf.UserDamagePunch);
		S.Frames(0.1f);
	}

	[Fact]
	public void HellGateWavesGoOnWithBonusAmmoBoxAndMapMoveAndTheResultPaysKeepsAndPostsTheBest()
	{
		Play(true);
		// Logging in lets the result post the best score, later checked under FB.UserId.
		FB.Login("", null);
		Assert.Equal("01", Text("m_txtWaveNum"));
		Assert.Equal(20, User.m_iClearBonus);
		Renderer map = Find<BackGround>().GetComponentInChildren<Renderer>();
		ClearWave();
		Assert.Equal("02", Text("m_txtWaveNum"));
		// Wave 1 added 20 and wave 2 adds 40: each wave adds 20 times its table row, the rule the
		// table-end fact relies on.
		Assert.Equal(20 + 40, User.m_iClearBonus);
		Assert.Equal("HellGatemap_01_2", map.materials[1].mainTexture.name);
		// No animation playing means the map move between waves has finished.
		Assert.Null(Player.GetComponent<Animation>().playing);
		Assert.Null(Find<ProvisionBox>());

		ClearWave();
		// Six seconds of fire drain the reserve below its base, so the ammo box below has
		// something to refill.
		Fire(6f);
		Assert.True(Player.AmmoMaxCount < User.m_iBaseMagazineAll);
		ClearWave();
		for (int i = 0; i < 20 && Find<ProvisionBox>() == null; i++) S.Frames(0.2f);
		// Points the view at the box so the shot at the fire area hits it; the view is reset
		// afterwards so later shots go straight ahead.
		Camera.main.transform.LookAt(Find<ProvisionBox>().transform.position);
		Fire(0.5f);
		Assert.Null(Find<ProvisionBox>());
		Assert.Equal(User.m_iBaseMagazineAll, Player.AmmoMaxCount);
		Camera.main.transform.localEulerAngles = Vector3.zero;

		Assert.NotNull(ToGift());
		Do("click m_btnContinue");
		Assert.Null(Find<Panel_ItemGift>());
		Assert.False(GlobalData.instance.Pause);
		S.Frames(1f);
		Assert.Equal(6, User.m_iWaveNum);
		// Continuing past the gift leaves inventory slot 0 empty.
		Assert.Equal(0, Save.GetGunPartsInven(0, 0));

		int coin = Save.coin;
		Die();
		Do("click m_btnExit");
		S.Frames(3f);
		// Worked example: best 10000 gives g = 400; with bonus 300 and GetCoin(1) = 10, gold = 400
		// + (int)(700 × 0.1) + 300 = 770.
		int gold = int.Parse(Text("m_txtGold")), g = (int)(Save.best_score * 0.04f), bonus = User.m_iClearBonus;
		Assert.Equal(g + (int)((g + bonus) * (S.Global.levelData.GetCoin(1) / 100f)) + bonus, gold);
		Assert.Equal(coin + gold, Save.coin);
		// The saved best is larger than the run's raw score, so it is not a plain copy of it.
		Assert.True(Save.best_score > User.m_iScore);
		Assert.NotNull(Find("m_imgNewBestScore"));
		Assert.Equal(Save.best_score, FB.Scores[FB.UserId]);
		Assert.Equal(1, Save.GetMainQuest(6));
		Assert.Equal(0, Save.GetMainQuest(7));
		Assert.Equal(6, Save.hellgate_clear_wave);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TakingTheHellGateGiftStoresTheOfferedPartAndEndsTheRun()
	{
		Play(true);
		Panel_ItemGift gift = ToGift();
		string name = Find<Slot_PartsIcon>().m_txtName.text;
		Do("click m_btnExit");
		int part = Save.GetGunPartsInven(0, 0);
		PartsRandomData table = S.Global.partsrandomData;
		// The stored part must be the part index of some random-table row of type 1; Range starts
		// at 1, so row 0 is never a candidate.
		Assert.Contains(part, Enumerable.Range(1, table.GetLength() - 1).Where(i => table.GetType(i) == 1).Select(table.GetPartsIndex));
		Assert.Equal(S.Global.partsData.GetName(part), name);
		S.Frames(2.5f);
		Assert.NotNull(Find<Panel_Result>());
		// Taking the gift ends the run with a result that is not marked as a death.
		Assert.False(Find<ResultManager>().m_bDeath);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PastTheTableEndEachWaveIsARandomRowOfTheLastTen()
	{
		StartAt("6.StageSelect");
		Do("click HellGate");
		// Clicks directly and then steps single frames, so the wave counter can be overwritten
		// before the first wave is set up.
		UICamera.Click(Find("m_btnStartWave"));
		while (S.Level != "InGame") Engine.Step();
		// Wave 30 puts the next wave, 31, past the end of the table.
		User.m_iWaveNum = 30;
		int last = S.Global.hellgateData.GetLength() - 1;
		for (int w = 0; w < 2; w++)
		{
			int bonus = User.m_iClearBonus;
			// The first pass only steps one frame to set up wave 31; the second clears it so wave
			// 32 is set up.
			if (w == 0) Engine.Step(); else ClearWave();
			// Recovers the row from the bonus growth; with a table of 41 rows (last = 40), row
			// must be 31 to 40, so the bonus grows by 620 to 800.
			int row = (User.m_iClearBonus - bonus) / 20;
			Assert.InRange(row, last - 9, last);
			Assert.Equal(31 + w, User.m_iWaveNum);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFullEspBarStartsTheCharactersModeWhichDrainsAndEnds()
	{
		Play(true);
		while (User.m_eESPMode == eEspMode.None) ClearWave();
		Assert.Equal(eEspMode.NpcSlow, User.m_eESPMode);
		// Single also asserts that exactly one sound source carries the EspMode clip.
		AudioSource loop = S.Global.soundManager.GetComponents<AudioSource>().Single(a => a.clip != null && a.clip.name == "EspMode");
		Assert.True(loop.isPlaying);
		Assert.NotNull(Find("EspOn(Clone)"));
		S.Frames(3f);
		// The slow mode leaves Time.timeScale at 1, so enemies are slowed some other way.
		Assert.Equal(1f, Time.timeScale);
		UIProgressBar gage = Find<EspModeGage>().m_prgGage;
		Assert.InRange(gage.value, 0.01f, 0.99f);
		float bar = Find<UI_MiddleInfo>().m_prgESPBar.value;
		S.Frames(1f);
		Assert.True(Find<UI_MiddleInfo>().m_prgESPBar.value < bar);
		// Waiting the character's ESP time plus the level's ESP bonus, on top of the 4 seconds
		// already run, must be enough for the mode to end.
		S.Frames(S.Global.charData.GetESPTime(1) + S.Global.levelData.GetESP(1));
		Assert.Equal(eEspMode.None, User.m_eESPMode);
		Assert.Null(Find<EspModeGage>());
		Assert.Null(Find("EspOn(Clone)"));
		Assert.False(loop.isPlaying);

		// Starts over with Selletia employed and selected, whose mode is BloodHeal.
		Play(true, null, (int)eCharacterKind.Selletia);
		while (User.m_eESPMode == eEspMode.None) ClearWave();
		Assert.Equal(eEspMode.BloodHeal, User.m_eESPMode);
		User.CharacterDamage(50, eGameEf.UserDamagePunch);
		while (!Enemies().Any(n => n.GetComponent<NpcGData>().m_iHealth > 0)) S.Frames(0.1f);
		int kills = User.m_iKillNum;
		Do("click m_btnGrenade");
		S.Frames(1f);
		Assert.Equal(eEspMode.BloodHeal, User.m_eESPMode);
		Assert.True(User.m_iKillNum > kills);
		// Each kill heals a tenth of base HP; with base 100 and three kills, HP = 100 - 50 + 3 ×
		// 10 = 80.
		Assert.Equal(User.m_iBaseHP - 50 + (User.m_iKillNum - kills) * (User.m_iBaseHP / 10), User.m_iHP);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleItemsStrengthenTheRunAndTheOneRunItemsAreUsedUpAtTheEnd()
	{
		Play(true, new[] { 1, 2, 4, -1 });
		int power = User.m_iGunBaseDamage;
		// Two 30% raises on the base are summed before truncation: base 30 gives 30 + (int)(9 + 9)
		// = 48.
		Assert.Equal(power + (int)(power / 100f * 30f + power / 100f * 30f), User.m_iGunDamage);
		Assert.Equal(User.m_iHP, User.m_iArmor);
		Assert.Equal(2 * User.m_iBaseMagazineAll, Player.AmmoMaxCount);
		User.CharacterDamage(30, eGameEf.UserDamagePunch);
		Assert.Equal(User.m_iBaseHP, User.m_iHP);
		// Armor, here equal to HP, takes the whole 30-point hit and HP stays full.
		Assert.Equal(User.m_iBaseHP - 30, User.m_iArmor);

		Die();
		Do("click m_btnExit");
		S.Frames(3f);
		Assert.NotNull(Find<Panel_Result>());
		// Ending the run uses up shop items 1, 2 and 4 and clears the random item to -1.
		Assert.Equal(0, Save.GetShopItem(1) + Save.GetShopItem(2) + Save.GetShopItem(4));
		Assert.Equal(-1, Save.random_item);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MountedPartsBuffThePlayer()
	{
		Play(true, null, 0, 110, 150, 60, 130, 170);
		// Integer math: a base reserve of 240 gives 240 × 140 / 100 = 336.
		Assert.Equal(User.m_iBaseMagazineAll * 140 / 100, Player.m_iMagazineAll);
		Assert.Equal(Player.m_iMagazineAll, Player.AmmoMaxCount);
		Assert.Equal(User.m_iGunBaseDamage + (int)(13 / 100f * User.m_iGunBaseDamage), User.m_iGunDamage);
		Assert.Equal(0.25f, Player.m_fTwoFirePer, 3);
		Assert.Equal(0.6f, User.m_fAddCriticalDmg, 3);
		User.CharacterDamage(50, eGameEf.UserDamagePunch);
		S.Frames(9f);
		Assert.Equal(User.m_iBaseHP - 50, User.m_iHP);
		S.Frames(1.5f);
		// No healing within 9 seconds, then 30 HP back by 10.5 seconds.
		Assert.Equal(User.m_iBaseHP - 20, User.m_iHP);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PartsEffectsOnEnemiesRunForTheirTime()
	{
		Play(true, null, 0, 10, 11, 100, 140, 90);
		// Start is taken 0.2 seconds back to cover the frames Play already ran, so the times below
		// count from level start.
		float start = Time.time - 0.2f;
		while (Enemies().Length < 3) S.Frames(0.1f);
		NpcManager burnt = Enemies()[0], npc = Enemies()[1], calm = Enemies()[2];
		NpcGData data = npc.GetComponent<NpcGData>(), calmData = calm.GetComponent<NpcGData>();
		float speed = data.m_fSpeed;
		int power = calmData.m_iPower;
		Assert.Equal(0.25f, data.m_fReflectDmgPer, 3);

		NpcGData burntData = burnt.GetComponent<NpcGData>();
		while (Find("FireContinue(Clone)") == null) burnt.GetComponent<PartsAbilityMonster>().OccurrenceCheck(burnt.transform.position);
		int health = burntData.m_iHealth;
		S.Frames(1f);
		// Five ticks in one second, each truncated: gun damage 39 gives (int)5.85 = 5 per tick, 25
		// in all.
		Assert.Equal(health - 5 * (int)(0.15f * User.m_iGunDamage), burntData.m_iHealth);

		while (!data.m_bIceColor) { npc.GetComponent<PartsAbilityMonster>().OccurrenceCheck(npc.transform.position); S.Frames(1 / 30f); }
		Assert.Equal(0f, data.m_fSpeed);
		S.Frames(1.1f);
		Assert.Equal(speed, data.m_fSpeed);
		Assert.False(data.m_bIceColor);
		Assert.Equal(npc.m_NormalColor, npc.m_objMesh.renderer.material.color);

		// Runs to 14.5 seconds after level start; the attack-down effect must still be off then
		// and on by 16.5.
		S.Frames(start + 14.5f - Time.time);
		Assert.False(User.m_bMonsterAttDown);
		S.Frames(2f);
		Assert.True(User.m_bMonsterAttDown);
		// The effect takes 12 from enemy power, never going below 0, and reload time is zero while
		// it lasts.
		Assert.Equal(Mathf.Max(0, power - 12), calmData.m_iPower);
		Assert.Equal(0f, Player.AmmoReloadTime);
		S.Frames(10f);
		Assert.False(User.m_bMonsterAttDown);
		Assert.Equal(power, calmData.m_iPower);
		Assert.Equal(Player.m_fReloadTime, Player.AmmoReloadTime);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeathOffersRevivalOnceThenEndsTheStageAtHalfScoreAndRankF()
	{
		// A story stage with the Revival item bought, so death offers the potion rather than
		// jewels.
		Play(false, new[] { (int)eShopItem.Revival });
		while (Enemies().Length == 0) S.Frames(0.1f);
		// Aims slightly above the first enemy's origin so a shot scores before the death.
		Camera.main.transform.LookAt(Enemies()[0].transform.position + Vector3.up);
		Fire(0.5f);
		Assert.True(User.m_iScore > 0);
		Camera.main.transform.localEulerAngles = Vector3.zero;
		Die();
		Assert.True(GlobalData.instance.Pause);
		Assert.Equal("Resulrection_potion", Sprite("m_sprBG"));
		Assert.Equal("Deathcounter_5", Sprite("m_sprCount"));
		S.Frames(1.5f);
		// The countdown starts at 5 and shows 4 after 1.5 seconds.
		Assert.Equal("Deathcounter_4", Sprite("m_sprCount"));
		Do("click m_btnRevival");
		Assert.Null(Find<Panel_Continue>());
		Assert.Equal(User.m_iBaseHP, User.m_iHP);
		Assert.Equal(Player.m_iMagazine, Player.AmmoCount);
		Assert.Equal(Player.m_iMagazineAll, Player.AmmoMaxCount);
		Assert.All(Enemies(), n => Assert.True(n.GetComponent<NpcGData>().m_iHealth <= 0));
		Assert.Equal(0, Save.GetShopItem((int)eShopItem.Revival));
		User.CharacterDamage(10, eGameEf.UserDamagePunch);
		// A 10-point hit right after revival leaves HP full.
		Assert.Equal(User.m_iBaseHP, User.m_iHP);

		int score = User.m_iScore;
		S.Frames(1f);
		Die();
		// The second death offers no continue, since revival is offered once.
		Assert.Null(Find<Panel_Continue>());
		S.Frames(6f);
		// The result shows half the score reached before the second death.
		Assert.Equal((score / 2).ToString(), Text("Panel_Result(Clone)/m_txtScore"));
		Assert.Equal("result_rank_f", Sprite("m_sprRank"));
		// Rank F is saved as 4 for the stage.
		Assert.Equal(4, Save.GetClearStage(0, 0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RevivalTakesThreeJewelsIsRefusedWithFewerAndTheCountdownEndsTheRun()
	{
		Play(false);
		// Leaves three jewels, so the revival spends them all down to the 0 asserted below.
		Save.CashItemPurchae(1, Save.jewel - 3, 0);
		Die();
		Assert.Equal("Resulrection_jewel", Sprite("m_sprBG"));
		Do("click m_btnRevival");
		Assert.Null(Find<Panel_Continue>());
		Assert.Equal(0, Save.jewel);
		Assert.Equal(User.m_iBaseHP, User.m_iHP);

		Play(false);
		Save.CashItemPurchae(1, Save.jewel - 2, 0);
		Die();
		Assert.Equal("Resulrection_jewel", Sprite("m_sprBG"));
		Assert.Equal("2", Text("m_txtNum"));
		Do("click m_btnRevival");
		// With two jewels revival is refused and the jewel-box message comes up instead.
		Assert.Equal(S.Global.stringData.GetPurchaseJewelBox(), MsgBox());
		S.Frames(6f);
		Assert.Equal(0, User.m_iHP);
		// When the countdown runs out HP stays 0 and the continue panel stays open until Exit is
		// clicked.
		Assert.NotNull(Find<Panel_Continue>());
		Do("click m_btnExit");
		Assert.True(Find<ResultManager>().m_bDeath);

		Play(false);
		int jewel = Save.jewel;
		Die();
		S.Frames(6.5f);
		// Without a click the continue panel closes by itself within 6.5 seconds, ending in a
		// death result and spending no jewels.
		Assert.Null(Find<Panel_Continue>());
		Assert.True(Find<ResultManager>().m_bDeath);
		Assert.Equal(jewel, Save.jewel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsPlayChangesSettingsResumesAndQuitsUsingUpTheItems()
	{
		Play(true, new[] { 1 });
		S.Frames(3f);
		// The first drag, at default sensitivity, measures how far a drag turns.
		Do("drag 100 400 10 0 0.2");
		float turn = Camera.main.transform.localEulerAngles.y;
		Do("click m_btnPause");
		Assert.True(GlobalData.instance.Pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0.5f, Find<UISlider>().value);
		Do("click m_btnPlus");
		Do("click m_btnPlus");
		// Two clicks raise the sensitivity from 50 to 60, 5 per click.
		Assert.Equal(60, User.m_iSensor);
		Do("click m_togOneHand");
		Assert.Equal(1, User.m_iOneHandPlay);
		Find<UISlider>().value = 0.8f;
		Assert.Equal(80, User.m_iSensor);
		Do("click m_btnContinue");
		Assert.False(GlobalData.instance.Pause);
		Assert.Equal(1f, Time.timeScale);
		Do("drag 100 400 10 0 0.2");
		// After the slider moves to 80, the same drag turns 80 / 50 = 1.6 times as far as before.
		Assert.Equal(1.6f * turn, Camera.main.transform.localEulerAngles.y - turn, 3);

		Do("click m_btnPause");
		Do("click m_btnExit");
		S.Frames(0.5f);
		Assert.Equal("6.StageSelect", S.Level);
		// Quitting from pause still uses up the bought item, and the one-hand setting is kept.
		Assert.Equal(0, Save.GetShopItem(1));
		Assert.Equal(1, User.m_iOneHandPlay);
		Assert.Empty(Engine.Errors);
	}
}
