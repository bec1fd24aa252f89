/*
 * Pins this object horizontally to the left or right screen edge, offset inward by m_fDist world
 * units. It does this once, at Start, by converting the edge's screen point through the main
 * camera; y and z stay as placed.
 */
using UnityEngine;

public class UIPos_Out : MonoBehaviour {

	public enum ePos
	{
		Left,
		Right
	}

	public ePos m_ePos;
	public float m_fDist;
	Camera m_cameraUI;
	// Use this for initialization
	void Start () {
		m_cameraUI = Camera.main;
		// The cached position keeps the original y and z; only x is overwritten below.
		m_vPos = transform.position;
		PosSetting();
	}

	void PosSetting()
	{
		switch(m_ePos)
		{
		case ePos.Left:
			LeftPos();
			break;
		case ePos.Right:
			RightPos();
			break;
		}
	}
	Vector3 m_vPos;
	void LeftPos()
	{
		// Screen point (0,0) is the bottom-left corner, so its world x is the left edge; adding
		// m_fDist moves inward.
		Vector3 vtemp = m_cameraUI.ScreenToWorldPoint(new Vector3(0, 0, 0));
		m_vPos.x = vtemp.x + m_fDist;
		transform.position = m_vPos;
	}
	void RightPos()
	{
		Vector3 vtemp = m_cameraUI.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		m_vPos.x = vtemp.x - m_fDist;
		transform.position = m_vPos;
	}
}
