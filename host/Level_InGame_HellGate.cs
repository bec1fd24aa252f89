// Level InGame, the Hell Gate, ESP, death and pause part: the panels and objects those jobs instantiate.
using UnityEngine;

public static partial class Levels
{
	// Wires this part's prefabs into the InGame scene being built.
	static void InGameHellGate()
	{
		Resources.Register("data/InGame/Panel_Pause", Prefabs.Pause);
		Resources.Register("data/InGame/Object/AmmoBox", Prefabs.AmmoBox);
		Object.FindObjectOfType<NpcRespawn>().m_objPanel_ItemGift = Prefabs.ItemGift;
		Object.FindObjectOfType<Player>().m_objPanelContinue = Prefabs.Continue;
		UI_MiddleInfo mid = Object.FindObjectOfType<UI_MiddleInfo>();
		mid.m_objEspOnPrefab = Prefabs.EspOn;
		mid.m_objEspModeGage = Prefabs.EspModeGage;
	}
}

public static partial class Prefabs
{
	static GameObject s_itemGift, s_continue, s_pause, s_espOn, s_espModeGage, s_ammoBox;

	public static GameObject ItemGift
	{
		get { return s_itemGift ?? (s_itemGift = Make<Panel_ItemGift>("Panel_ItemGift", p => p.m_objSlotPartsIcon = Make<Slot_PartsIcon>("Slot_PartsIcon"))); }
	}

	public static GameObject Continue { get { return s_continue ?? (s_continue = Make<Panel_Continue>("Panel_Continue")); } }

	public static GameObject Pause
	{
		get
		{
			return s_pause ?? (s_pause = Make<Panel_Pause>("Panel_Pause", p =>
			{
				p.m_sldSensor = Levels.Add<UISlider>(p.gameObject, "m_sldSensor");
				p.m_sldSensor.onChange.Add(new EventDelegate(p, "SensorSliderEvent"));
			}));
		}
	}

	public static GameObject EspOn { get { return s_espOn ?? (s_espOn = Engine.Prefab("EspOn")); } }

	public static GameObject EspModeGage { get { return s_espModeGage ?? (s_espModeGage = Make<EspModeGage>("EspModeGage")); } }

	// The crate in front of the player; ProvisionBox sits one level down, as it destroys its parent.
	public static GameObject AmmoBox
	{
		get
		{
			if (s_ammoBox != null) return s_ammoBox;
			s_ammoBox = Engine.Prefab("AmmoBox");
			s_ammoBox.transform.position = new Vector3(0, 0, 10);
			ProvisionBox box = Levels.Add<ProvisionBox>(s_ammoBox, "Box");
			box.m_eBoxKind = eBoxKind.AmmoBox;
			box.gameObject.AddComponent<SphereCollider>().radius = 1f;
			return s_ammoBox;
		}
	}
}
