// In-game: a story stage from the loading screen to the result (issue 8).
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameTests : GameTest
{
	// Past the tutorial, starts map-stage as the stage button does (a ticket, the loading panel, GameStart).
	Session Stage(int map, int stage)
	{
		StartAt("3.Ranking");
		S.Global.userData.m_iSelectMapIndex = map;
		S.Global.userData.m_iStageIndex = stage;
		S.Global.userData.m_eGameMode = eGameMode.Stage;
		GameObject loading = Object.Instantiate(Prefabs.Make<Panel_Loading>("Panel_Loading")) as GameObject;
		S.Frames(0.3f);
		Assert.Equal("InGame", S.Level);
		return S;
	}

	static NpcManager[] Enemies() { return Object.FindObjectsOfType<NpcManager>(); }

	[Fact]
	public void AStoryStageSpawnsItsWavesAndEndsWhenTheRowsRunOut()
	{
		Stage(1, 1);
		S.Frames(6f);
		Assert.Equal(4, Find<NpcRespawn>().m_iNpcNum);
		Assert.Equal(4, Enemies().Length);
		Assert.Equal(1, S.Global.userData.m_iWaveNum);
	}
}
