// Character edit (browse, level up, hire, skins, back) and gun upgrade.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests drive the character edit and gun upgrade screens with scripted clicks, waits and
/// touches, then check labels, sprites, message boxes and the values Save and User report.
/// </summary>
public class CharacterEditTests : GameTest
{
	static bool Enabled(string path) { return Find(path).GetComponent<UIButton>().isEnabled; }

	/// <summary>
	/// Single demands exactly one active object whose name holds ".Character_", so showing two
	/// models at once, or none, fails the test; the result is that object's sprite name, such as
	/// "1.Character_Valery1".
	/// </summary>
	static string Model() { return Engine.Objects.Single(g => g.activeInHierarchy && g.name.Contains(".Character_")).GetComponent<UISprite>().spriteName; }

	/// <summary>
	/// The click is followed by 0.8 s of frames so that the checks which follow see the screen
	/// after the level-up.
	/// </summary>
	void Upgrade() { Do("click m_btnUpgrade"); Do("wait 0.8"); }

	/// <summary>
	/// Waiting 0.3 s after the click lets the name, model and status labels change before they are
	/// read.
	/// </summary>
	void Next() { Do("click m_btnNext"); Do("wait 0.3"); }

	[Fact]
	public void NextCyclesTheFourCharactersWithTheirNameLevelModelAndStatus()
	{
		StartAt("4.CharacterEdit");
		Assert.Equal("Valery", Text("m_txtName"));
		Assert.Equal("1.Character_Valery1", Model());
		Assert.Equal("30", Text("m_txtStatus1"));
		Assert.Equal(0.1f, Find("m_prgStatusBar1").GetComponent<UIProgressBar>().value, 3);
		string[] names = { "Bety", "Peper", "Selletia", "Valery" };
		string[] models = { "2.Character_Bety1", "3.Character_Peper1", "4.Character_Selletia1", "1.Character_Valery1" };
		// Four clicks on Next go through Bety, Peper and Selletia and back to Valery, so the list
		// wraps after the fourth character, and each unhired one shows level 1.
		for (int i = 0; i < 4; i++)
		{
			Next();
			Assert.Equal(names[i], Text("m_txtName"));
			Assert.Equal(models[i], Model());
			Assert.Equal("1", Text("m_txtLevel"));
			// Only Bety's six status labels are checked, on the first step.
			if (i == 0) Assert.Equal(new[] { "60", "130", "48", "5", "0", "0" }, Enumerable.Range(1, 6).Select(n => Text("m_txtStatus" + n)));
		}
		// Browsing does not change the current character, which stays at index 0.
		Assert.Equal(0, User.m_iCharacterIndex);
		// After Valery is raised to level 3, a full round of four Next clicks returns to her and
		// her stats are read again; status 1 goes from 30 at level 1 to 38, and label 4 is not
		// checked.
		RaiseTo(0, 3);
		for (int i = 0; i < 4; i++) Next();
		Assert.Equal(new[] { "38", "130", "256", "1", "1" }, new[] { 1, 2, 3, 5, 6 }.Select(n => Text("m_txtStatus" + n)));
	}

	[Fact]
	public void LevelUpPaysTheCostRaisesTheLevelShowsBeforeAndAfterAndShortCoinsOfferCoins()
	{
		StartAt("4.CharacterEdit");
		int coin = Save.coin;
		// Level 2 costs 100 coins, and the cost label then moves to 150 for level 3.
		Assert.Equal("100", Text("m_txtUpgradeCost"));
		Upgrade();
		Assert.Equal(coin - 100, Save.coin);
		Assert.Equal(2, Save.GetCharacterLevel(0));
		Assert.Equal("2", Text("m_txtLevel"));
		// The info panel shows the step just taken: level 1 to 2 and power 30 to 34.
		Panel_UpGradeInfo info = Find<Panel_UpGradeInfo>();
		Assert.Equal(new[] { "1", "2", "30", "34" }, new[] { info.m_txtBefLevel.text, info.m_txtCurLevel.text, info.m_txtBefPower.text, info.m_txtCurPower.text });
		Assert.Equal("150", Text("m_txtUpgradeCost"));
		// A short touch at (100, 100) dismisses the info panel.
		Do("touch 100 100 0.1");
		Assert.Null(Find<Panel_UpGradeInfo>());

		// UpgradeGunCost is called with all but 149 of the coins, so the 150-coin level-up cannot
		// be paid; the level must stay at 2 and the coin purchase box must appear.
		Save.UpgradeGunCost(Save.coin - 149);
		Upgrade();
		Assert.Equal(2, Save.GetCharacterLevel(0));
		Assert.Equal(S.Global.stringData.GetPurchaseCoinBox(), MsgBox());
		Do("click m_btnOK");
		Assert.NotNull(Find<Panel_CoinPurchase>());
	}

