// Shared start for the tests: a fresh save file, the game-server stand-in, and the host's session.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	public static readonly int PORT = FreePort();
	static GameServerStandIn s_server;
	protected static GameServerStandIn Server { get { return s_server ?? (s_server = GameServerStandIn.Start(PORT, "1.02", "market://details?id=game")); } }

	// Two free ports: this one for the server stand-in, the next for a second one.
	static int FreePort()
	{
		for (int port = 20000 + Environment.ProcessId % 20000; ; port += 2)
		{
			var a = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
			var b = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port + 1);
			try { a.Start(); b.Start(); return port; }
			catch (System.Net.Sockets.SocketException) { }
			finally { a.Stop(); b.Stop(); }
		}
	}

	protected Session S;
	readonly string m_strPrefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_strPrefs);
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "English");
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + PORT + "/");
	}

	// Boots the game as the host does and runs until the Intro screen is up.
	protected Session Start()
	{
		GameServerStandIn server = Server;
		S = new Session();
		S.Frames(0.5f);
		return S;
	}

	// Boots, leaves the tutorial behind as the game's own SaveData does, earns coins and jewels as a
	// Hell Gate run and a jewel purchase do (a new game has none), and loads the level.
	protected Session StartAt(string level)
	{
		Start();
		Save.TutorialComplete(false);
		Save.StageClear(0, 0, -1, 10000000, 0);
		Save.Purchase_Jewel(10000000);
		Load(level);
		return S;
	}

	// Boots past the tutorial, sets the save up, opens stage select and clicks the buttons that start play.
	protected void PlayStage(Action before, params string[] buttons)
	{
		Start();
		Save.TutorialComplete(false);
		if (before != null) before();
		Load("6.StageSelect");
		foreach (string b in buttons) Do("click " + b);
		Assert.Equal("InGame", S.Level);
	}

	protected void Load(string level)
	{
		Application.LoadLevel(level);
		S.Frames(0.5f);
	}

	// Sets a private field of the save; with recheck the checker is redone, as the game's own change does.
	protected void SetSaveField(string field, int value, bool recheck = false)
	{
		typeof(SaveData).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Save, value);
		if (recheck) typeof(SaveData).GetMethod("ChangeChecker", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Save, null);
	}

	protected SaveData Save { get { return S.Global.saveData; } }

	protected UserSaveData User { get { return S.Global.userData; } }

	protected static string Text(string nameOrPath) { return Find(nameOrPath).GetComponent<UILabel>().text; }

	protected static string Sprite(string nameOrPath) { return Find(nameOrPath).GetComponent<UISprite>().spriteName; }

	// Levels a character up for free, as far as level.
	protected void RaiseTo(int index, int level) { while (Save.GetCharacterLevel(index) < level) Save.UpgradeCharacter(index, 0); }

	// Every enemy on the field, dying ones included.
	protected static NpcManager[] Enemies() { return UnityEngine.Object.FindObjectsOfType<NpcManager>(); }

	protected string Do(string line) { return S.Do(line); }

	protected static GameObject Find(string nameOrPath) { return Engine.Find(nameOrPath); }

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }

	// The text of the message box on screen, or null.
	protected static string MsgBox()
	{
		MsgBoxOneBtn box = Find<MsgBoxOneBtn>();
		return box == null ? null : box.m_txtMsg.text;
	}

	public void Dispose()
	{
		Engine.Reset();
		if (File.Exists(m_strPrefs)) File.Delete(m_strPrefs);
	}
}
