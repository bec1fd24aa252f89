// The shop ("5.Shop") and every purchase: items, random box, coins, tickets, jewels.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the shop scene through the GameTest helpers and checks each purchase path against the
/// game's data tables and Save. Battle items and the random box spend coins directly. The coin and
/// ticket panels spend jewels only after a confirm box. Jewel packs go through GoogleIABManager's
/// events, which StorePays rewires by reflection so the server verification and consumption that
/// follow a paid answer can be watched. ShopWith patches the serialized save bytes and restarts,
/// which reaches the too-few-coins and too-few-jewels branches. The server's Uses list records each
/// spend.
/// </summary>
public class ShopTests : GameTest
{
	// Byte offset of the coin count in the save (4-byte header, then 273 ints before it; jewels follow).
	const int COIN = 4 + 4 * (3 + 10 * 7 + 40 + 160);

	// Reboots into the shop with a save holding these coins and jewels.
	void ShopWith(int coin, int jewel)
	{
		// Starting the shop first gives a loaded save to serialize; its bytes are then patched in
		// place.
		StartAt("5.Shop");
		byte[] save = Save.Serialize();
		BitConverter.GetBytes(coin).CopyTo(save, COIN);
		BitConverter.GetBytes(jewel).CopyTo(save, COIN + 4);
		// The patched bytes are stored as Base64 under the key gfguserdata, so the restart on the
		// next line loads these amounts instead of setting them in memory.
		PlayerPrefs.SetString("gfguserdata", Convert.ToBase64String(save));
		Start();
		Load("5.Shop");
	}

	[Fact]
	public void BattleItemsCostShopCoinsAndAreSavedAndTooFewCoinsLeadsToTheCoinPanel()
	{
		StartAt("5.Shop");
		// Buttons and costs count from 1 while save slots count from 0, so button 3 and cost 3
		// match slot 2.
		int coin = Save.coin, armor = Save.GetShopItem(2);
		Do("click m_rtnItem3");
		Assert.Equal(S.Global.shopitemData.GetCost(3).ToString(), Text("m_txtPruchaseCost"));
		Do("click m_btnPurchase");
		Assert.Equal(coin - S.Global.shopitemData.GetCost(3), Save.coin);
		Assert.Equal((armor + 1).ToString(), Text("m_txtItemNum3"));
		// Restarting reads the count back from the stored save, which proves the purchase was
		// written and not only displayed.
		Start();
		Assert.Equal(armor + 1, Save.GetShopItem(2));

		// With 100 coins, item 4 fails with the coin-box message and changes neither coins nor
		// stock, and OK then opens the coin panel.
		ShopWith(100, 0);
		Do("click m_rtnItem4");
		Do("click m_btnPurchase");
		Assert.Equal(S.Global.stringData.GetPurchaseCoinBox(), MsgBox());
		Assert.Equal(100, Save.coin);
		Assert.Equal(0, Save.GetShopItem(3));
		Do("click m_btnOK");
		Assert.Null(MsgBox());
		Assert.NotNull(Find<Panel_CoinPurchase>());
	}

	[Fact]
	public void RandomBoxAnimatesThenShowsTheWonItemAndRetryBuysAgainAndTheItemKeepsItsIcon()
	{
		StartAt("5.Shop");
		int coin = Save.coin, cost = S.Global.shopitemData.GetCost(6);
		Do("click m_rtnItem6");
		Do("click m_btnPurchase");
		Assert.Equal(coin - cost, Save.coin);
		// During the roll, both the purchase and retry buttons are hidden, so no second buy can
		// start until the animation ends.
		Assert.Null(Find("m_btnPurchase"));
		Assert.Null(Find("m_btnRetry"));
		Assert.StartsWith("out_shop_randomani", Sprite("m_sprRandomAni"));
		S.Frames(1.5f);
		Assert.Equal("out_shop_randomicon", Sprite("m_sprRandomAni"));
		Assert.NotNull(Find("m_btnRetry"));
		// random_item counts from 0 while descriptions count from 1, hence the +1; the range 0–5
		// allows six outcomes.
		Assert.InRange(Save.random_item, 0, 5);
		Assert.Equal(S.Global.randomitemData.GetDes(Save.random_item + 1), Text("m_txtItemDes"));
		string icon = Sprite("m_sprRandomIcon");
		Assert.Equal(icon, Sprite("m_sprChoiceIcon"));

		Do("click m_btnRetry");
		Assert.Equal(coin - 2 * cost, Save.coin);
		S.Frames(1.5f);
		icon = Sprite("m_sprRandomIcon");
		// Choosing item 1 changes only the chosen icon; the random icon keeps the last win, even
		// after the shop reloads.
		Do("click m_rtnItem1");
		S.Frames(0.5f);
		Assert.Equal(icon, Sprite("m_sprRandomIcon"));
		Assert.Equal("out_shop_granadeicon", Sprite("m_sprChoiceIcon"));
		Load("5.Shop");
		Assert.Equal(icon, Sprite("m_sprRandomIcon"));
	}