	[Fact]
	public void HireShowsCostAndLinesConfirmsPaysJewelsAndMakesTheCharacterCurrent()
	{
		StartAt("4.CharacterEdit");
		Next();
		// An unhired character has no upgrade button, and hiring Bety costs 100 jewels.
		Assert.Null(Find("m_btnUpgrade"));
		Assert.Equal("100", Text("m_txtEmployCost"));
		Assert.Equal(S.Global.charData.GetBuyDes3(2), Text("m_txtEmployDes3"));
		int jewel = Save.jewel;
		Do("click m_btnEmploy");
		Assert.Equal("Hire Bety?", MsgBox());
		Do("click m_btnOK");
		Assert.Equal(jewel - 100, Save.jewel);
		// Hiring sets Bety to level 1, makes her current (index 1), sets main quest 11 to 1 and
		// removes the Employ object; her level-up then costs 95 coins.
		Assert.Equal(1, Save.GetCharacterLevel(1));
		Assert.Equal(1, User.m_iCharacterIndex);
		Assert.Equal(1, Save.GetMainQuest(11));
		Assert.Null(Find("Employ"));
		Assert.Equal("95", Text("m_txtUpgradeCost"));

		Next();
		// GunAbilityLock is called with all but 199 jewels, which leaves too few to hire Peper, so
		// the jewel purchase box appears instead.
		Save.GunAbilityLock(Save.jewel - 199);
		Do("click m_btnEmploy");
		Assert.Equal(S.Global.stringData.GetPurchaseJewelBox(), MsgBox());
		Do("click m_btnOK");
		Assert.NotNull(Find<Panel_JewelPurchase>());
		// The refused hire leaves Peper at level 0 and Bety as the current character.
		Assert.Equal(0, Save.GetCharacterLevel(2));
		Assert.Equal(1, User.m_iCharacterIndex);
	}

