// Stand-in for the iTween plug-in: MoveTo, RotateAdd and ShakePosition run over the given time on a component that
// updates each frame (scaled time), with iTween's named ease types; a newer tween of the same kind replaces the older.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string m_strKind, m_strEase = "easeOutExpo";
	float m_fTime = 1f, m_fDelay, m_fElapsed;
	bool m_bStarted;
	Hashtable m_args;
	Vector3 m_vFrom, m_vAmount;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void RotateAdd(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "rotate", Hash("amount", amount, "time", time));
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "shake", Hash("amount", amount, "time", time, "easeType", "linear"));
	}

	/// <summary>
	/// Reads only time, delay, easeType as a string, amount, and x, y, z; other iTween arguments
	/// such as position, islocal or oncomplete are ignored, and an EaseType enum value in easeType
	/// throws on the cast, where iTween accepts either form.
	/// </summary>
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.m_strKind == kind) { old.enabled = false; Destroy(old); }
		iTween tween = target.AddComponent<iTween>();
		tween.m_strKind = kind;
		tween.m_args = args;
		if (args.ContainsKey("time")) tween.m_fTime = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.m_fDelay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easeType")) tween.m_strEase = (string)args["easeType"];
		if (args.ContainsKey("amount")) tween.m_vAmount = (Vector3)args["amount"];
	}

	void Update()
	{
		if (m_strKind == null) return;
		if (m_fDelay > 0f) { m_fDelay -= Time.deltaTime; return; }
		if (!m_bStarted) Begin();
		m_fElapsed += Time.deltaTime;
		float t = m_fTime > 0f ? Mathf.Clamp01(m_fElapsed / m_fTime) : 1f;
		Apply(t, Ease(m_strEase, t));
		if (t >= 1f) Destroy(this);
	}

	void Begin()
	{
		m_bStarted = true;
		if (m_strKind == "rotate") { m_vFrom = transform.localEulerAngles; return; }
		m_vFrom = transform.position;
		if (m_strKind != "move") return;
		m_vAmount = new Vector3(Axis("x", m_vFrom.x), Axis("y", m_vFrom.y), Axis("z", m_vFrom.z));
	}

	float Axis(string key, float current) { return m_args.ContainsKey(key) ? Convert.ToSingle(m_args[key]) : current; }

	void Apply(float t, float e)
	{
		if (m_strKind == "move") transform.position = m_vFrom + (m_vAmount - m_vFrom) * e;
		else if (m_strKind == "rotate") transform.localEulerAngles = m_vFrom + m_vAmount * e;
		else if (t >= 1f) transform.position = m_vFrom;
		else
		{
			Vector3 a = m_vAmount * (1f - e);
			transform.position = m_vFrom + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
		}
	}

	// "linear", or "easeIn"/"easeOut"/"easeInOut" followed by Quad, Cubic, Quart, Quint, Expo or Sine.
	static float Ease(string name, float t)
	{
		// Other iTween curves such as Circ, Back, Bounce, Elastic or spring come out linear here,
		// where iTween gives each its own shape.
		if (name == null || !name.StartsWith("ease")) return t;
		string curve = name.Substring(name.StartsWith("easeInOut") ? 9 : name.StartsWith("easeOut") ? 7 : 6);
		Func<float, float> easeIn = x => curve == "Expo" ? (x <= 0f ? 0f : Mathf.Pow(2f, 10f * (x - 1f)))
			: curve == "Sine" ? 1f - Mathf.Cos(x * Mathf.PI / 2f)
			: Mathf.Pow(x, Array.IndexOf(new[] { "Quad", "Cubic", "Quart", "Quint" }, curve) + 2);
		if (name.StartsWith("easeInOut")) return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;
		if (name.StartsWith("easeOut")) return 1f - easeIn(1f - t);
		return easeIn(t);
	}
}
