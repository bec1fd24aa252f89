// The host: does Unity's part. It builds the boot object, runs frames, builds each level on LoadLevel,
// and reads the typed commands (click, slide, key, touch, drag, tilt, wait, show, quit).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Session
{
	public GlobalData Global;

	public Session()
	{
		Engine.Reset();
		GoogleIAB.Reset();
		FB.Reset();
		Everyplay.Reset();
		Engine.LevelLoader = Levels.Build;
		Global = Boot.Build();
		Engine.Step();
		Engine.Step();
	}

	public bool Quit { get { return Engine.QuitRequested; } }

	public string Level { get { return Application.loadedLevelName; } }

	// Runs one command line and returns what it prints.
	public string Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return string.Empty;
		switch (w[0])
		{
		case "click":
			GameObject go = Pick(string.Join(" ", w.Skip(1)));
			if (go == null) return "no active object " + string.Join(" ", w.Skip(1)) + "\n";
			UICamera.Click(go);
			Frames(0.1f);
			return string.Empty;
		case "slide":
			UIProgressBar slider = Engine.Find(w[1])?.GetComponent<UIProgressBar>();
			if (slider == null) return "no slider " + w[1] + "\n";
			slider.value = F(w[2]);
			Frames(0.1f);
			return string.Empty;
		case "key":
			Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			Frames(0.1f);
			return string.Empty;
		case "touch":
			Input.SetTouch(new Vector2(F(w[1]), F(w[2])), Vector2.zero, FrameCount(F(w[3])));
			Frames(F(w[3]) + 0.1f);
			return string.Empty;
		case "drag":
			Input.SetTouch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), FrameCount(F(w[5])));
			Frames(F(w[5]) + 0.1f);
			return string.Empty;
		case "tilt":
			Input.SetAcceleration(new Vector3(F(w[1]), 0, -1));
			Frames(0.1f);
			return string.Empty;
		case "wait":
			Frames(F(w[1]));
			return string.Empty;
		case "show":
			return Show();
		case "quit":
			Application.Quit();
			return string.Empty;
		}
		return "unknown command " + w[0] + "\n";
	}

	// NAME or PATH, or PATH#N: the N-th active object on that path (e.g. one tile of a list).
	static GameObject Pick(string path)
	{
		int n = path.LastIndexOf('#');
		if (n < 0) return Engine.Find(path);
		string tail = "/" + path.Substring(0, n);
		return Engine.Objects.Where(g => g.activeInHierarchy && ("/" + Path(g.transform)).EndsWith(tail)).ElementAtOrDefault(int.Parse(path.Substring(n + 1)) - 1);
	}

	public void Frames(float seconds)
	{
		Engine.Run(seconds);
	}

	static int FrameCount(float seconds)
	{
		return Math.Max(2, (int)Math.Round(seconds / Engine.FixedDelta));
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The level and every active widget: label text, sprite name, button state, toggle and bar values.
	public static string Show()
	{
		var sb = new StringBuilder("level " + Application.loadedLevelName + "\n");
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			string s = string.Empty;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) s += " label \"" + label.text + "\"";
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) s += " sprite " + sprite.spriteName;
			UIButton button = go.GetComponent<UIButton>();
			if (button != null) s += button.isEnabled ? " button" : " button(disabled)";
			else if (go.GetComponent<UIEventListener>() != null) s += " clickable";
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null) s += " toggle " + (toggle.value ? "on" : "off");
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null) s += " bar " + bar.value.ToString("0.##", CultureInfo.InvariantCulture);
			SmoothMoves.BoneAnimation bone = go.GetComponent<SmoothMoves.BoneAnimation>();
			if (bone != null && bone.lastClip != null) s += " clip " + bone.lastClip;
			Collider col = go.GetComponent<Collider>();
			if (col != null && col.enabled && go.tag.EndsWith("Body") && Camera.main != null)
			{
				Vector3 p = Camera.main.WorldToScreenPoint(col.bounds.center);
				if (p.z > 0) s += " target at " + (int)p.x + " " + (int)p.y;
			}
			if (s.Length > 0) sb.Append(Path(go.transform)).Append(':').Append(s).Append('\n');
		}
		return sb.ToString();
	}

	public static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
