// The boot scene: the GlobalData object with every component its fields name, kept across levels.
using System.Reflection;
using UnityEngine;

public static class Boot
{
	public static GlobalData Build()
	{
		GlobalData g;
		using (Engine.BuildScene())
		{
			GameObject go = new GameObject("GlobalData");
			g = go.AddComponent<GlobalData>();
			foreach (FieldInfo f in typeof(GlobalData).GetFields())
				if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GlobalData))
					f.SetValue(g, go.AddComponent(f.FieldType));
			go.AddComponent<EveryPlayManager>();
			go.AddComponent<GoogleIABEventListener>();
			g.purchaseManager.m_objDelayBoxPrefab = Prefabs.DelayBox;
			g.userData.m_objOneBtnMsgBox = Prefabs.MsgBox;
			g.gameEffect.m_objEf = Prefabs.Effects;
			g.soundManager.m_audioClip = Prefabs.Clips(typeof(eSound));
			g.bgmManager.m_audioClip = Prefabs.Clips(typeof(eBGM));
			Resources.Register("data/TutorialManager", Prefabs.Tutorial);
		}
		return g;
	}
}