	[Fact]
	public void CoinPanelSellsRowFivePacksForJewelsAndTooFewJewelsLeadsToTheJewelPanel()
	{
		StartAt("5.Shop");
		CashItemData cash = S.Global.cashitemData;
		Do("click UIControls_Shop/m_btnCoinPurchase");
		// The coin panel reads row 5 of the cash table, and column N of that row prices button N.
		Assert.Equal(cash.GetSell2(5).ToString(), Text("Panel_CoinPurchase(Clone)/m_txtNum2"));
		Assert.Equal(cash.GetCost5(5).ToString(), Text("Panel_CoinPurchase(Clone)/m_txtCost5"));
		int coin = Save.coin, jewel = Save.jewel;
		// Buying only asks first: the box text begins with the jewel price, and coins stay
		// unchanged until OK.
		Do("click m_btnBuy2");
		Assert.StartsWith(cash.GetCost2(5).ToString(), MsgBox());
		Assert.Equal(coin, Save.coin);
		Do("click m_btnOK");
		Assert.Equal(coin + cash.GetSell2(5), Save.coin);
		Assert.Equal(jewel - cash.GetCost2(5), Save.jewel);

		// One jewel short of pack 1 reaches the jewel-box branch, and coins remain 0 after OK
		// opens the jewel panel.
		ShopWith(0, cash.GetCost1(5) - 1);
		Do("click ShopBGRight/m_btnCoinPurchase");
		Do("click m_btnBuy1");
		Assert.Equal(S.Global.stringData.GetPurchaseJewelBox(), MsgBox());
		Do("click m_btnOK");
		Assert.NotNull(Find<Panel_JewelPurchase>());
		Assert.Equal(0, Save.coin);
	}

	[Fact]
	public void TicketPanelSellsRowOnePacksForJewels()
	{
		StartAt("5.Shop");
		CashItemData cash = S.Global.cashitemData;
		Do("click ShopBGRight/m_btnTicketPurchase");
		// The ticket panel reads row 1 of the same cash table.
		Assert.Equal(cash.GetSell3(1).ToString(), Text("Panel_TicketPurchase(Clone)/m_txtNum3"));
		int ticket = Save.ticket, jewel = Save.jewel;
		Do("click m_btnBuy3");
		Assert.StartsWith(cash.GetCost3(1).ToString(), MsgBox());
		Do("click m_btnOK");
		Assert.Equal(ticket + cash.GetSell3(1), Save.ticket);
		Assert.Equal(jewel - cash.GetCost3(1), Save.jewel);
	}

	[Fact]
	public void JewelPanelListsPacksAndTheUnpaidStandInAddsNoJewels()
	{
		StartAt("5.Shop");
		Do("click UIControls_Shop/m_btnJewelPurchase");
		Assert.Equal("500", Text("m_txtNum4"));
		Assert.Equal("49.99", Text("m_txtCost4"));
		Assert.Equal("85", Text("m_txtBouns3"));
		int jewel = Save.jewel;
		// Without StorePays the store answers unpaid, so the shop shows failure, no server-wait
		// box appears and jewels stay unchanged.
		Do("click m_btnBuy1");
		Assert.Equal(S.Global.stringData.GetPurchaseFail(), MsgBox());
		Assert.False(S.Global.GetServerDelayBox());
		Assert.Equal(jewel, Save.jewel);
	}

