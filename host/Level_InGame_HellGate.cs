// Level InGame, the Hell Gate, ESP, death and pause part: the panels those jobs instantiate.
using UnityEngine;

public static partial class Prefabs
{
	static GameObject s_itemGift, s_pause;

	public static GameObject ItemGift
	{
		get { return s_itemGift ?? (s_itemGift = Make<Panel_ItemGift>("Panel_ItemGift", p => p.m_objSlotPartsIcon = Make<Slot_PartsIcon>("Slot_PartsIcon"))); }
	}

	// The sensitivity slider calls SensorSliderEvent on change, as the scene wires it.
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
}
