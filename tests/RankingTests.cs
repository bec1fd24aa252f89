// The lobby "3.Ranking": friend ranking, daily gift, quests, options, invite and navigation.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RankingTests : GameTest
{
	// Boots past the tutorial, enters the lobby and taps the day gift away if it shows.
	void Lobby()
	{
		StartAt("3.Ranking");
		// The gift panel closes on a 0.1 s touch at screen point 640, 360, as the day gift test
		// shows.
		if (Find<Panel_DayGift>() != null) Do("touch 640 360 0.1");
	}

	static T[] Rows<T>(UIGrid grid) where T : Component
	{
		// Walks the grid's children in transform order; a child without a T gives a null entry.
		return grid.transform.Cast<Transform>().Select(t => t.GetComponent<T>()).ToArray();
	}

	[Fact]
	public void FriendRankingSlidesInAndListsTheStandInScoresBestFirstWithMedalsAndPictures()
	{
		Start();
		// Ends the tutorial so that the lobby shows the ranking and its gift as after the
		// tutorial.
		Save.TutorialComplete(false);
		string[] friends = { "Ann", "Bob", "Cid", "Dan" };
		int[] scores = { 900, 3000, 100, 50 };
		// Friend ids "20000" to "20003" map to the names and scores; the player's 1200 must land
		// between Bob's 3000 and Ann's 900.
		for (int i = 0; i < 4; i++) { FB.Names["2000" + i] = friends[i]; FB.Scores["2000" + i] = scores[i]; }
		Do("click m_btnFBLogin");
		Save.SetBestScore(1200);
		Application.LoadLevel("3.Ranking");
		S.Frames(1f);

		UI_Ranking ranking = Find<UI_Ranking>();
		// After a second of sliding, the panel's x must sit at the world point 10 pixels left of
		// the screen's right edge.
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 10, 0, 0)).x, ranking.transform.position.x, 3);
		Item_Ranking[] rows = Rows<Item_Ranking>(ranking.m_Grid);
		Assert.Equal(new[] { "Bob", "Player", "Ann", "Cid", "Dan" }, rows.Select(r => r.m_txtName.text));
		Assert.Equal(new[] { "3000", "1200", "900", "100", "50" }, rows.Select(r => r.m_txtScore.text));
		// The top three rows use rank sprites and medals and have no number label; the fourth
		// shows "4" with its medal hidden, and the fifth has no rank sprite.
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal("rk_list_rk0" + (i + 1) + "_txt", rows[i].m_togRank.spriteName);
			Assert.Equal("rk_list_medal0" + (i + 1), rows[i].m_togRankMark.spriteName);
			Assert.True(rows[i].m_txtRank == null);
		}
		Assert.Equal("4", rows[3].m_txtRank.text);
		Assert.False(rows[3].m_togRankMark.gameObject.activeSelf);
		Assert.True(rows[4].m_togRank == null);
		Assert.All(rows, r => Assert.NotNull(r.m_UserIcon.GetComponent<UITexture>().mainTexture));
		// Each friend's picture is requested by id, and 20003 is Dan, the last row.
		Assert.Contains("GET /20003/picture", FB.Queries);
	}

	[Fact]
	public void InviteAsksTheStandInForAFriendRequestButAGuestSeesAnEmptyRankingAndAsksNothing()
	{
		Lobby();
		// A guest gets an empty ranking and an invite that sends no request; after a Facebook
		// login exactly one request goes out.
		Assert.Empty(Rows<Item_Ranking>(Find<UI_Ranking>().m_Grid));
		Do("click m_btnInvite");
		Assert.Empty(FB.AppRequests);

		Start();
		Do("click m_btnFBLogin");
		Do("click m_btnInvite");
		Assert.Single(FB.AppRequests);
	}

	[Fact]
	public void DayGiftPaysTheFirstStepOnceARunAndATapClosesItButNotDuringTheTutorial()
	{
		Start();
		int coin = Save.coin;
		Do("click m_btnGuestLogin");
		Assert.Null(Find<Panel_DayGift>());

		Save.TutorialComplete(false);
		Load("3.Ranking");
		Panel_DayGift gift = Find<Panel_DayGift>();
		Assert.NotNull(gift);
		// The first step pays 100 coins; the steps pay 100, 200, 500 and 1000 coins and then 1
		// jewel, and only day 1 uses the plain sprite.
		Assert.Equal(coin + 100, Save.coin);
		Assert.Equal(new[] { "100", "200", "500", "1000", "1" }, gift.m_txtRevNum.Select(l => l.text));
		Assert.Equal(new[] { "out_Suple1day", "out_Suple2day2", "out_Suple3day2", "out_Suple4day2", "out_Suple5day2" }, gift.m_sprRevDay.Select(s => s.spriteName));
		Assert.True(gift.m_objRevBack[0].activeSelf);
		Assert.False(gift.m_objRevBack[1].activeSelf);
		// The panel stays after a one-second wait; only a touch closes it.
		Do("wait 1");
		Assert.NotNull(Find<Panel_DayGift>());
		Do("touch 640 360 0.1");
		Assert.Null(Find<Panel_DayGift>());

		// A reload in the same run shows no panel and pays nothing more.
		Load("3.Ranking");
		Assert.Null(Find<Panel_DayGift>());
		Assert.Equal(coin + 100, Save.coin);
	}

	// Moves the saved day of the last gift back by `days` as the save would hold it.
	void GiftDaysAgo(int days)
	{
		// Writes the Unix time of now minus days into the save, so the next boot sees the last
		// gift that many days back.
		SetSaveField("m_iDayGiftTime", User.UnixTimeStampFromDateTime(DateTime.Now.AddDays(-days)), true);
	}

	(int coin, int jewel, int day) NextRun()
	{
		int coin = Save.coin, jewel = Save.jewel;
		Start();
		Load("3.Ranking");
		Panel_DayGift gift = Find<Panel_DayGift>();
		// Returns what a fresh boot and lobby load paid, plus the 1-based index of the active step
		// marker, or 0 with no panel; for example, marker index 2 gives day 3.
		return (Save.coin - coin, Save.jewel - jewel, gift == null ? 0 : Array.FindIndex(gift.m_objRevBack, b => b.activeSelf) + 1);
	}

	[Fact]
	public void DayGiftDateRulesSameDayNothingNextDayTheNextStepASkippedDayStartsOver()
	{
		Lobby();
		// Same day gives nothing; each next day moves one step, the fifth step repeats its jewel,
		// and a two-day gap starts over at 100 coins.
		Assert.Equal((0, 0, 0), NextRun());
		GiftDaysAgo(1);
		Assert.Equal((200, 0, 2), NextRun());
		GiftDaysAgo(1);
		Assert.Equal((500, 0, 3), NextRun());
		GiftDaysAgo(1);
		Assert.Equal((1000, 0, 4), NextRun());
		GiftDaysAgo(1);
		Assert.Equal((0, 1, 5), NextRun());
		GiftDaysAgo(1);
		Assert.Equal((0, 1, 5), NextRun());
		GiftDaysAgo(2);
		Assert.Equal((100, 0, 1), NextRun());
		GiftDaysAgo(1);
		Assert.Equal((200, 0, 2), NextRun());
	}

	[Fact]
	public void QuestMarkShowsForAClearedQuestTheListPaysTheClaimAndTheMarkGoes()
	{
		Lobby();
		Assert.Null(Find("NewQuestMark(Clone)"));
		// Clearing main quest 0 and sub quest 0 must bring up the new-quest mark in the reloaded
		// lobby; opening the list removes it.
		S.Global.questManager.MainQuestCheck(0);
		S.Global.questManager.SubQuestCheck(0);
		Load("3.Ranking");
		Assert.NotNull(Find("NewQuestMark(Clone)"));

		Do("click m_btnQuest");
		Assert.Null(Find("NewQuestMark(Clone)"));
		Panel_Quest panel = Find<Panel_Quest>();
		Assert.True(panel.m_rtnMode[0].value);
		int jewel = Save.jewel, coin = Save.coin;
		Item_Quest row = Rows<Item_Quest>(panel.m_Grid)[0];
		Assert.Equal(S.Global.mainquestData.GetTitle(1), row.m_txtQuestTitle.text);
		Assert.Equal("x 10", row.m_txtCompensateNum.text);
		Do("click m_btnCompensateRev");
		Assert.Equal(jewel + 10, Save.jewel);
		// Claiming sets the main quest state to 2, hides the claim button and shows the claimed
		// sprite.
		Assert.Equal(2, (int)Save.GetMainQuest(0));
		Assert.False(row.m_btnCompensateRev.activeSelf);
		Assert.Equal("pop_jj_list_btn02", row.m_imgQuestState.spriteName);

		Do("click Sub");
		Assert.True(panel.m_rtnMode[1].value);
		Assert.Equal(S.Global.subquestData.GetTitle(1), Rows<Item_Quest>(panel.m_Grid)[0].m_txtQuestTitle.text);
		Do("click m_btnCompensateRev");
		Assert.Equal(coin + 500, Save.coin);

		Do("click m_btnExit");
		Assert.Null(Find<Panel_Quest>());
		Load("3.Ranking");
		Assert.Null(Find("NewQuestMark(Clone)"));
	}

	[Fact]
	public void QuestRowsGroupByStateAndOnlyAClearedUnclaimedQuestPays()
	{
		Lobby();
		// Quests 6 and 11 become cleared and unclaimed, 2 and 3 take states 3 and 2, and titles
		// are read at the quest id + 1, so 7 and 12 come first and 3 and 4 come last.
		Save.MainQuestUpdate(6, 1);
		Save.MainQuestUpdate(11, 1);
		Save.MainQuestUpdate(2, 3);
		Save.MainQuestUpdate(3, 2);
		Do("click m_btnQuest");
		Panel_Quest panel = Find<Panel_Quest>();
		Item_Quest[] rows = Rows<Item_Quest>(panel.m_Grid);
		string[] titles = rows.Select(r => r.m_txtQuestTitle.text).ToArray();
		int[] order = { 7, 12, 1, 2, 5, 6, 8, 9, 10, 11, 13, 14, 15, 16, 17, 18, 19, 3, 4 };
		Assert.Equal(order.Select(j => S.Global.mainquestData.GetTitle(j)), titles);
		Assert.True(rows[0].m_btnCompensateRev.activeSelf && rows[1].m_btnCompensateRev.activeSelf);
		Assert.All(rows.Skip(2), r => Assert.False(r.m_btnCompensateRev.activeSelf));
		Assert.False(rows[2].m_imgQuestState.gameObject.activeSelf);
		Assert.Equal("pop_jj_list_btn01", rows[17].m_imgQuestState.spriteName);
		Assert.Equal("pop_jj_list_btn02", rows[18].m_imgQuestState.spriteName);

		int ticket = Save.ticket, bombs = Save.GetShopItem(0), jewel = Save.jewel;
		// Clicking the rows directly pays 5 tickets and 3 bombs for the two cleared quests; the
		// uncleared row 2 pays nothing and quest 0 stays at 0.
		UICamera.Click(rows[0].m_btnCompensateRev);
		UICamera.Click(rows[1].m_btnCompensateRev);
		UICamera.Click(rows[2].m_btnCompensateRev);
		Assert.Equal(ticket + 5, Save.ticket);
		Assert.Equal(bombs + 3, Save.GetShopItem(0));
		Assert.Equal(jewel, Save.jewel);
		Assert.Equal(0, (int)Save.GetMainQuest(0));

		Do("click Main");
		titles = Rows<Item_Quest>(panel.m_Grid).Select(r => r.m_txtQuestTitle.text).ToArray();
		// After the tab reloads, the two claimed quests move to the end next to title 4, so the
		// last three titles are 4, 7 and 12.
		Assert.Equal(new[] { 4, 7, 12 }.Select(j => S.Global.mainquestData.GetTitle(j)), titles.Skip(16));
	}

	[Fact]
	public void ASubQuestAloneOpensTheSubTabAndAQuestIsMarkedNewOnlyOnce()
	{
		Lobby();
		// With only sub quest 2 cleared, the list opens on the Sub tab with title 3 first and no
		// main new mark; checking it again leaves m_iSubQuestNewMark at 0.
		S.Global.questManager.SubQuestCheck(2);
		Load("3.Ranking");
		Do("click m_btnQuest");
		Panel_Quest panel = Find<Panel_Quest>();
		Assert.True(panel.m_rtnMode[1].value);
		Assert.True(panel.m_imgMainNewMark == null);
		Assert.NotNull(Find("m_imgSubNewMark"));
		Assert.Equal(S.Global.subquestData.GetTitle(3), Rows<Item_Quest>(panel.m_Grid)[0].m_txtQuestTitle.text);
		Do("click m_btnExit");
		S.Global.questManager.SubQuestCheck(2);
		Assert.Equal(0, User.m_iSubQuestNewMark);
	}

	[Fact]
	public void OptionsChangeTheSettingsAtOnceAndAreSavedOnExit()
	{
		Lobby();
		Do("click m_btnOption");
		Assert.Equal("version  " + User.client_version, Find<Panel_Option>().m_txtVersion.text);
		// The sensor value starts at 50, shown as 0.5; each plus or minus step is 5, so 55 and
		// then 45, and the slider at 0.8 gives 80.
		Assert.Equal(0.5f, Find<Panel_Option>().m_sldSensor.value, 3);
		foreach (string t in new[] { "m_togSound", "m_togBGM", "m_togVibrate", "m_togMotionReload", "m_togOneHand" }) Do("click " + t);
		AudioSource[] sources = S.Global.GetComponents<AudioSource>();
		Assert.All(sources, a => Assert.Equal(0f, a.volume));
		Do("click m_btnPlus");
		Assert.Equal(55, User.m_iSensor);
		Do("click m_btnMinus");
		Do("click m_btnMinus");
		Assert.Equal(45, User.m_iSensor);
		Do("slide m_sldSensor 0.8");
		Assert.Equal(80, User.m_iSensor);
		Do("click m_btnExit");
		Assert.Null(Find<Panel_Option>());

		Lobby();
		// The five toggles have turned sound, BGM and vibration off and motion reload and one-hand
		// play on, and this state is what the next boot reads.
		Assert.Equal((0, 0, 0, 1, 1, 80), (User.m_iSound, User.m_iBGM, User.m_iVibrate, User.m_iMotionReload, User.m_iOneHandPlay, User.m_iSensor));
		Do("click m_btnOption");
		Panel_Option option = Find<Panel_Option>();
		Assert.Equal((false, true, 0.8f), (option.m_togSound.value, option.m_togOneHand.value, option.m_sldSensor.value));
		Do("click m_togBGM");
		Assert.Equal(1f, S.Global.GetComponents<AudioSource>()[0].volume); // BGMManager's, added in its Awake
	}

	[Fact]
	public void SensorStepsStopAtFiveAndAHundred()
	{
		Lobby();
		Do("click m_btnOption");
		Do("slide m_sldSensor 0.05");
		// The slider at 0.05 gives 5, and minus stays at 5; from 0.97, plus stops at 100 and moves
		// the slider to 1.
		Do("click m_btnMinus");
		Assert.Equal(5, User.m_iSensor);
		Do("slide m_sldSensor 0.97");
		Do("click m_btnPlus");
		Assert.Equal(100, User.m_iSensor);
		Assert.Equal(1f, Find<Panel_Option>().m_sldSensor.value);
	}

	[Fact]
	public void StartAndShopLeaveAfterTheSlideOutBackAsksToQuitEveryplayOpensOrStops()
	{
		Lobby();
		Do("click m_btnStart");
		// Start and Shop change scenes only after the 0.3 s slide-out.
		Assert.Equal("3.Ranking", S.Level);
		Do("wait 0.3");
		Assert.Equal("6.StageSelect", S.Level);

		Lobby();
		Do("click m_btnShop");
		Do("wait 0.3");
		Assert.Equal("5.Shop", S.Level);

		Lobby();
		Do("key escape");
		Assert.Equal(S.Global.stringData.GetGameExit(), MsgBox());
		// Exit on the quit box closes it without quitting.
		Do("click m_btnExit");
		Assert.Null(MsgBox());

		Do("click m_btnEveryPlay");
		Do("click m_btnStartRecording");
		Assert.True(S.Global.REC);
		// As on the Intro screen, the button stops a running recording instead of opening the
		// menu.
		Do("click m_btnEveryPlay");
		Assert.False(S.Global.REC);
		Assert.Null(Find<Panel_EveryPlayMenu>());
		Do("click m_btnEveryPlay");
		Assert.NotNull(Find<Panel_EveryPlayMenu>());
	}
}