	// Test code alone makes the store pay: it answers the stand-in's unpaid answer with a paid purchase of sku.
	static void StorePays(string sku)
	{
		// The events are private static fields, so reflection is needed. Replacing the failure
		// event sends the store's failure answer into the success handler.
		BindingFlags f = BindingFlags.Static | BindingFlags.NonPublic;
		FieldInfo succeeded = typeof(GoogleIABManager).GetField("purchaseSucceededEvent", f);
		typeof(GoogleIABManager).GetField("purchaseFailedEvent", f).SetValue(null, (Action<string>)(e =>
		{
			// The success handler is read when the failure fires, not here, so it calls whatever
			// handler the game has registered by then. Paid also records the purchase, so
			// consumption has something to remove.
			GooglePurchase p = Paid(sku);
			((Action<GooglePurchase>)succeeded.GetValue(null))(p);
		}));
	}

	static GooglePurchase Paid(string sku)
	{
		GooglePurchase p = new GooglePurchase { orderId = "o-" + sku, packageName = "game", productId = sku, purchaseTime = 1, purchaseToken = "t", signature = "s" };
		GoogleIAB.ownedPurchases.Add(p);
		return p;
	}

	[Fact]
	public void APaidPurchaseIsVerifiedByTheServerAddsJewelsAndIsConsumed()
	{
		StartAt("5.Shop");
		Do("click UIControls_Shop/m_btnJewelPurchase");
		int jewel = Save.jewel;
		StorePays("wiz.gfg.proa_50");
		UICamera.Click(Find("m_btnBuy2"));
		// The server-wait box shows during verification and clears within 0.2 s of frames;
		// afterwards button 2's pack has added 50 jewels and has been consumed.
		Assert.True(S.Global.GetServerDelayBox());
		S.Frames(0.2f);
		Assert.False(S.Global.GetServerDelayBox());
		Assert.Equal(S.Global.stringData.GetPurchaseSuccess(), MsgBox());
		Assert.Equal(jewel + 50, Save.jewel);
		Assert.Empty(GoogleIAB.ownedPurchases);
	}

	[Fact]
	public void AnOwnedPurchaseFoundAtIntroIsVerifiedAndConsumed()
	{
		GameServerStandIn server = Server;
		// A new Session boots from scratch. The owned purchase added before its first frames is
		// found at the intro, verified and credited without a shop visit.
		S = new Session();
		Paid("wiz.gfg.proa_100");
		S.Frames(0.5f);
		Assert.Equal("2.Intro", S.Level);
		Assert.Equal(100, Save.jewel);
		Assert.Equal(S.Global.stringData.GetPurchaseSuccess(), MsgBox());
		Assert.Empty(GoogleIAB.ownedPurchases);
	}

	[Fact]
	public void EveryCoinAndJewelSpendIsReportedToTheServer()
	{
		StartAt("5.Shop");
		// Only uses after this count are compared, so traffic from start-up is ignored.
		int before = Server.Uses.Count;
		Do("click m_rtnItem5");
		Do("click m_btnPurchase");
		Do("click m_rtnItem6");
		Do("click m_btnPurchase");
		Do("click ShopBGRight/m_btnCoinPurchase");
		Do("click m_btnBuy1");
		Do("click m_btnOK");
		Do("click ShopBGRight/m_btnTicketPurchase");
		Do("click Panel_TicketPurchase(Clone)/m_btnBuy1");
		Do("click m_btnOK");
		CashItemData cash = S.Global.cashitemData;
		// Each Use holds the currency, the user, a code and the amount. Assert.Equal compares the
		// sequences in order, so the clicks must keep this order.
		var expected = new[]
		{
			new GameServerStandIn.Use("coin", S.Global.user_id, "cs4", S.Global.shopitemData.GetCost(5)),
			new GameServerStandIn.Use("coin", S.Global.user_id, "csr", S.Global.shopitemData.GetCost(6)),
			new GameServerStandIn.Use("cash", S.Global.user_id, "jc", cash.GetCost1(5)),
			new GameServerStandIn.Use("cash", S.Global.user_id, "jt", cash.GetCost1(1)),
		};
		Assert.Equal(expected, Server.Uses.Skip(before));
	}

