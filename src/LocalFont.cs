/*
 * Swaps this object's UILabel bitmap font for the shared localized font at start.
 */
using UnityEngine;

public class LocalFont : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		UILabel label = GetComponent<UILabel> ();

		label.bitmapFont = GlobalData.instance.LocalFont;
	}
}
