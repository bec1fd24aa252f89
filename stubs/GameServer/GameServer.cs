// Game-server stand-in: a small HTTP server on 127.0.0.1 speaking ServerData's protocol
// (form field "wizgfg" = request XOR E_KEY + base64; answers = JSON XOR D_KEY + base64).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

/// <summary>
/// Serves requests on a background loop over an HttpListener. It reads the form field named by
/// SEND_KEY, base64-decodes it and XORs it with E_KEY into query fields. It then builds JSON for
/// version info, for product verification against s_jewels (an unknown id gives FAIL with cash 0),
/// or for a cash or coin use that it records in Uses under a lock. That JSON is XORed with D_KEY
/// and base64-encoded, and other paths get 404.
/// </summary>
public sealed class GameServerStandIn
{
	const string SEND_KEY = "wizgfg", D_KEY = "YOUR_DECODE_KEY", E_KEY = "YOUR_ENCODE_KEY";
	static readonly Dictionary<string, int> s_jewels = new Dictionary<string, int> { ["gfg3"] = 30, ["gfg5"] = 50, ["gfg10"] = 100, ["gfg50"] = 500, ["gfg100"] = 1000 };

	public sealed record Use(string Kind, string UserId, string ItemId, int Amount);

	readonly HttpListener m_listener = new HttpListener();
	readonly List<Use> m_uses = new List<Use>();
	readonly string m_version, m_store;
	public IReadOnlyList<Use> Uses { get { lock (m_uses) return m_uses.ToArray(); } }

	GameServerStandIn(int port, string version, string store)
	{
		m_version = version; m_store = store;
		m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		m_listener.Start();
		Task.Run(Loop);
	}

	public static GameServerStandIn Start(int port = 5080, string version = "1.02", string store = "https://store.example/game") => new GameServerStandIn(port, version, store);

	public void Stop() => m_listener.Close();

	async Task Loop()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = await m_listener.GetContextAsync(); } catch { return; }
			try { Handle(ctx); } catch (Exception ex) { Console.WriteLine("error: " + ex.Message); ctx.Response.StatusCode = 500; }
			ctx.Response.Close();
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath, body;
		using (var r = new System.IO.StreamReader(ctx.Request.InputStream)) body = r.ReadToEnd();
		string enc = HttpUtility.ParseQueryString(body)[SEND_KEY];
		var q = HttpUtility.ParseQueryString(enc == null ? "" : Xor(Convert.FromBase64String(enc), E_KEY));
		string json, line;
		if (path.EndsWith("game_info_gfg/client_info"))
		{
			json = "{\"result\":\"SUCCESS\",\"gfg_android_ver_info\":" + Str(m_version) + ",\"gfg_android_url\":" + Str(m_store) + "}";
			line = "version " + m_version;
		}
		else if (path.EndsWith("payment_gfg/verify"))
		{
			string pid = q["cash_product_id"] ?? "";
			bool ok = s_jewels.TryGetValue(pid, out int cash);
			json = "{\"result\":\"" + (ok ? "SUCCESS" : "FAIL") + "\",\"cash_product_id\":" + Str(pid) + ",\"cash\":" + cash + "}";
			line = "verify " + pid + " user " + q["user_id"] + (ok ? " SUCCESS " + cash : " FAIL");
		}
		else if (path.EndsWith("payment_gfg/cash_use") || path.EndsWith("payment_gfg/coin_use"))
		{
			string kind = path.EndsWith("cash_use") ? "cash" : "coin";
			int.TryParse(q["use_" + kind], out int amount);
			var use = new Use(kind, q["user_id"], q["item_id"], amount);
			lock (m_uses) m_uses.Add(use);
			json = "{\"result\":\"SUCCESS\"}";
			line = kind + "_use " + use.ItemId + " " + amount + " user " + use.UserId;
		}
		else { ctx.Response.StatusCode = 404; Console.WriteLine(path + " -> 404"); return; }
		byte[] answer = Encoding.UTF8.GetBytes(Convert.ToBase64String(XorBytes(Encoding.UTF8.GetBytes(json), D_KEY)));
		ctx.Response.OutputStream.Write(answer, 0, answer.Length);
		Console.WriteLine(path + " -> " + line);
	}

	static string Str(string s) => "\"" + HttpUtility.JavaScriptStringEncode(s) + "\"";
	static string Xor(byte[] b, string key) => Encoding.UTF8.GetString(XorBytes(b, key));
	static byte[] XorBytes(byte[] b, string key)
	{
		byte[] k = Encoding.UTF8.GetBytes(key);
		for (int i = 0; i < b.Length; i++) b[i] ^= k[i % k.Length];
		return b;
	}

	static void Main(string[] args)
	{
		int port = 5080; string version = "1.02", store = "https://store.example/game";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--version") version = args[i + 1];
			else if (args[i] == "--store") store = args[i + 1];
		}
		var server = Start(port, version, store);
		Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
		var done = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		done.Wait();
		server.Stop();
	}
}
