// The tutorial's prefab data/TutorialManager: a talk box holding the three lines, the full-screen tap and Skip.
using UnityEngine;

public static partial class Prefabs
{
	static GameObject s_tutorial;
	public static GameObject Tutorial
	{
		get
		{
			return s_tutorial ?? (s_tutorial = Make<TutorialManager>("TutorialManager", t =>
			{
				t.m_objTalkBox = new GameObject("m_objTalkBox");
				t.m_objTalkBox.transform.parent = t.transform;
				t.m_txtTalk1 = Levels.Add<UILabel>(t.m_objTalkBox, "m_txtTalk1");
				t.m_txtTalk2 = Levels.Add<UILabel>(t.m_objTalkBox, "m_txtTalk2");
				t.m_txtTalk3 = Levels.Add<UILabel>(t.m_objTalkBox, "m_txtTalk3");
				t.m_btnNext = Levels.Add<UIButton>(t.m_objTalkBox, "m_btnNext");
				t.m_btnSkip = Levels.Add<UIButton>(t.m_objTalkBox, "m_btnSkip");
			}));
		}
	}
}
