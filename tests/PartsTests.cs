// Gun parts: the parts screen, the part popup, the random draw and synthesis.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	/// <summary>
	/// Draws per grade in the weighted test; each level's share of these 120 draws must fall within
	/// 0.1 of its expected share.
	/// </summary>
	const int DRAWS = 120;
	/// <summary>
	/// Path endings of a part icon in the lower inventory grid, the upper mounted slots and the
	/// synthesis material grid; Labels and Find match these as suffixes.
	/// </summary>
	const string DOWN = "UI_PartsDown/m_Grid/Item_PartsIcon(Clone)/", UP = "UI_PartsUp/Item_PartsIcon(Clone)/", MAT = "UI_MaterialParts/m_Grid/Item_PartsIcon(Clone)/";

	PartsData Parts { get { return S.Global.partsData; } }
	StringData Strings { get { return S.Global.stringData; } }

	/// <summary>
	/// Puts part item into inventory slot inven at zero coin cost, with the XP the parts table
	/// gives that item.
	/// </summary>
	void Give(int inven, int item) { Save.RandomParts_Coin(0, inven, item, Parts.GetXP(item)); }

	// The texts of every active label on that path, in screen order.
	static string[] Labels(string path)
	{
		// Objects inactive in the hierarchy are skipped, so a hidden label drops out of the array,
		// while an active label with no text gives "".
		return Engine.Objects.Where(g => g.activeInHierarchy && Session.Path(g.transform).EndsWith(path)).Select(g => g.GetComponent<UILabel>().text).ToArray();
	}

	[Fact]
	public void PartsScreenShowsTheSlotsOfTheLevelAndEveryPartWithItsOwner()
	{
		StartAt("8.GunEdit");
		Give(0, 3); Give(1, 12); Give(2, 45);
		// The owners expected below are Valery for the first part, character 2's name for the
		// second and a blank for the third, with only one level in the upper slots.
		Save.PartsEquip(0, 0, 0);
		Save.PartsEquip(1, 0, 1);
		Load("8.GunEdit");
		Assert.Equal(new[] { "Lv 3", "Lv 2", "Lv 5" }, Labels(DOWN + "m_txtLevel"));
		Assert.Equal(new[] { Parts.GetName(3), Parts.GetName(12), Parts.GetName(45) }, Labels(DOWN + "m_txtName"));
		Assert.Equal(new[] { "Valery", S.Global.charData.GetName(2), "" }, Labels(DOWN + "m_txtUseCharName"));
		Assert.Equal("out_parts_icon1", Find(DOWN + "m_sprIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { "Lv 3" }, Labels(UP + "m_txtLevel"));
		// At the starting level both extra mount slots are locked; level 15 removes the first lock
		// and level 30 the second.
		Assert.NotNull(Find("m_img15SlotLock"));
		Assert.NotNull(Find("m_img30SlotLock"));

		RaiseTo(0, 15);
		Load("8.GunEdit");
		Assert.Null(Find("m_img15SlotLock"));
		Assert.NotNull(Find("m_img30SlotLock"));
		RaiseTo(0, 30);
		Load("8.GunEdit");
		Assert.Null(Find("m_img30SlotLock"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PopupMountsUnmountsSellsAndTakesThePartToSynthesis()
	{
		StartAt("8.GunEdit");
		Give(0, 12); Give(1, 45);
		Load("8.GunEdit");
		// "#n" picks the n-th matching tile, counting from 1; here that is the tile of part 12.
		Do("click " + DOWN + "m_btnSlot#1");
		Assert.Equal(Parts.GetDes1(12), Text("Panel_PartsPopup(Clone)/m_txtDes1"));
		// An unmounted part offers Mount and no UnMount; the mounted part opened from the upper
		// slot offers the reverse.
		Assert.Null(Find("m_btnUnMount"));
		Do("click m_btnMount");
		Assert.Null(Find<Panel_PartsPopup>());
		Assert.Equal(0, Save.GetGunPartsChar(0, 0));
		Assert.Equal(new[] { "Valery", "" }, Labels(DOWN + "m_txtUseCharName"));
		Assert.Equal(new[] { "Lv 2" }, Labels(UP + "m_txtLevel"));
		// Mounting a level 2 part clears the level 2 mount quest but leaves the level 5 one at 0.
		Assert.Equal(1, Save.GetMainQuest((int)eMainQuest.NormalPartsMount_Lv2));
		Assert.Equal(0, Save.GetMainQuest((int)eMainQuest.NormalPartsMount_Lv5));

		Do("click " + UP + "m_btnSlot");
		Assert.Null(Find("m_btnMount"));
		Do("click m_btnUnMount");
		// -1 in GetGunPartsChar means the slot is empty; the upper level label disappears and both
		// owner labels go blank.
		Assert.Equal(-1, Save.GetGunPartsChar(0, 0));
		Assert.Empty(Labels(UP + "m_txtLevel"));
		Assert.Equal(new[] { "", "" }, Labels(DOWN + "m_txtUseCharName"));

		int coin = Save.coin;
		Do("click " + DOWN + "m_btnSlot#2");
		Do("click m_btnSell");
		// Selling pays the part's table cost and sets its item id to 0, so part 45 leaves and only
		// the Lv 2 part 12 remains in the grid.
		Assert.Equal(coin + Parts.GetCost(45), Save.coin);
		Assert.Equal(0, Save.GetGunPartsInven(0, 1));
		Assert.Equal(new[] { "Lv 2" }, Labels(DOWN + "m_txtLevel"));

		Do("click " + DOWN + "m_btnSlot");
		Do("click m_btnSynthesis");
		// Half a second of frames lets the scene change finish before the level is checked.
		S.Frames(0.5f);
		Assert.Equal("9.PartsSynthesis", S.Level);
		Assert.Equal("Lv 2", Text("UI_BaseParts/m_txtLevel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RandomDrawPaysPlaysTheMachineStoresThePartAndReturnsToTheParts()
	{
		StartAt("8.GunEdit");
		int coin = Save.coin;
		Do("click m_btnRandomParts");
		// A low draw costs 1000 coins and a high draw 20 jewels; the weighted test later charges
		// the same amounts per draw.
		Assert.Equal("1000", Text("m_txtLowCost"));
		Assert.Equal("20", Text("m_txtHighCost"));
		Do("click m_btnLowRandom");
		S.Frames(0.3f);
		Assert.Equal("10.PartsRandom", S.Level);
		// The drawn id lands in row 0 of slot 0 and its XP in row 1, and the coins are taken
		// before the machine scene plays.
		int item = Save.GetGunPartsInven(0, 0);
		Assert.Equal(coin - 1000, Save.coin);
		Assert.Equal(Parts.GetXP(item), Save.GetGunPartsInven(1, 0));
		// The machine's timeline, counting the 0.3 s already run: no clip yet, "Start" by 1.4 s
		// with no icon, the part icon by 2.9 s and the result popup by 5.4 s.
		Assert.Null(Find<SmoothMoves.BoneAnimation>().lastClip);
		S.Frames(1.1f);
		Assert.Equal("Start", Find<SmoothMoves.BoneAnimation>().lastClip);
		Assert.Null(Find("m_trsPartsPos/Item_PartsIcon(Clone)"));
		S.Frames(1.5f);
		Assert.Equal(Parts.GetName(item), Text("m_trsPartsPos/Item_PartsIcon(Clone)/m_txtName"));
		Assert.Null(Find<Panel_RandomPopUp>());
		S.Frames(2.5f);
		Assert.Equal(Parts.GetName(item), Text("Panel_RandomPopUp(Clone)/m_txtName"));
		Do("click m_btnSave");
		Assert.Equal("8.GunEdit", S.Level);
		S.Frames(0.2f);
		Assert.Equal(new[] { Parts.GetName(item) }, Labels(DOWN + "m_txtName"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SynthesisListsFreeMaterialsPaysAndRaisesThePart()
	{
		StartAt("8.GunEdit");
		Give(0, 1); Give(1, 2); Give(2, 11);
		// Mounting the third part keeps it out of the material list, so with part 1 as the base,
		// only part 2 is offered.
		Save.PartsEquip(0, 0, 2);
		Load("8.GunEdit");
		Do("click " + DOWN + "m_btnSlot#1");
		Do("click m_btnSynthesis");
		S.Frames(0.5f);
		Assert.Equal(new[] { Parts.GetName(2) }, Labels(MAT + "m_txtName"));
		Do("click " + MAT + "m_btnSlot");
		Assert.Equal("60", Text("m_txtSynthesisCost"));
		Assert.NotNull(Find(MAT + "m_objMaterialsMart"));
		int coin = Save.coin;
		// One material costs 60 coins here; the base becomes item 2 with 200 XP and the material's
		// slot is emptied.
		Do("click UI_BaseParts/m_btnSynthesis");
		Assert.Equal(coin - 60, Save.coin);
		Assert.Equal(2, Save.GetGunPartsInven(0, 0));
		Assert.Equal(200, Save.GetGunPartsInven(1, 0));
		Assert.Equal(0, Save.GetGunPartsInven(0, 1));
		Assert.Empty(Labels(MAT + "m_txtName"));
		S.Frames(1f);
		Assert.Equal("Lv 2", Text("UI_BaseParts/m_txtLevel"));
		// After the one-second fill animation the bar stands at 100 out of 150 for Lv 2.
		Assert.Equal(100f / 150f, Find<UI_BaseParts>().m_prgEXP.value, 3);
		Do("click m_btnBack");
		S.Frames(0.3f);
		Assert.Equal("8.GunEdit", S.Level);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MountIsRefusedForASameSkillAndForFullSlotsWhichGrowAtLevels15And30()
	{
		StartAt("8.GunEdit");
		// Tile n holds inventory index n - 1; part 2 shares a skill with the mounted part 1, and
		// the other parts are accepted until the slots run out.
		int[] items = { 1, 2, 11, 21, 31, 45 };
		for (int i = 0; i < items.Length; i++) Give(i, items[i]);
		Load("8.GunEdit");
		Mount(1, null);
		Mount(2, Strings.GetPartsMountSame());
		Mount(3, null);
		Mount(4, null);
		// Three slots are full at the starting level, so a fourth part is refused; level 15 gives
		// a fourth slot and level 30 a fifth.
		Mount(5, Strings.GetPartsMountFull());
		RaiseTo(0, 15);
		Load("8.GunEdit");
		Mount(5, null);
		Mount(6, Strings.GetPartsMountFull());
		RaiseTo(0, 30);
		Load("8.GunEdit");
		Mount(6, null);
		// Slots 0 to 4 must hold inventory indexes 0, 2, 3, 4 and 5, the tiles 1, 3, 4, 5 and 6
		// that were mounted, in order.
		Assert.Equal(new[] { 0, 2, 3, 4, 5 }, Enumerable.Range(0, 5).Select(j => Save.GetGunPartsChar(0, j)));
		Assert.Equal(1, Save.GetMainQuest((int)eMainQuest.NormalPartsMount_Lv5));

		int coin = Save.coin;
		Do("click " + DOWN + "m_btnSlot#1");
		Do("click m_btnSell");
		// Selling a mounted part also frees its slot, so only 4 of the 5 upper levels remain.
		Assert.Equal(-1, Save.GetGunPartsChar(0, 0));
		Assert.Equal(coin + Parts.GetCost(1), Save.coin);
		Assert.Equal(4, Labels(UP + "m_txtLevel").Length);
		Assert.Empty(Engine.Errors);
	}

	void Mount(int tile, string refusal)
	{
		// Counts the filled slots before the click; a mount must add one, while a refusal must
		// show its box and add none, and then both the box and the popup are closed so the next
		// tile can be clicked.
		int before = Enumerable.Range(0, 5).Count(j => Save.GetGunPartsChar(0, j) >= 0);
		Do("click " + DOWN + "m_btnSlot#" + tile);
		Do("click m_btnMount");
		Assert.Equal(refusal, MsgBox());
		Assert.Equal(before + (refusal == null ? 1 : 0), Enumerable.Range(0, 5).Count(j => Save.GetGunPartsChar(0, j) >= 0));
		if (refusal == null) return;
		Do("click m_btnOK");
		Do("click Panel_PartsPopup(Clone)/m_btnExit");
	}

	[Fact]
	public void RandomIsRefusedWithTooLittleMoneyOrAFullInventory()
	{
		StartAt("8.GunEdit");
		// Leaves 999 coins and 19 jewels, one short of the 1000 and 20 that the two draws cost.
		Save.UpgradeGunCost(Save.coin - 999);
		Save.GunAbilityLock(Save.jewel - 19);
		Do("click m_btnRandomParts");
		Do("click m_btnLowRandom");
		Assert.Equal(Strings.GetPurchaseCoinBox(), MsgBox());
		Do("click m_btnOK");
		Assert.NotNull(Find<Panel_CoinPurchase>());
		Do("click Panel_CoinPurchase(Clone)/m_btnExit");
		Do("click m_btnHighRandom");
		Assert.Equal(Strings.GetPurchaseJewelBox(), MsgBox());
		Do("click m_btnOK");
		Assert.NotNull(Find<Panel_JewelPurchase>());
		// The jewel purchase panel keeps the parts screen, and no coins are spent.
		S.Frames(0.5f);
		Assert.Equal("8.GunEdit", S.Level);
		Assert.Equal(999, Save.coin);

		Do("click Panel_JewelPurchase(Clone)/m_btnExit");
		Do("click Panel_RandomParts(Clone)/m_btnExit");
		// Filling all MaxPartsInven slots makes the draw button refuse before its panel opens.
		for (int i = 0; i < S.Global.MaxPartsInven; i++) Give(i, 1);
		Do("click m_btnRandomParts");
		Assert.Equal(Strings.GetPartsInvenFulll(), MsgBox());
		Assert.Null(Find<Panel_RandomParts>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DuringTheTutorialTheLowDrawIsFreeEvenWithTooFewCoins()
	{
		Start();
		// Start alone does not pass the tutorial, so the low draw must go through with only 10
		// coins and leave them untouched.
		Save.UpgradeGunCost(Save.coin - 10);
		Load("8.GunEdit");
		Do("click m_btnRandomParts");
		Do("click m_btnLowRandom");
		S.Frames(0.5f);
		Assert.Equal("10.PartsRandom", S.Level);
		Assert.Equal(10, Save.coin);
		PartsRandomData table = S.Global.partsrandomData;
		// Row 0 of the random table is skipped here, as in the weighted test; the drawn part must
		// come from some Low row.
		Assert.Contains(Enumerable.Range(1, table.GetLength() - 1), i => table.GetType(i) == (int)ePartsRandom.Low && table.GetPartsIndex(i) == Save.GetGunPartsInven(0, 0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DrawIsWeightedByTheGradesRowsAndFillsTheFirstFreeSlot()
	{
		StartAt("8.GunEdit");
		// Slot 0 stays filled, so each draw must fill slot 1, the first free one;
		// UsePartsMaterials(1) empties it again for the next draw.
		Give(0, 1);
		PartsRandomData table = S.Global.partsrandomData;
		foreach (ePartsRandom grade in new[] { ePartsRandom.Low, ePartsRandom.High })
		{
			var weight = new Dictionary<int, int>();
			for (int i = 1; i < table.GetLength(); i++)
				if (table.GetType(i) == (int)grade) weight[Parts.GetLevel(table.GetPartsIndex(i))] = weight.GetValueOrDefault(Parts.GetLevel(table.GetPartsIndex(i))) + table.GetChance(i);
			var drawn = new List<int>();
			int coin = Save.coin, jewel = Save.jewel;
			for (int n = 0; n < DRAWS; n++)
			{
				User.m_ePartsRandom = grade;
				// Loading the draw scene directly still charges for each draw, as the coin and
				// jewel totals checked after the loop require.
				Application.LoadLevel("10.PartsRandom");
				S.Frames(0.1f);
				int item = Save.GetGunPartsInven(0, 1);
				Assert.Contains(Enumerable.Range(1, table.GetLength() - 1), i => table.GetType(i) == (int)grade && table.GetPartsIndex(i) == item);
				drawn.Add(Parts.GetLevel(item));
				Save.UsePartsMaterials(1);
			}
			Assert.Equal(1, Save.GetGunPartsInven(0, 0));
			Assert.Equal(grade == ePartsRandom.Low ? coin - DRAWS * 1000 : coin, Save.coin);
			Assert.Equal(grade == ePartsRandom.High ? jewel - DRAWS * 20 : jewel, Save.jewel);
			foreach (var w in weight)
				Assert.InRange(drawn.Count(l => l == w.Key) / (float)DRAWS, w.Value / (float)weight.Values.Sum() - 0.1f, w.Value / (float)weight.Values.Sum() + 0.1f);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SynthesisWalksTheLevelsUpToTheTopAndRefusesNoMaterialsTooFewCoinsAndTheTop()
	{
		StartAt("8.GunEdit");
		// Part 1 is the base and the four part 10 tiles are the materials.
		for (int i = 0; i < 5; i++) Give(i, i == 0 ? 1 : 10);
		Load("8.GunEdit");
		Do("click " + DOWN + "m_btnSlot#1");
		Do("click m_btnSynthesis");
		S.Frames(0.5f);
		Do("click UI_BaseParts/m_btnSynthesis");
		Assert.Equal(Strings.GetPartsNotMaterials(), MsgBox());
		Do("click m_btnOK");
		Do("click " + MAT + "m_btnSlot#1");
		// A second click on the same material deselects it, so the cost and the added XP fall back
		// to 0.
		Do("click " + MAT + "m_btnSlot#1");
		Assert.Equal("0", Text("m_txtSynthesisCost"));
		Assert.Equal(0, User.m_iSynthesisAddExp);

		// With 100 coins left, one material costs 300, so the synthesis is refused and the base
		// stays at item 1.
		Save.UpgradeGunCost(Save.coin - 100);
		Do("click " + MAT + "m_btnSlot#1");
		Assert.Equal("300", Text("m_txtSynthesisCost"));
		Do("click UI_BaseParts/m_btnSynthesis");
		Assert.Equal(Strings.GetPurchaseCoinBox(), MsgBox());
		Assert.Equal(1, Save.GetGunPartsInven(0, 0));
		Do("click m_btnOK");
		Do("click Panel_CoinPurchase(Clone)/m_btnExit");

		// 100 + 1100 = 1200 coins, minus 300, leaves 900, and the base jumps to item 6; the last
		// three materials then cost all 900 and bring it to item 10.
		Save.DayGift(1100, 0);
		Do("click UI_BaseParts/m_btnSynthesis");
		Assert.Equal(900, Save.coin);
		Assert.Equal(6, Save.GetGunPartsInven(0, 0));
		Assert.Equal(Parts.GetXP(6), Save.GetGunPartsInven(1, 0));
		for (int i = 1; i <= 3; i++) Do("click " + MAT + "m_btnSlot#" + i);
		Do("click UI_BaseParts/m_btnSynthesis");
		Assert.Equal(0, Save.coin);
		Assert.Equal(10, Save.GetGunPartsInven(0, 0));
		Assert.Equal(Parts.GetXP(10), Save.GetGunPartsInven(1, 0));
		Assert.Empty(Labels(MAT + "m_txtName"));
		S.Frames(5f);
		Assert.Equal("Lv 10", Text("UI_BaseParts/m_txtLevel"));
		// At the top level the XP bar reads 0.
		Assert.Equal(0f, Find<UI_BaseParts>().m_prgEXP.value);
		Do("click UI_BaseParts/m_btnSynthesis");
		Assert.Equal(Strings.GetPartsLevelMax(), MsgBox());

		Load("8.GunEdit");
		// On the parts screen a top-level part is refused at the synthesis button itself, and the
		// scene stays.
		Do("click " + DOWN + "m_btnSlot");
		Do("click m_btnSynthesis");
		Assert.Equal(Strings.GetPartsLevelMax(), MsgBox());
		S.Frames(0.5f);
		Assert.Equal("8.GunEdit", S.Level);
		Assert.Empty(Engine.Errors);
	}
}
