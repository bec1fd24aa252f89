/*
 * Fills this object's UILabel once, at start, with the localized string stored at m_iStringIndex.
 */
using UnityEngine;



public class LocalText : MonoBehaviour 
{
	public int m_iStringIndex = 0;
	
	// Use this for initialization
	void Start ()
	{
		UILabel label = GetComponent<UILabel>();
		label.text = GlobalData.instance.localData.GetString(m_iStringIndex); 
	}
}
