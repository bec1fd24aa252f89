/*
 * Keeps at most one gallery button instance under this object, replacing it with the prefab at the
 * given index.
 */
using UnityEngine;

public class Skin : MonoBehaviour {
	
	public GameObject[] m_objGalleryBtnPrefab;
	
	private GameObject m_objGalleryBtn;
	
	public void GalleryBtnSetting(int iIndex)
	{
		if(m_objGalleryBtn != null)
		{
			Destroy(m_objGalleryBtn);
		}
		
		m_objGalleryBtn = Instantiate(m_objGalleryBtnPrefab[iIndex]) as GameObject;
		m_objGalleryBtn.transform.parent = transform;
		m_objGalleryBtn.transform.localScale = Vector3.one;
		m_objGalleryBtn.transform.localPosition = Vector3.zero;
		
		Vector3 vPos = Vector3.zero;
		// Uses the world-space x of the screen's right edge as the local x, with y and z left at
		// 0.
		vPos.x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		m_objGalleryBtn.transform.localPosition = vPos;
	}
}
