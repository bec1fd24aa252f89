// Level 6.StageSelect: top bar on the sliding boxes, the mode tabs (story stages, Hell Gate start box, world map), tickets.
using UnityEngine;

public static partial class Levels
{
	[Level("6.StageSelect")]
	static void StageSelect()
	{
		GameObject root = UIRoot();
		root.transform.Find("UI Camera").tag = "MainCamera";

		UIControls_StageSelect ui = Add<UIControls_StageSelect>(root, "UIControls_StageSelect");
		ui.m_objCoinPurchase = Prefabs.CoinPurchase;
		ui.m_objJewelPurchase = Prefabs.JewelPurchase;
		ui.m_objReviewEventParfab = Prefabs.ReviewEvent;
		ui.m_objPanelEveryPlayMenu = Prefabs.EveryPlayMenu;
		ShopBoxScene boxes = ui.gameObject.AddComponent<ShopBoxScene>();
		boxes.m_objLeftBox = new GameObject("LeftBox");
		boxes.m_objLeftBox.transform.parent = ui.transform;
		boxes.m_objRightBox = new GameObject("RightBox");
		boxes.m_objRightBox.transform.parent = ui.transform;
		Add<UI_Ticket>(boxes.m_objRightBox, "UI_Ticket").m_objTicketPurchase = Prefabs.TicketPurchase;

		UI_ModeSelect mode = Add<UI_ModeSelect>(boxes.m_objLeftBox, "UI_ModeSelect");
		mode.m_objPanelMapInfo = Prefabs.MapInfo;
		mode.m_objPanelHellGateInfo = Prefabs.HellGateCard;
		string[] modes = { "Story", "HellGate", "WorldMap" };
		mode.m_rtnMode = new UIToggle[3];
		mode.m_objMode = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			mode.m_rtnMode[i] = Add<UIToggle>(mode.gameObject, modes[i]);
			mode.m_rtnMode[i].group = 2;
			mode.m_objMode[i] = new GameObject(modes[i] + "Mode");
			mode.m_objMode[i].transform.parent = mode.transform;
		}
		for (int i = 1; i <= 16; i++)
		{
			StageState stage = Add<StageState>(mode.m_objMode[0], "Stage" + i);
			stage.gameObject.AddComponent<UIButton>();
			stage.m_iIndex = i;
			stage.m_objLoading = Prefabs.Loading;
		}
		Add<HellGateInfo>(mode.m_objMode[1], "HellGateInfo").m_objLoading = Prefabs.Loading;
		for (int i = 1; i <= 6; i++)
		{
			WordMapSelectBtn map = Add<WordMapSelectBtn>(mode.m_objMode[2], "Map" + i);
			map.gameObject.AddComponent<UIToggle>().group = 1;
			map.m_iIndex = i;
			map.m_objPanelMapInfo = Prefabs.MapInfo;
		}
	}
}

public static partial class Prefabs
{
	static GameObject s_loading, s_reviewEvent, s_mapInfo, s_hellGateCard;
	public static GameObject Loading { get { return s_loading ?? (s_loading = Make<Panel_Loading>("Panel_Loading")); } }
	public static GameObject ReviewEvent { get { return s_reviewEvent ?? (s_reviewEvent = Make<Panel_ReviewEvent>("Panel_ReviewEvent")); } }
	public static GameObject MapInfo { get { return s_mapInfo ?? (s_mapInfo = Make<Panel_MapInfo>("Panel_MapInfo")); } }
	public static GameObject HellGateCard { get { return s_hellGateCard ?? (s_hellGateCard = Make<Panel_HellGateInfo>("Panel_HellGateInfo")); } }
}
