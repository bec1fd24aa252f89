// Boot and the Intro screen (build and start).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	[Fact]
	public void BootPicksTheSheetAndFontOfTheSystemLanguageAndASecondStartSeesTheSave()
	{
		// Start reads SYSTEM_LANGUAGE on each boot, so setting it first decides which font and
		// string sheet the boot loads; with Thai, row 1041 must equal the Thai sheet's own cell.
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Thai");
		Start();
		Assert.Equal("2.Intro", S.Level);
		Assert.Equal("m_Font_tha", S.Global.LocalFont.name);
		Assert.Equal(S.Global.localData.GetString(1041), ThaiSheetRow(1041));
		User.m_iSensor = 77;
		User.SaveData();
		int coin = Save.coin;

		// An unlisted language must boot with the m_Font_ko font and a different row 1041, while
		// the sensor value and coins saved during the Thai run must come back unchanged.
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Esperanto");
		Start();
		Assert.Equal("m_Font_ko", S.Global.LocalFont.name);
		Assert.Equal(77, User.m_iSensor);
		Assert.Equal(coin, Save.coin);
		Assert.NotEqual(ThaiSheetRow(1041), S.Global.localData.GetString(1041));
	}

	/// <summary>
	/// Loads the Thai CSV by itself and returns column 1 of the row, so the expected text comes
	/// from the sheet and not from what boot loaded.
	/// </summary>
	static string ThaiSheetRow(int row)
	{
		CsvParse thai = new CsvParse();
		thai.LoadCsv("doc/1.localizing/string_tha");
		return thai.GetDataString(row, 1);
	}

	[Fact]
	public void VersionCheckAsksNothingWhenCurrentOffersTheStoreWhenOutdatedAndWithNoServerShowsTheServerError()
	{
		Start();
		Assert.Null(MsgBox());

		// A server on the next port reports version 1.03 with a store link, so the boot must show
		// the new-version box, and OK must open exactly that link.
		GameServerStandIn newer = GameServerStandIn.Start(PORT + 1, "1.03", "market://details?id=newer");
		try
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + (PORT + 1) + "/");
			Start();
			Assert.Equal(S.Global.stringData.GetNewVersion(), MsgBox());
			Do("click m_btnOK");
			Assert.Equal("market://details?id=newer", Engine.OpenedUrl);
		}
		finally { newer.Stop(); }

		// Nothing listens on port 1, so the version check fails and a box must appear that is not
		// the new-version text.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1/");
		Start();
		Assert.NotNull(MsgBox());
		Assert.NotEqual(S.Global.stringData.GetNewVersion(), MsgBox());
	}

	[Fact]
	public void FacebookLoginAndGuestLoginBothReachTheLobby()
	{
		Start();
		Do("click m_btnFBLogin");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("3.Ranking", S.Level);

		// A second Facebook login from a reloaded Intro, while already logged in, must still reach
		// the lobby.
		Load("2.Intro");
		Do("click m_btnFBLogin");
		Assert.Equal("3.Ranking", S.Level);

		Load("2.Intro");
		Do("click m_btnGuestLogin");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("3.Ranking", S.Level);
	}

	[Fact]
	public void BackKeyAsksToQuitAndOkQuits()
	{
		Start();
		Do("key escape");
		Assert.Equal(S.Global.stringData.GetGameExit(), MsgBox());
		Do("click m_btnOK");
		Assert.True(S.Quit);
	}

	[Fact]
	public void EveryplayMenuStartsARecordingThatTheButtonThenStops()
	{
		Start();
		Do("click m_btnEveryPlay");
		Assert.NotNull(Find<Panel_EveryPlayMenu>());
		Do("click m_btnStartRecording");
		Assert.True(S.Global.REC);
		Assert.Null(Find<Panel_EveryPlayMenu>());

		// While recording, the Everyplay button stops the recording instead of opening the menu;
		// the next click opens the menu again with its share button.
		Do("click m_btnEveryPlay");
		Assert.False(S.Global.REC);
		Do("click m_btnEveryPlay");
		Do("click m_btnShareVideo");
		Assert.Contains("ShowSharingModal", Everyplay.Calls);
	}
}
