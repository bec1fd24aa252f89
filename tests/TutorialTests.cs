// The first-run tutorial: a new player is led through the screens, plays the first stage, and the tutorial ends.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialTests : GameTest
{
	// The first line of the talk on screen, or null.
	static string Line()
	{
		TutorialManager t = Find<TutorialManager>();
		return t != null && t.m_objTalkBox.activeInHierarchy ? t.m_txtTalk1.text : null;
	}

	// The talk on screen starts with string id first; a tap moves on.
	void Read(int first)
	{
		Assert.Equal(S.Global.localData.GetString(first), Line());
		Do("click m_objTalkBox/m_btnNext");
		Assert.NotEqual(S.Global.localData.GetString(first), Line());
	}

	void Go(string click, string level)
	{
		Do("click " + click);
		S.Frames(1f);
		Assert.Equal(level, S.Level);
	}

	// A new player from the Intro into the first stage.
	void ToFirstStage()
	{
		Start();
		Go("m_btnGuestLogin", "3.Ranking");
		Assert.Null(Find<Panel_DayGift>());
		Read(601);
		Go("m_btnStart", "6.StageSelect");
		Read(604);
		Go("Stage1", "InGame");
	}

	// Grenades the first stage to its end and goes back to the stage select.
	void PlayToEnd()
	{
		for (int i = 0; i < 10 && !Find<ResultManager>().m_bGameEnd; i++) { Do("click m_btnGrenade"); S.Frames(3f); }
		S.Frames(8f);
		Assert.NotNull(Find<Panel_Result>());
		Go("m_btnBack", "6.StageSelect");
	}

	[Fact]
	public void ANewPlayerIsLedThroughTheScreensAndTheEndPaysItsRewardKeepsTheSaveAndOpensTheGates()
	{
		// The first stage's enemies wait for the lines; the level-up and the draw are free.
		ToFirstStage();
		Assert.Equal((0, 0), (Save.coin, Save.jewel));
		S.Frames(5f);
		Assert.True(S.Global.Pause);
		Assert.Equal(0, Enemies().Length);
		Read(607);
		Read(610);
		Assert.Null(Find<TutorialManager>());
		Assert.False(S.Global.Pause);
		for (int i = 0; i < 40 && Enemies().Length == 0; i++) S.Frames(0.5f);
		Assert.NotEqual(0, Enemies().Length);
		PlayToEnd();
		Assert.Equal(0, Save.tutorial);
		Assert.True(Find("Stage2").GetComponent<UIButton>().isEnabled);
		Read(613);
		Assert.Null(Line());
		Go("m_btnShop", "5.Shop");
		Read(616);
		int coin = Save.coin;
		Go("m_btnCharEditScene", "4.CharacterEdit");
		Read(619);
		Do("click m_btnUpgrade");
		Assert.Equal(2, Save.GetCharacterLevel(0));
		Do("touch 640 360 0.1");
		Go("m_btnBack", "5.Shop");
		Assert.Null(Line());
		Go("m_btnPartsUpgradeScene", "8.GunEdit");
		Read(622);
		Do("click m_btnRandomParts");
		Go("m_btnLowRandom", "10.PartsRandom");
		Assert.Null(Line());
		S.Frames(5f);
		Assert.NotNull(Find<Panel_RandomPopUp>());
		Read(625);
		Go("m_btnSave", "8.GunEdit");
		Assert.NotEqual(0, Save.GetGunPartsInven(0, 0));
		Assert.Equal(coin, Save.coin);
		Read(627);
		Do("click m_btnSlot");
		Do("click m_btnMount");
		Assert.Equal(0, Save.GetGunPartsChar(0, 0));
		Assert.Equal(S.Global.localData.GetString(630), Line());
		Assert.Equal(0, Save.tutorial);
		Assert.Empty(Engine.Errors);
		int jewel = Save.jewel;
		Do("click m_objTalkBox/m_btnNext");
		Assert.Null(Find<TutorialManager>());
		Assert.Equal(1, Save.tutorial);
		Assert.Equal(coin + 1000, Save.coin);
		Assert.Equal(jewel + 2, Save.jewel);

		Start();
		Assert.Equal(1, Save.tutorial);
		Assert.Equal(coin + 1000, Save.coin);
		Assert.Equal(2, Save.GetCharacterLevel(0));
		Go("m_btnGuestLogin", "3.Ranking");
		Assert.Null(Find<TutorialManager>());
		Assert.NotNull(Find<Panel_DayGift>());
		Do("touch 640 360 0.1");
		Go("m_btnStart", "6.StageSelect");
		Do("click HellGate");
		Assert.NotNull(Find<Panel_HellGateInfo>());
		Object.Destroy(Find<Panel_HellGateInfo>().gameObject);
		Do("click Story");
		Go("Stage1", "InGame");
		User.m_iHP = 0;
		S.Frames(0.5f);
		Assert.NotNull(Find<Panel_Continue>());
	}

	[Fact]
	public void LeavingMidwayStartsOverAndSkipEndsWithoutRewardAndStartsTheEnemies()
	{
		Start();
		Application.LoadLevel("4.CharacterEdit");
		S.Frames(1f);
		Do("click m_btnUpgrade");
		Assert.Equal(2, Save.GetCharacterLevel(0));

		ToFirstStage();
		Assert.Equal(1, Save.GetCharacterLevel(0));
		int coin = Save.coin, jewel = Save.jewel;
		Do("click m_btnSkip");
		Assert.Null(Find<TutorialManager>());
		Assert.Equal(1, Save.tutorial);
		Assert.Equal(coin, Save.coin);
		Assert.Equal(jewel, Save.jewel);
		Assert.False(S.Global.Pause);
		for (int i = 0; i < 40 && Enemies().Length == 0; i++) S.Frames(0.5f);
		Assert.NotEqual(0, Enemies().Length);
	}
}
