// The gun-parts levels: "8.GunEdit" (mount, sell), "10.PartsRandom" (the draw machine), "9.PartsSynthesis".
using UnityEngine;

public static partial class Levels
{
	[Level("8.GunEdit")]
	static void GunEdit()
	{
		GameObject root = UIRoot();
		UIControls_GunEdit top = Add<UIControls_GunEdit>(root, "UIControls_GunEdit");
		top.m_objCoinPurchase = Prefabs.CoinPurchase;
		top.m_objJewelPurchase = Prefabs.JewelPurchase;
		top.m_objRandomPartsPanel = Prefabs.Make<Panel_RandomParts>("Panel_RandomParts");
		UI_PartsUp up = Add<UI_PartsUp>(root, "UI_PartsUp");
		up.m_objItemPrefab = Prefabs.PartsIcon;
		up.m_trsSlotPos = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			up.m_trsSlotPos[i] = new GameObject("Slot" + (i + 1)).transform;
			up.m_trsSlotPos[i].parent = up.transform;
			up.m_trsSlotPos[i].localPosition = new Vector3(-400 + 200 * i, 0, 0);
		}
		(up.m_img15SlotLock = Add<UISprite>(up.m_trsSlotPos[3].gameObject, "m_img15SlotLock")).spriteName = "slot_lock_lv15";
		(up.m_img30SlotLock = Add<UISprite>(up.m_trsSlotPos[4].gameObject, "m_img30SlotLock")).spriteName = "slot_lock_lv30";
		Add<UI_PartsDown>(root, "UI_PartsDown").m_ItemPartsIcon = Prefabs.PartsIcon.GetComponent<Item_PartsIcon>();
	}

	[Level("10.PartsRandom")]
	static void PartsRandom()
	{
		UIControls_PartsRandom c = Add<UIControls_PartsRandom>(UIRoot(), "UIControls_PartsRandom");
		c.m_objPartsIcon = Prefabs.PartsIcon;
		c.m_objEffect = Engine.Prefab("Effect_MachineOpen");
		c.m_objResultPopUp = Prefabs.Make<Panel_RandomPopUp>("Panel_RandomPopUp");
	}

	[Level("9.PartsSynthesis")]
	static void PartsSynthesis()
	{
		GameObject root = UIRoot();
		UIControls_PS top = Add<UIControls_PS>(root, "UIControls_PS");
		top.m_objCoinPurchase = Prefabs.CoinPurchase;
		top.m_objJewelPurchase = Prefabs.JewelPurchase;
		UI_BaseParts b = Add<UI_BaseParts>(root, "UI_BaseParts");
		b.ui_MaterialParts = Add<UI_MaterialParts>(root, "UI_MaterialParts");
		b.ui_MaterialParts.m_ItemPartsIcon = Prefabs.PartsIcon.GetComponent<Item_PartsIcon>();
	}
}

public static partial class Prefabs
{
	static GameObject s_partsIcon;
	// A part tile: its popup carries Panel_PartsPopup; the materials mark is a sprite shown while marked.
	public static GameObject PartsIcon
	{
		get
		{
			return s_partsIcon ?? (s_partsIcon = Make<Item_PartsIcon>("Item_PartsIcon", p =>
			{
				p.m_objPopUp = Make<Panel_PartsPopup>("Panel_PartsPopup");
				p.m_objUseMark = Make<UISprite>("UseMark", s => s.spriteName = "parts_use_mark");
				GameObject mark = Make<UISprite>("m_objMaterialsMart", s => s.spriteName = "parts_materials_mark");
				mark.transform.parent = p.transform;
				p.m_objMaterialsMart = mark;
			}));
		}
	}
}
