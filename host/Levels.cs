// The level table: level name -> the root objects the scene file would hold.
// Each level is a static method of Levels marked [Level("name")]; one file a level.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class LevelAttribute : Attribute
{
	public string Name;
	public LevelAttribute(string name) { Name = name; }
}

public static partial class Levels
{
	public static void Build(string name)
	{
		MethodInfo build = typeof(Levels).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
			.FirstOrDefault(m => m.GetCustomAttribute<LevelAttribute>()?.Name == name);
		using (Engine.BuildScene())
		{
			if (build != null) build.Invoke(null, null);
			else UIRoot();
		}
	}

	// Every level's "UI Root" with its "UI Camera".
	public static GameObject UIRoot()
	{
		GameObject root = new GameObject("UI Root");
		GameObject cam = new GameObject("UI Camera");
		cam.transform.parent = root.transform;
		cam.AddComponent<Camera>();
		return root;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Level("2.Intro")]
	static void Intro()
	{
		GameObject root = UIRoot();
		Add<UIControls_Intro>(root, "UIControls_Intro").m_objPanelEveryPlayMenu = Prefabs.EveryPlayMenu;
	}
}
