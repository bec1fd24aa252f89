// In-game: Hell Gate, ESP, battle items, gun parts in play, death and continue, pause (issue 9).
using System.Linq;
using UnityEngine;
using Xunit;

public class HellGateTests : GameTest
{
	UserSaveData User { get { return S.Global.userData; } }
	SaveData Save { get { return S.Global.saveData; } }
	Player Player { get { return Find<Player>(); } }
	static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
	static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }
	static NpcManager[] Enemies() { return Object.FindObjectsOfType<NpcManager>(); }

	// Past the tutorial, at stage select: mounts parts (part row per slot), then starts Hell Gate or story stage 1-1.
	void Play(bool hellGate, params int[] parts)
	{
		StartAt("6.StageSelect");
		for (int i = 0; i < parts.Length; i++)
		{
			Save.RandomParts_Coin(0, i, parts[i], 0);
			Save.PartsEquip(0, i, i);
		}
		Do(hellGate ? "click HellGate" : "click Story");
		Do(hellGate ? "click m_btnStartWave" : "click Stage1");
		S.Frames(0.2f);
		Assert.Equal("InGame", S.Level);
	}

	void Fire(float seconds) { Do("touch 1100 100 " + seconds); }

	// Waits until the wave's enemies are all out, then throws a grenade at them.
	void ClearWave()
	{
		for (int i = 0; i < 60 && Find<NpcRespawn>().m_iNpcNum > Enemies().Length; i++) S.Frames(0.5f);
		Do("click m_btnGrenade");
		S.Frames(2f);
	}

	// Clears waves up to the wave 5 boss, shoots it and grenades its minions: the gift row's panel comes up.
	Panel_ItemGift ToGift()
	{
		while (User.m_iWaveNum < 5) ClearWave();
		S.Frames(2f);
		for (int i = 0; i < 60 && User.m_iBossNum > 0; i++) Fire(1f);
		ClearWave();
		Assert.True(GlobalData.instance.Pause);
		return Find<Panel_ItemGift>();
	}

	void Die()
	{
		User.CharacterDamage(100000, eGameEf.UserDamagePunch);
		S.Frames(0.1f);
	}

	[Fact]
	public void HellGateWavesGoOnWithBonusAmmoBoxAndMapMoveAndTheResultPaysKeepsAndPostsTheBest()
	{
		Play(true);
		FB.Login("", null);
		Assert.Equal("01", Text("m_txtWaveNum"));
		Assert.Equal(20, User.m_iClearBonus);
		Renderer map = Find<BackGround>().GetComponentInChildren<Renderer>();
		ClearWave();
		Assert.Equal("02", Text("m_txtWaveNum"));
		Assert.Equal(20 + 40, User.m_iClearBonus);
		Assert.Equal("HellGatemap_01_2", map.materials[1].mainTexture.name);
		Assert.Null(Player.GetComponent<Animation>().playing);

		ClearWave();
		Fire(6f);
		Assert.True(Player.AmmoMaxCount < User.m_iBaseMagazineAll);
		ClearWave();
		for (int i = 0; i < 20 && Find<ProvisionBox>() == null; i++) S.Frames(0.2f);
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
		Assert.Equal(0, Save.GetGunPartsInven(0, 0));

		int coin = Save.coin;
		Die();
		Do("click m_btnExit");
		S.Frames(3f);
		int gold = int.Parse(Text("m_txtGold")), g = (int)(Save.best_score * 0.04f), bonus = User.m_iClearBonus;
		Assert.Equal(g + (int)((g + bonus) * (S.Global.levelData.GetCoin(1) / 100f)) + bonus, gold);
		Assert.Equal(coin + gold, Save.coin);
		Assert.True(Save.best_score > User.m_iScore);
		Assert.NotNull(Find("m_imgNewBestScore"));
		Assert.Equal(Save.best_score, FB.Scores[FB.UserId]);
		Assert.Equal(1, Save.GetMainQuest(6));
		Assert.Equal(0, Save.GetMainQuest(7));
		Assert.Equal(6, Save.hellgate_clear_wave);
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
		Assert.Contains(part, Enumerable.Range(1, table.GetLength() - 1).Where(i => table.GetType(i) == 1).Select(table.GetPartsIndex));
		Assert.Equal(S.Global.partsData.GetName(part), name);
		S.Frames(2.5f);
		Assert.NotNull(Find<Panel_Result>());
		Assert.False(Find<ResultManager>().m_bDeath);
	}

	[Fact]
	public void PastTheTableEndEachWaveIsARandomRowOfTheLastTen()
	{
		StartAt("6.StageSelect");
		Do("click HellGate");
		UICamera.Click(Find("m_btnStartWave"));
		while (S.Level != "InGame") Engine.Step();
		User.m_iWaveNum = 30;
		int last = S.Global.hellgateData.GetLength() - 1;
		for (int w = 0; w < 2; w++)
		{
			int bonus = User.m_iClearBonus;
			if (w == 0) Engine.Step(); else ClearWave();
			int row = (User.m_iClearBonus - bonus) / 20;
			Assert.InRange(row, last - 9, last);
			Assert.Equal(31 + w, User.m_iWaveNum);
		}
	}
}