	[Fact]
	public void NavigationFromTheShop()
	{
		StartAt("5.Shop");
		foreach (var (button, level) in new[] { ("m_btnCharEditScene", "4.CharacterEdit"), ("m_btnGunUpgradeScene", "11.GunUpgrade"),
			("m_btnPartsUpgradeScene", "8.GunEdit"), ("m_btnBack", "3.Ranking"), ("m_btnStart", "6.StageSelect"), ("key escape", "3.Ranking") })
		{
			// Every click leaves the shop, so it is reloaded before each pair; key entries are
			// passed as they stand.
			Load("5.Shop");
			Do(button.StartsWith("key") ? button : "click " + button);
			S.Frames(0.3f);
			Assert.Equal(level, S.Level);
		}
		Load("5.Shop");
		Do("click UIControls_Shop/m_btnCoinPurchase");
		Assert.NotNull(Find<Panel_CoinPurchase>());
		Do("click m_btnExit");
		Do("click UIControls_Shop/m_btnJewelPurchase");
		Assert.NotNull(Find<Panel_JewelPurchase>());
		// Opening the jewel panel after exiting the coin panel leaves no coin panel behind.
		Assert.Null(Find<Panel_CoinPurchase>());
	}

	[Fact]
	public void SaveDataRefusesTooFewJewelsAndAShopPurchaseOnATamperedValueEndsTheGame()
	{
		ShopWith(0, 200);
		Do("click ShopBGRight/m_btnCoinPurchase");
		// Two confirms are queued. The first OK pays pack 5. The second finds too few jewels left
		// and gets the fail box, so the coins hold one pack.
		Do("click m_btnBuy5");
		Do("click m_btnBuy5");
		Do("click m_btnOK");
		Assert.Equal(200 - S.Global.cashitemData.GetCost5(5), Save.jewel);
		Do("click m_btnOK");
		Assert.Equal(S.Global.stringData.GetPurchaseFail(), MsgBox());
		Assert.Equal(S.Global.cashitemData.GetSell5(5), Save.coin);

		// Writing m_iCoin directly makes the next shop purchase show the game-data error. The
		// grenade count stays 10, and the box's exit button is hidden.
		SetSaveField("m_iCoin", 999999);
		Do("click m_btnOK");
		Do("click m_btnPurchase");
		Assert.Equal(S.Global.stringData.GetErrorGameData(), MsgBox());
		Assert.Equal(10, Save.GetShopItem(0));
		Assert.False(Find<MsgBoxOneBtn>().m_btnExit.gameObject.activeSelf);
	}

	[Fact]
	public void PurchaseManagerMapsStoreAndServerProductIdsBothWays()
	{
		StartAt("5.Shop");
		PurchaseManager pm = S.Global.purchaseManager;
		string[] server = { "gfg3", "gfg5", "gfg10", "gfg50", "gfg100" };
		string[] store = { "wiz.gfg.proa_30", "wiz.gfg.proa_50", "wiz.gfg.proa_100", "wiz.gfg.proa_500", "wiz.gfg.proa_1000" };
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(server[i], pm.GetServerProductID(store[i]));
			// PurchaseMsgBox(i) selects pack i and sets its server product id; consumeProduct
			// takes that server id and removes the matching store purchase.
			pm.PurchaseMsgBox(i);
			Assert.Equal(server[i], pm.m_strServerProductID);
			Paid(store[i]);
			pm.consumeProduct(server[i]);
			Assert.Empty(GoogleIAB.ownedPurchases);
		}
		Assert.Equal("", pm.GetServerProductID("other"));
		foreach (string s in store) Paid(s);
		// An unknown store id maps to "", and consuming "" removes all five owned purchases.
		pm.consumeProduct("");
		Assert.Empty(GoogleIAB.ownedPurchases);
	}
}
