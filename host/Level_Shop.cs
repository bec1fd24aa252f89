// Level "5.Shop" and the purchase panels, prefabs shared by every screen that opens them.
using UnityEngine;

public static partial class Levels
{
	[Level("5.Shop")]
	static void Shop()
	{
		GameObject root = UIRoot();
		root.transform.Find("UI Camera").tag = "MainCamera";
		UIControls_Shop ui = Add<UIControls_Shop>(root, "UIControls_Shop");
		ui.m_objCoinPurchase = Prefabs.CoinPurchase;
		ui.m_objJewelPurchase = Prefabs.JewelPurchase;
		ui.m_objPanelEveryPlayMenu = Prefabs.EveryPlayMenu;
		ShopBoxScene box = ui.gameObject.AddComponent<ShopBoxScene>();
		box.m_objLeftBox = Add<ShopBGLeft>(root, "ShopBGLeft").gameObject;
		box.m_objLeftBox.GetComponent<ShopBGLeft>().m_ShopBoxScene = box;
		ShopBGRight right = Add<ShopBGRight>(root, "ShopBGRight");
		box.m_objRightBox = right.gameObject;
		right.m_rtnItem = Numbered<UIToggle>(right.gameObject, "m_rtnItem", 6);
		foreach (UIToggle t in right.m_rtnItem) t.group = 1;
		right.m_rtnItem[0].value = true;
		right.m_txtItemNum = Numbered<UILabel>(right.gameObject, "m_txtItemNum", 5);
		right.m_trsRandomAni = new[] { Add<UIWidget>(right.gameObject, "m_trsRandomAni1").transform, Add<UIWidget>(right.gameObject, "m_trsRandomAni2").transform };
		right.m_objCoinPurchase = Prefabs.CoinPurchase;
		right.m_objJewelPurchase = Prefabs.JewelPurchase;
		right.m_objTicketPurchase = Prefabs.TicketPurchase;
	}

	// n children of parent named name1..nameN, each carrying a T.
	public static T[] Numbered<T>(GameObject parent, string name, int n) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = Add<T>(parent, name + (i + 1));
		return a;
	}
}

public static partial class Prefabs
{
	static GameObject s_coinPurchase, s_ticketPurchase, s_jewelPurchase, s_delayBox;

	// Panel_CoinPurchase: five coin packs for jewels (buttons m_btnBuy1..5).
	public static GameObject CoinPurchase
	{
		get { return s_coinPurchase ?? (s_coinPurchase = Make<Panel_CoinPurchase>("Panel_CoinPurchase", p => { p.m_btnBuy = Buys(p); p.m_txtNum = Labels(p, "m_txtNum"); p.m_txtCost = Labels(p, "m_txtCost"); })); }
	}

	// Panel_TicketPurchase: five ticket packs for jewels.
	public static GameObject TicketPurchase
	{
		get { return s_ticketPurchase ?? (s_ticketPurchase = Make<Panel_TicketPurchase>("Panel_TicketPurchase", p => { p.m_btnBuy = Buys(p); p.m_txtNum = Labels(p, "m_txtNum"); p.m_txtCost = Labels(p, "m_txtCost"); })); }
	}

	// Panel_JewelPurchase: five jewel packs for money, with four bonus labels.
	public static GameObject JewelPurchase
	{
		get
		{
			return s_jewelPurchase ?? (s_jewelPurchase = Make<Panel_JewelPurchase>("Panel_JewelPurchase", p =>
			{
				p.m_btnBuy = Buys(p); p.m_txtNum = Labels(p, "m_txtNum"); p.m_txtCost = Labels(p, "m_txtCost");
				p.m_txtBouns = Levels.Numbered<UILabel>(p.gameObject, "m_txtBouns", 4);
			}));
		}
	}

	// PurchaseManager's "wait for the store" box.
	public static GameObject DelayBox
	{
		get { return s_delayBox ?? (s_delayBox = Make<UILabel>("Panel_Delay")); }
	}

	static GameObject[] Buys(Component p)
	{
		return System.Array.ConvertAll(Levels.Numbered<UIButton>(p.gameObject, "m_btnBuy", 5), b => b.gameObject);
	}

	static UILabel[] Labels(Component p, string name)
	{
		return Levels.Numbered<UILabel>(p.gameObject, name, 5);
	}
}
