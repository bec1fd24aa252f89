// Unity engine stand-in: Application, Screen, SystemInfo, Handheld, PlayerPrefs (file-backed) and Input (set by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; private set; } = SystemLanguage.English;
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate = -1;
		internal static void Read()
		{
			loadedLevelName = "";
			// The language comes from the SYSTEM_LANGUAGE environment variable, matched
			// case-insensitively, with English when it is unset or unknown, whereas Unity reports
			// the device's language.
			systemLanguage = Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
		}
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		/// <summary>
		/// The URL is only recorded in Engine.OpenedUrl and nothing is opened, unlike Unity, which
		/// opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrl = url; }
		public static void Quit()
		{
			foreach (GameObject g in Engine.Objects)
				foreach (Component c in g.m_components.ToList())
					if (c.m_awoken && !c.m_destroyed) Engine.Call(c, "OnApplicationQuit", null, false);
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout = -2; // Unity's SleepTimeout.SystemSetting
		internal static void Read()
		{
			width = int.TryParse(Environment.GetEnvironmentVariable("SCREEN_WIDTH"), out int w) ? w : 1280;
			height = int.TryParse(Environment.GetEnvironmentVariable("SCREEN_HEIGHT"), out int h) ? h : 720;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
	}

	public static class Handheld
	{
		public static int vibrations;
		/// <summary>
		/// This only counts the calls, and nothing vibrates, unlike Unity on a handheld device.
		/// </summary>
		public static void Vibrate() { vibrations++; }
	}

	// Kept in PLAYERPREFS_FILE (default playerprefs.txt): one "key value" line per key, tab-separated and escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
		static bool s_loaded;
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";

		internal static void Load()
		{
			s_loaded = true;
			s_values.Clear();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length == 2) s_values[Unescape(f[0])] = Unescape(f[1]);
			}
		}
		static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in s_values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(Path, sb.ToString(), new UTF8Encoding(false));
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		public static string GetString(string key, string def = "") { if (!s_loaded) Load(); return s_values.TryGetValue(key, out string v) ? v : def; }
		/// <summary>
		/// Every SetString writes the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or application quit.
		/// </summary>
		public static void SetString(string key, string value) { if (!s_loaded) Load(); s_values[key] = value ?? ""; Save(); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// The host schedules input; each Engine.Step is one frame. A press set now starts at the next Step.
	public static class Input
	{
		static int s_frame;
		static readonly Dictionary<string, (int start, int end, float value)> s_presses = new Dictionary<string, (int, int, float)>();
		static readonly List<(int finger, int start, int frames, Vector2 from, Vector2 move)> s_touches = new List<(int, int, int, Vector2, Vector2)>();
		static Touch[] s_current = new Touch[0];
		public static bool multiTouchEnabled = true;
		public static Vector3 acceleration { get; private set; } = new Vector3(0, 0, -1);

		internal static void Clear() { s_frame = 0; s_presses.Clear(); s_touches.Clear(); s_current = new Touch[0]; acceleration = new Vector3(0, 0, -1); }

		// Held for `frames` frames: the first is GetKeyDown, the frame after the last is GetKeyUp.
		public static void SetKey(KeyCode key, int frames = 1) => Press("k" + key, frames, 1);
		public static void SetAxis(string name, float value, int frames = 1) => Press("a" + name, frames, value);
		public static void SetAcceleration(Vector3 value) { acceleration = value; }
		// A finger down at `from` for `frames` frames (at least 2), moving by `move` in all: Began, Moved/Stationary..., Ended.
		public static void SetTouch(Vector2 from, Vector2 move, int frames, int fingerId = 0) =>
			s_touches.Add((fingerId, s_frame + 1, Math.Max(frames, 2), from, move));
		static void Press(string id, int frames, float value) => s_presses[id] = (s_frame + 1, s_frame + Math.Max(frames, 1), value);

		internal static void BeginFrame()
		{
			s_frame++;
			var list = new List<Touch>();
			foreach (var t in s_touches)
			{
				int i = s_frame - t.start;
				if (i < 0 || i >= t.frames) continue;
				Vector2 pos = t.from + t.move * ((float)i / (t.frames - 1)), prev = t.from + t.move * ((float)Math.Max(i - 1, 0) / (t.frames - 1));
				TouchPhase ph = i == 0 ? TouchPhase.Began : i == t.frames - 1 ? TouchPhase.Ended : pos != prev ? TouchPhase.Moved : TouchPhase.Stationary;
				list.Add(new Touch { fingerId = t.finger, position = pos, deltaPosition = pos - prev, phase = ph });
			}
			s_touches.RemoveAll(t => s_frame - t.start >= t.frames);
			s_current = list.ToArray();
		}
		static bool Held(string id) => s_presses.TryGetValue(id, out var p) && s_frame >= p.start && s_frame <= p.end;
		static bool Down(string id) => s_presses.TryGetValue(id, out var p) && s_frame == p.start;
		static bool Up(string id) => s_presses.TryGetValue(id, out var p) && s_frame == p.end + 1;

		public static bool GetKeyDown(KeyCode key) => Down("k" + key);
		public static bool GetKeyUp(KeyCode key) => Up("k" + key);
		// "Fire1" is also mouse button 0, which a touch stands in for.
		public static bool GetButton(string name) => name == "Fire1" && GetMouseButton(0);
		public static bool GetButtonDown(string name) => name == "Fire1" && Finger0?.phase == TouchPhase.Began;
		public static float GetAxisRaw(string name) => Held("a" + name) ? s_presses["a" + name].value : 0;

		static Touch? Finger0 => s_current.Length > 0 ? s_current[0] : null;
		/// <summary>
		/// Only button 0 can be down here, and only from a scheduled touch, whereas Unity also
		/// reads buttons 1 and 2 from a real mouse.
		/// </summary>
		public static bool GetMouseButton(int b) => b == 0 && Finger0 != null;

		public static int touchCount => s_current.Length;
		public static Touch GetTouch(int index) => s_current[index];
	}
}
