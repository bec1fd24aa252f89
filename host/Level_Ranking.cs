// The lobby "3.Ranking": friend ranking, bottom bar and the prefabs its panels are made from.
using UnityEngine;

public static partial class Levels
{
	[Level("3.Ranking")]
	static void Ranking()
	{
		GameObject root = UIRoot();
		Camera cam = root.GetComponentInChildren<Camera>();
		cam.gameObject.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = 1;
		UI_Ranking ranking = Add<UI_Ranking>(root, "UI_Ranking");
		ranking.m_objItemRanking = Prefabs.ItemRanking();
		UIControls_Ranking controls = Add<UIControls_Ranking>(root, "UIControls_Ranking");
		controls.m_UIRanking = ranking;
		controls.m_objDayGift = Prefabs.DayGift();
		UI_BottomBtnRanking bottom = Add<UI_BottomBtnRanking>(root, "UI_BottomBtnRanking");
		bottom.m_UIRanking = ranking;
		bottom.m_objPanelOption = Prefabs.Option();
		bottom.m_objPanelQuest = Prefabs.Quest();
		bottom.m_objNewQuestSuccessPrefab = Prefabs.Make<UISprite>("NewQuestMark", s => s.spriteName = "new_quest_mark");
		bottom.m_objPanelEveryPlayMenu = Prefabs.EveryPlayMenu;
	}
}

public static partial class Prefabs
{
	public static Item_Ranking ItemRanking()
	{
		return Make<Item_Ranking>("Item_Ranking", r =>
		{
			r.m_UserIcon = Levels.Add<UserIcon>(r.gameObject, "m_UserIcon");
			r.m_UserIcon.gameObject.AddComponent<UITexture>();
		}).GetComponent<Item_Ranking>();
	}

	public static GameObject DayGift()
	{
		return Make<Panel_DayGift>("Panel_DayGift", d =>
		{
			d.m_sprRevDay = new UISprite[5];
			d.m_txtRevNum = new UILabel[5];
			d.m_objRevBack = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				d.m_sprRevDay[i] = Levels.Add<UISprite>(d.gameObject, "Day" + (i + 1));
				d.m_txtRevNum[i] = Levels.Add<UILabel>(d.m_sprRevDay[i].gameObject, "Num");
				d.m_objRevBack[i] = new GameObject("Back");
				d.m_objRevBack[i].transform.parent = d.m_sprRevDay[i].transform;
			}
		});
	}

	public static GameObject Option()
	{
		return Make<Panel_Option>("Panel_Option", o =>
		{
			o.m_sldSensor = Levels.Add<UISlider>(o.gameObject, "m_sldSensor");
			o.m_sldSensor.onChange.Add(new EventDelegate(o, "SensorSliderEvent"));
		});
	}

	public static GameObject Quest()
	{
		return Make<Panel_Quest>("Panel_Quest", q =>
		{
			q.m_rtnMode = new[] { Levels.Add<UIToggle>(q.gameObject, "Main"), Levels.Add<UIToggle>(q.gameObject, "Sub") };
			q.m_rtnMode[0].group = q.m_rtnMode[1].group = 1;
			q.m_objItemPrefab = Make<Item_Quest>("Item_Quest").GetComponent<Item_Quest>();
		});
	}
}
