// The prefabs a scene file would hold: blank objects carrying the components their users ask for.
using System;
using UnityEngine;

public static partial class Prefabs
{
	public static GameObject Make<T>(string name, Action<T> setup = null) where T : Component
	{
		GameObject go = Engine.Prefab(name);
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		return go;
	}

	public static AudioClip[] Clips(Type names)
	{
		string[] n = Enum.GetNames(names);
		AudioClip[] clips = new AudioClip[n.Length];
		for (int i = 0; i < n.Length; i++) clips[i] = new AudioClip { name = n[i] };
		return clips;
	}

	static GameObject s_msgBox;
	public static GameObject MsgBox
	{
		get
		{
			return s_msgBox ?? (s_msgBox = Make<MsgBoxOneBtn>("MsgBoxOneBtn", m =>
			{
				m.m_objCoinPurchaseBox = CoinPurchase;
				m.m_objJewelPurchaseBox = JewelPurchase;
				m.m_objTicketPurchaseBox = TicketPurchase;
			}));
		}
	}

	static GameObject s_everyPlayMenu;
	public static GameObject EveryPlayMenu
	{
		get { return s_everyPlayMenu ?? (s_everyPlayMenu = Make<Panel_EveryPlayMenu>("Panel_EveryPlayMenu")); }
	}
}