	[Fact]
	public void GalleryOpensTheReachedSkinsAndOkKeepsThePickWhileClosingPutsThePreviousBack()
	{
		StartAt("4.CharacterEdit");
		// At level 7 only the first two skins are reached, so gallery buttons 1 and 2 are enabled
		// and buttons 3 to 5 are not.
		RaiseTo(0, 7);
		Do("wait 0.1");
		Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(1, 5).Select(n => Enabled("m_btnGallery" + n)));
		// Picking skin 2 previews it and asks for confirmation; Exit restores skin 1 and saves
		// nothing, while OK keeps skin 2 and saves it as skin index 1.
		Do("click m_btnGallery2");
		Assert.Equal("1.Character_Valery2", Model());
		Assert.Equal(S.Global.stringData.GetCharSkinChoice(), MsgBox());
		Do("click m_btnExit");
		Assert.Equal("1.Character_Valery1", Model());
		Assert.Equal(0, Save.GetCharacterSkin(0));
		Do("click m_btnGallery2");
		Do("click m_btnOK");
		Assert.Null(MsgBox());
		Assert.Equal("1.Character_Valery2", Model());
		Assert.Equal(1, Save.GetCharacterSkin(0));
		// Gallery button 3 is disabled, so clicking it opens no box.
		Do("click m_btnGallery3");
		Assert.Null(MsgBox());
	}

	[Fact]
	public void GunUpgradeRollsLocksRetriesSavesHelpsAndBackClearsLocks()
	{
		StartAt("11.GunUpgrade");
		// Coins, jewels and the gun level are read first so that each later step's cost and the
		// saved level can be checked against them.
		int coin = Save.coin, jewel = Save.jewel, level = Save.GetGunAbility(0).iLevel;
		Assert.Equal("1.Character_Valery1", Model());
		// One roll costs 100 coins and shows four stat changes, each between -5 and +10.
		Do("click m_btnRandom");
		Assert.Equal(coin - 100, Save.coin);
		int[] add = Enumerable.Range(1, 4).Select(n => Added(Text("m_txtNextAbility" + n))).ToArray();
		Assert.All(add, a => Assert.InRange(a, -5, 10));
		// Locking stat 2 costs one jewel once confirmed and disables its lock button.
		Do("click m_btnLock2");
		Assert.Equal(S.Global.stringData.GetLock2(), MsgBox());
		Do("click m_btnOK");
		Assert.Equal(jewel - 1, Save.jewel);
		Assert.False(Enabled("m_btnLock2"));
		string kept = Text("m_txtNextAbility2");
		// Five retries keep the locked stat; together with the first roll they bring the spend to
		// 6 × 100 = 600 coins.
		for (int i = 0; i < 5; i++)
		{
			Do("click m_btnRetry");
			Assert.Equal(kept, Text("m_txtNextAbility2"));
		}
		Assert.Equal(coin - 600, Save.coin);
		add = Enumerable.Range(1, 4).Select(n => Added(Text("m_txtNextAbility" + n))).ToArray();
		// Saving stores level + 1 and the last shown changes as power, critical, speed and reload;
		// the next roll then costs 150 and the lock buttons are enabled again.
		Do("click m_btnSave");
		stGunAbility gun = Save.GetGunAbility(0);
		Assert.Equal(new[] { level + 1, add[0], add[1], add[2], add[3] }, new[] { gun.iLevel, gun.iPower, gun.iCritical, gun.iSpeed, gun.iReload });
		Assert.Equal("150", Text("m_txtCost"));
		Assert.True(Enabled("m_btnLock2"));

		Do("click m_btnHelp");
		Panel_Help help = Find<Panel_Help>();
		Assert.Equal(S.Global.stringData.GetGunUpgradeHelpLine4(), help.m_txtDes4.text);
		Assert.Equal(S.Global.stringData.GetGunUpgradeHelpLine1(), help.m_txtDes1.text);
		Do("touch 100 100 0.1");
		Assert.Null(Find<Panel_Help>());

		Do("click m_btnLock1");
		Do("click m_btnOK");
		Assert.Equal(1, User.m_iGunAbilityLock[0]);
		// Coins are cut to 149, below the 150 roll, and jewels to 0, so both a roll and a further
		// lock lead to the purchase boxes, which Exit closes.
		Save.UpgradeGunCost(Save.coin - 149);
		Save.GunAbilityLock(Save.jewel);
		Do("click m_btnRandom");
		Assert.Equal(S.Global.stringData.GetPurchaseCoinBox(), MsgBox());
		Do("click m_btnExit");
		Do("click m_btnLock3");
		Assert.Equal(S.Global.stringData.GetPurchaseJewelBox(), MsgBox());
		Do("click m_btnExit");
		// Leaving for the shop clears every lock, including the one on stat 1.
		Do("click m_btnBack");
		Do("wait 0.3");
		Assert.Equal("5.Shop", S.Level);
		Assert.All(User.m_iGunAbilityLock, l => Assert.Equal(0, l));
	}

	/// <summary>
	/// The helper parses labels like "+7  =  37", "-3  =  12" or "+5  =  MAX" and returns the
	/// signed change before the spaced "=", giving 7, -3 and 5; any other form fails the test, with
	/// the label as the message.
	/// </summary>
	static int Added(string label)
	{
		Match m = Regex.Match(label, @"^\+?(-?\d+)  =  (-?\d+|MAX)$");
		Assert.True(m.Success, label);
		return int.Parse(m.Groups[1].Value);
	}

	[Fact]
	public void BackAndTheBackKeyReturnToTheShopButTheKeyAsksToQuitDuringTheTutorial()
	{
		// Loaded straight after Start, the screen answers the back key by staying put and asking
		// the exit question rather than leaving.
		Start();
		Load("4.CharacterEdit");
		Do("key escape");
		Do("wait 0.3");
		Assert.Equal("4.CharacterEdit", S.Level);
		Assert.Equal(S.Global.stringData.GetGameExit(), MsgBox());

		// After StartAt, both the Back button and the escape key go to the shop, and the key does
		// the same from the gun upgrade screen.
		StartAt("4.CharacterEdit");
		Do("click m_btnBack");
		Do("wait 0.3");
		Assert.Equal("5.Shop", S.Level);
		Load("4.CharacterEdit");
		Do("key escape");
		Do("wait 0.3");
		Assert.Equal("5.Shop", S.Level);
		Load("11.GunUpgrade");
		Do("key escape");
		Do("wait 0.3");
		Assert.Equal("5.Shop", S.Level);
	}

	[Fact]
	public void UpgradeCostIsTheNextLevelsXpLessTheCharactersBonus()
	{
		StartAt("4.CharacterEdit");
		// Characters 1 to 3 are hired and Selletia (index 3) is raised to level 20; at level 1,
		// Valery pays 100, Bety 95 and Peper 90, which are bonuses of 5 and 10 off the same cost,
		// while Selletia's next level costs 893.
		for (int i = 1; i < 4; i++) Save.EmployCharacter(0, i);
		RaiseTo(3, 20);
		// The screen is reloaded so its labels pick up the levels that were set directly in Save.
		Load("4.CharacterEdit");
		string[] cost = { "100", "95", "90", "893" };
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(cost[i], Text("m_txtUpgradeCost"));
			Next();
		}
	}

	[Fact]
	public void LevelUpsChangeTheModelAt7_15_30_50AndClearQuestsAt20And50ThenTheBoxHides()
	{
		StartAt("4.CharacterEdit");
		// Each round raises Valery to one level below a threshold and upgrades once, reaching 7,
		// 15, 20, 30 and 50; models 2 to 5 appear at 7, 15, 30 and 50, quest 9 is set from level
		// 20 on and quest 10 at level 50.
		int[] from = { 6, 14, 19, 29, 49 };
		string[] model = { "Valery2", "Valery3", "Valery3", "Valery4", "Valery5" };
		for (int i = 0; i < from.Length; i++)
		{
			RaiseTo(0, from[i]);
			Upgrade();
			Assert.Equal("1.Character_" + model[i], Model());
			Assert.Equal(from[i] >= 19 ? 1 : 0, Save.GetMainQuest(9));
			Assert.Equal(from[i] >= 49 ? 1 : 0, Save.GetMainQuest(10));
		}
		// At level 50 all five skins are open and the upgrade button is gone.
		Assert.True(Enabled("m_btnGallery5"));
		Assert.Null(Find("m_btnUpgrade"));
	}

	[Fact]
	public void GunStatsCapAt200AndASavedStatAbove200IsRefused()
	{
		StartAt("11.GunUpgrade");
		// All four stats start at 195, which is 5 short of the 200 cap.
		Save.UpgradeGunAbility(0, new stGunAbility { iLevel = 1, iPower = 195, iCritical = 195, iSpeed = 195, iReload = 195 });
		Load("11.GunUpgrade");
		Do("click m_btnRandom");
		// Retries, at most 40, continue until power's label ends in MAX; the rolled change is then
		// at least 5, yet saving stores exactly 200.
		for (int i = 0; i < 40 && !Text("m_txtNextAbility1").EndsWith("MAX"); i++) Do("click m_btnRetry");
		int add = Added(Text("m_txtNextAbility1"));
		Assert.True(add >= 5);
		Do("click m_btnSave");
		Assert.Equal(200, Save.GetGunAbility(0).iPower);

		// A saved power of 201, above the cap, makes a roll show the game-data error box with no
		// exit button, take no coins and leave power at 201.
		Save.UpgradeGunAbility(0, new stGunAbility { iLevel = 3, iPower = 201 });
		Load("11.GunUpgrade");
		int coin = Save.coin;
		Do("click m_btnRandom");
		Assert.Equal(S.Global.stringData.GetErrorGameData(), MsgBox());
		Assert.Null(Find("MsgBoxOneBtn(Clone)/m_btnExit"));
		Assert.Equal(coin, Save.coin);
		Assert.Equal(201, Save.GetGunAbility(0).iPower);
	}
}
