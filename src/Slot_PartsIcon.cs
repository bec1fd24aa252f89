/*
 * Fills a mount slot's icon, level and name from values the caller supplies; icon_index picks one
 * of the ten sprite names, so it must be 0 to 9.
 */
using UnityEngine;

public class Slot_PartsIcon : MonoBehaviour {
	public UISprite m_sprIcon;
	public UILabel m_txtLevel;
	public UILabel m_txtName;
	
	private string[] m_strIconName = {
		"out_parts_icon1", "out_parts_icon2",
		"out_parts_icon3", "out_parts_icon4",
		"out_parts_icon5", "out_parts_icon6",
		"out_parts_icon7", "out_parts_icon8",
		"out_parts_icon9", "out_parts_icon10"
	};
	
	public void SetSetting(int icon_index, int level, string name)
	{
		m_sprIcon.spriteName = m_strIconName[icon_index];
		m_txtLevel.text = "Lv " + level.ToString();
		m_txtName.text = name;
	}
}
