/*
 * Sets the UITexture image; a null texture leaves the current one.
 */
using UnityEngine;

public class UserIcon : MonoBehaviour
{

	public void SetImage(Texture2D texture)
	{
		if(texture != null)
		{
			GetComponent<UITexture>().mainTexture = texture;
		}
	}
}
