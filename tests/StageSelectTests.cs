// Stage select: modes, maps, stages, tickets, Hell Gate start and loading into play.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the stage select scene. It checks what each mode shows, and which stages and maps
/// StageClear results open. It checks how starting a stage or Hell Gate spends a ticket and fills
/// User before the InGame load. It also checks how the gift timer refills tickets. Play captures
/// the loading panel before the frame that replaces the scene, so its tip can still be read.
/// GiftTimeAgo rewinds User.m_iTicketGiftTime against the wall clock and lets a short wait run so
/// the scene recomputes tickets and the countdown. Reload makes direct changes to Save and User
/// visible.
/// </summary>
public class StageSelectTests : GameTest
{
	string Str(int id) { return S.Global.localData.GetString(id); }

	void Reload() { Load("6.StageSelect"); }

	// Clicks a start button and runs the frame in which the loading screen starts the game.
	Panel_Loading Play(string button)
	{
		UICamera.Click(Find(button));
		// The panel is found before the frame runs, because that frame starts the game and the
		// panel is no longer reachable through Find.
		Panel_Loading loading = Find<Panel_Loading>();
		S.Frames(0.1f);
		return loading;
	}

	[Fact]
	public void ModesShowTheirCardsAndTheWorldMapPicksAndSavesAnOpenMap()
	{
		StartAt("6.StageSelect");
		// At first only the story card is shown.
		Assert.True(Find("StoryMode") != null && Find("HellGateMode") == null && Find("WorldMapMode") == null);
		Do("click Story");
		Assert.Equal("Chapter01_intro", Find<Panel_MapInfo>().m_sprMap.spriteName);
		Assert.Equal(Str(1132), Text("m_txtStageName"));

		Do("click HellGate");
		Assert.NotNull(Find<Panel_HellGateInfo>());
		Assert.NotNull(Find("HellGateInfo"));
		Assert.Equal(Str(1138), Text("m_txtStageName"));
		// The Hell Gate card closes itself within 3 s and takes the map info panel with it.
		Do("wait 3");
		Assert.Null(Find<Panel_HellGateInfo>());
		Assert.Null(Find<Panel_MapInfo>());

		// Clearing stage index 15 of map 0 (the sixteenth stage) with C opens Map2.
		Save.StageClear(0, 15, (int)eRANK.C, 0, 0);
		Reload();
		Do("click WorldMap");
		Assert.Null(Find("StoryMode"));
		Assert.True(Find("Map1").GetComponent<UIToggle>().value);
		Assert.NotNull(Find("Map2"));
		Do("click Map2");
		Assert.Equal(2, User.m_iSelectMapIndex);
		// Field 6 of the comma-separated system data stores the selected map.
		Assert.Equal("2", PlayerPrefs.GetString("gfgsystemdata").Split(',')[6]);
		Assert.Equal(Str(1133), Find<Panel_MapInfo>().m_txtMapTitle.text);
		Do("wait 0.3");
		Assert.Equal(0, User.m_iSelectStage);
		Assert.NotNull(Find("StoryMode"));
		Assert.Equal(Str(1133), Text("m_txtStageName"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StageWithATicketLoadsThatStageAndWithoutOneOffersTickets()
	{
		StartAt("6.StageSelect");
		Panel_Loading loading = Play("Stage1");
		Assert.Equal("InGame", S.Level);
		TipData tips = S.Global.tipData;
		// Range(1, Length - 1) yields ids 1 to Length - 1, so tip 0 is never expected.
		Assert.Contains(loading.m_txtTip.text, Enumerable.Range(1, tips.GetLength() - 1).Select(tips.GetDes));
		Assert.False(string.IsNullOrEmpty(loading.m_txtTip.text));
		Assert.Equal(1, User.m_iStageIndex);
		Assert.Equal(1, User.m_iSelectMapIndex);
		Assert.Equal(eGameMode.Stage, User.m_eGameMode);
		Assert.Equal(1, User.m_iPlayNum);
		Assert.Equal(User.m_iRValue, User.m_iTScore);
		// One ticket is spent, 10 → 9.
		Assert.Equal(9, Save.ticket);
		Assert.Empty(Engine.Errors);

		Reload();
		Save.UseTicket(9);
		Do("click Stage1");
		Assert.Equal("6.StageSelect", S.Level);
		Assert.Equal(S.Global.stringData.GetPurchaseTicketBox(), MsgBox());
		Do("click m_btnOK");
		Assert.NotNull(Find<Panel_TicketPurchase>());
	}

	[Fact]
	public void HellGateStartSpendsATicketAndLoadsHellGateModeAndWithoutOneOffersTickets()
	{
		StartAt("6.StageSelect");
		// Hell Gate resets the stage index to 0 and starts at wave 1, whatever value the index
		// held before.
		User.m_iStageIndex = 5;
		Do("click HellGate");
		Play("m_btnStartWave");
		Assert.Equal("InGame", S.Level);
		Assert.Equal(eGameMode.HellGate, User.m_eGameMode);
		Assert.Equal(0, User.m_iStageIndex);
		Assert.Equal(1, User.m_iWaveNum);
		Assert.Equal(9, Save.ticket);

		Reload();
		Save.UseTicket(9);
		Do("click HellGate");
		Do("click m_btnStartWave");
		Assert.Equal("6.StageSelect", S.Level);
		Assert.Equal(S.Global.stringData.GetPurchaseTicketBox(), MsgBox());
	}

	// Sets the last ticket gift that many seconds back, early in a wall-clock second so a frame stays within it.
	void GiftTimeAgo(int seconds)
	{
		while (DateTime.Now.Millisecond > 400) Thread.Sleep(20);
		// Staying in the first 400 ms of a second keeps the 0.1 s wait from crossing into the next
		// second, which would shift the countdown by one.
		User.m_iTicketGiftTime = User.UnixTimeStampFromDateTime(DateTime.Now) - seconds;
		Do("wait 0.1");
	}

	[Fact]
	public void TicketCounterGivesATicketEachDelayAndThePurchaseButtonOpensTheTicketPanel()
	{
		StartAt("6.StageSelect");
		Assert.Equal("+ 10", Text("m_txtTicketNum"));
		Assert.Equal("00:00", Text("m_txtTicketTime"));
		Save.UseTicket(3);
		// One whole delay plus 20 s adds one ticket (7 → 8) and leaves the delay minus 20 s on the
		// countdown; 01:40 holds for a two-minute delay.
		GiftTimeAgo(Save.ticket_gift_delay * 60 + 20);
		Assert.Equal(8, Save.ticket);
		Assert.Equal("+ 08", Text("m_txtTicketNum"));
		Assert.Equal("01:40", Text("m_txtTicketTime"));
		Do("click m_btnPurchase");
		Assert.NotNull(Find<Panel_TicketPurchase>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReviewPromptAtTheFourthPlayLaterComesBackYesPaysAndOpensTheStore()
	{
		StartAt("6.StageSelect");
		// The prompt appears only after the fourth play, never earlier.
		for (int i = 0; i < 4; i++)
		{
			Assert.Null(Find<Panel_ReviewEvent>());
			Play("Stage1");
			Reload();
		}
		Assert.Equal(S.Global.stringData.GetReviewEvent(), Find<Panel_ReviewEvent>().m_txtMsg.text);
		Do("click m_btnLater");
		Assert.Null(Find<Panel_ReviewEvent>());
		Reload();
		int grenades = Save.GetShopItem(0);
		// Yes grants 5 grenades, sets review_event to 1 and opens the store page; a set
		// review_event keeps the prompt away.
		Do("click m_btnYes");
		Assert.Null(Find<Panel_ReviewEvent>());
		Assert.Equal(grenades + 5, Save.GetShopItem(0));
		Assert.Equal(1, Save.review_event);
		Assert.Equal("market://details?id=game", Engine.OpenedUrl);
		Reload();
		Assert.Null(Find<Panel_ReviewEvent>());
	}

	[Fact]
	public void ReviewNoRecordsTheEventWithoutReward()
	{
		StartAt("6.StageSelect");
		// Setting the play count directly is enough to raise the prompt on reload.
		User.m_iPlayNum = 4;
		Reload();
		int grenades = Save.GetShopItem(0);
		Do("click m_btnNo");
		Assert.Equal(1, Save.review_event);
		Assert.Equal(grenades, Save.GetShopItem(0));
		Assert.Null(Engine.OpenedUrl);
		Reload();
		Assert.Null(Find<Panel_ReviewEvent>());
	}

	[Fact]
	public void BackShopBackKeyAndTheCoinAndJewelButtons()
	{
		StartAt("6.StageSelect");
		Do("click m_btnBack");
		Do("wait 0.3");
		Assert.Equal("3.Ranking", S.Level);
		Reload();
		Do("click m_btnShop");
		Do("wait 0.3");
		Assert.Equal("5.Shop", S.Level);
		Reload();
		Do("key escape");
		Do("wait 0.3");
		Assert.Equal("3.Ranking", S.Level);
		Reload();
		Do("click m_btnCoinPurchase");
		Assert.NotNull(Find<Panel_CoinPurchase>());
		Do("click m_btnJewelPurchase");
		Assert.NotNull(Find<Panel_JewelPurchase>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DuringTheTutorialStagesAreFreeHellGateShowsNoCardAndBackAsksToQuit()
	{
		// Start without StartAt leaves the tutorial running: Hell Gate shows no card, escape asks
		// to quit, and Stage1 costs no ticket.
		Start();
		Load("6.StageSelect");
		Do("click HellGate");
		Assert.Null(Find<Panel_HellGateInfo>());
		Do("key escape");
		Assert.Equal(S.Global.stringData.GetGameExit(), MsgBox());
		Assert.Equal("6.StageSelect", S.Level);
		Do("click Story");
		Play("Stage1");
		Assert.Equal("InGame", S.Level);
		Assert.Equal(10, Save.ticket);
	}

	[Fact]
	public void StageOpensOnceThePreviousStageOfTheSameMapIsClearedBetterThanF()
	{
		StartAt("6.StageSelect");
		Assert.True(Find("Stage1").GetComponent<UIButton>().isEnabled);
		Assert.False(Find("Stage2").GetComponent<UIButton>().isEnabled);
		Assert.Null(Find("Stage1/m_sprRank"));

		Save.StageClear(0, 0, (int)eRANK.F, 0, 0);
		Reload();
		Assert.False(Find("Stage2").GetComponent<UIButton>().isEnabled);
		// An F rank is shown but opens nothing; later clears keep the better rank, so B stays
		// after C.
		Assert.Equal("out_stage_rankf", Find("Stage1/m_sprRank").GetComponent<UISprite>().spriteName);

		Save.StageClear(0, 0, (int)eRANK.B, 0, 0);
		Save.StageClear(0, 0, (int)eRANK.C, 0, 0);
		Save.StageClear(0, 15, (int)eRANK.S, 0, 0);
		Reload();
		Assert.True(Find("Stage2").GetComponent<UIButton>().isEnabled);
		Assert.False(Find("Stage3").GetComponent<UIButton>().isEnabled);
		Assert.Equal("out_stage_rankb", Find("Stage1/m_sprRank").GetComponent<UISprite>().spriteName);

		Do("click WorldMap");
		Do("click Map2");
		Do("wait 0.5");
		// Ranks and openings are per map: map 2 has nothing cleared, and Play there records map 2
		// with stage index 1.
		Assert.False(Find("Stage2").GetComponent<UIButton>().isEnabled);
		Assert.Null(Find("Stage1/m_sprRank"));
		Play("Stage1");
		Assert.Equal(2, User.m_iSelectMapIndex);
		Assert.Equal(1, User.m_iStageIndex);
	}

	[Fact]
	public void MapOpensOnceStageSixteenOfThePreviousMapIsClearedBetterThanF()
	{
		StartAt("6.StageSelect");
		Save.StageClear(0, 14, (int)eRANK.S, 0, 0);
		// F on the sixteenth stage keeps the next map closed, even with S on the fifteenth.
		Save.StageClear(0, 15, (int)eRANK.F, 0, 0);
		Reload();
		Do("click WorldMap");
		Assert.NotNull(Find("Map1"));
		Assert.Null(Find("Map2"));

		Save.StageClear(0, 15, (int)eRANK.C, 0, 0);
		// Map 2's clear opens Map4 without Map3, so each map depends only on the map before it.
		Save.StageClear(2, 15, (int)eRANK.A, 0, 0);
		Reload();
		Do("click WorldMap");
		Assert.NotNull(Find("Map2"));
		Assert.Null(Find("Map3"));
		Assert.NotNull(Find("Map4"));
		Do("click Map1");
		Assert.Null(Find<Panel_MapInfo>());
	}

	[Fact]
	public void TicketGiftCountsWholeDelaysCapsAtTenAndCountsDownToTheNextTicket()
	{
		StartAt("6.StageSelect");
		Save.UseTicket(6);
		// Three whole delays plus 50 s add three tickets: 4 → 7.
		GiftTimeAgo(Save.ticket_gift_delay * 60 * 3 + 50);
		Assert.Equal(7, Save.ticket);
		Save.UseTicket(1);
		// One second short of a delay adds nothing and leaves 00:01.
		GiftTimeAgo(Save.ticket_gift_delay * 60 - 1);
		Assert.Equal(6, Save.ticket);
		Assert.Equal("00:01", Text("m_txtTicketTime"));
		GiftTimeAgo(30);
		Assert.Equal("01:30", Text("m_txtTicketTime"));
		GiftTimeAgo(Save.ticket_gift_delay * 60 * 9);
		Assert.Equal(Save.max_ticket_gift, Save.ticket);
		Assert.Equal("00:00", Text("m_txtTicketTime"));
		// At the cap no ticket is added and the gift time moves to now, so the countdown stays at
		// 00:00.
		GiftTimeAgo(600);
		Assert.Equal(Save.max_ticket_gift, Save.ticket);
		Assert.True(User.UnixTimeStampFromDateTime(DateTime.Now) - User.m_iTicketGiftTime < 2);
	}
}
