// Stand-in for the Facebook SDK (FB.* calls): a plain local sign-in. Login/Logout set FB.IsLoggedIn; FB.API serves
// the scores posted with "/me/scores" back from "/app/scores" (Graph JSON shape) and pictures as blank textures.
// Posted scores and their users' names are kept in SaveFile (set by the start program) and read back at the next start.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();

public class FBResult
{
	public string Error;
	public string Text;
	public Texture2D Texture;
}

public static class FB
{
	public static bool IsLoggedIn;
	static bool s_bInitialized;
	public static string UserId = "";
	// Known users (id -> name) and the scores they posted (id -> score); a test may add friends here.
	public static readonly Dictionary<string, string> Names = new Dictionary<string, string>();
	public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
	// Every AppRequest message sent, and every API query asked, in order.
	public static readonly List<string> AppRequests = new List<string>();
	public static readonly List<string> Queries = new List<string>();
	// The file posted scores are kept in ("id<TAB>score<TAB>name" lines); null keeps them in memory only.
	public static string SaveFile;

	public static void Init(InitDelegate onInitComplete)
	{
		s_bInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!s_bInitialized) { Answer(callback, "FB.Init was not called", null); return; }
		IsLoggedIn = true;
		UserId = "10001";
		Names[UserId] = "Player";
		Answer(callback, null, "{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}");
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Queries.Add(method + " " + query);
		if (!IsLoggedIn) { Answer(callback, "not logged in", null); return; }
		string[] path = query.Trim('/').Split('?')[0].Split('/');
		string id = path[0] == "me" ? UserId : path[0];
		string edge = path.Length > 1 ? path[1] : "";
		int score;
		if (edge == "scores" && method == Facebook.HttpMethod.POST && formData != null && formData.ContainsKey("score")
			&& int.TryParse(formData["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
		{
			Scores[id] = score;
			if (SaveFile != null)
				File.WriteAllLines(SaveFile, Scores.Select(s => s.Key + "\t" + s.Value + "\t" + (Names.ContainsKey(s.Key) ? Names[s.Key] : "")));
			Answer(callback, null, "true");
		}
		else if (edge == "scores" && method == Facebook.HttpMethod.GET)
		{
			StringBuilder sb = new StringBuilder("{\"data\":[");
			foreach (KeyValuePair<string, int> s in Scores)
			{
				if (sb[sb.Length - 1] == '}') sb.Append(',');
				sb.Append("{\"score\":").Append(s.Value).Append(",\"user\":{\"id\":\"").Append(s.Key)
					.Append("\",\"name\":\"").Append(Escape(Names.ContainsKey(s.Key) ? Names[s.Key] : "")).Append("\"}}");
			}
			Answer(callback, null, sb.Append("]}").ToString());
		}
		else if (edge == "picture" && Names.ContainsKey(id))
		{
			Answer(callback, null, "\u0089PNG\r\n\u001a\n", new Texture2D());
		}
		else if (edge == "" && Names.ContainsKey(id))
		{
			Answer(callback, null, "{\"id\":\"" + id + "\",\"name\":\"" + Escape(Names[id]) + "\"}");
		}
		else Answer(callback, "unsupported query " + query, null);
	}

	public static void AppRequest(string message, string title, FacebookDelegate callback)
	{
		if (!IsLoggedIn) { Answer(callback, "not logged in", null); return; }
		AppRequests.Add(message);
		Answer(callback, null, "{\"request\":\"" + AppRequests.Count + "\",\"to\":[]}");
	}

	// Host/test-facing, right after Engine.Reset: signed out, no records, and only the users and scores kept in SaveFile.
	public static void Reset()
	{
		s_bInitialized = IsLoggedIn = false;
		UserId = "";
		Names.Clear(); Scores.Clear(); AppRequests.Clear(); Queries.Clear();
		if (SaveFile == null || !File.Exists(SaveFile)) return;
		foreach (string[] f in File.ReadAllLines(SaveFile).Select(l => l.Split('\t')).Where(f => f.Length == 3))
		{
			Scores[f[0]] = int.Parse(f[1], CultureInfo.InvariantCulture);
			Names[f[0]] = f[2];
		}
	}

	static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\"", "\\\""); }

	static void Answer(FacebookDelegate callback, string error, string text, Texture2D texture = null)
	{
		if (callback != null) callback(new FBResult { Error = error, Text = text, Texture = texture });
	}
}
