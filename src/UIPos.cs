/*
 * Pins this object to the left or right screen edge once at Start, m_fDist world units inside the
 * edge, and keeps its y and z. It needs a scene object named "UI Camera". Any other ePos value
 * leaves the object where it is.
 */
using UnityEngine;

public class UIPos : MonoBehaviour 
{
	public ePos m_ePos;
	public float m_fDist;
	private Camera m_cameraUI;
	private Vector3 m_vPos;

	private void Start()
	{
		m_cameraUI = GameObject.Find("UI Camera").GetComponent(typeof(Camera)) as Camera;
		m_vPos = transform.position;
		PosSetting();
	}

	private void PosSetting()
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

	private void LeftPos()
	{
		// Screen x of 0 gives the world x of the left edge. RightPos uses Screen.width for the
		// right edge.
		Vector3 tPos = m_cameraUI.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		m_vPos.x = tPos.x + m_fDist;
		transform.position = m_vPos;
	}

	private void RightPos()
	{
		Vector3 tPos = m_cameraUI.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f));
		m_vPos.x = tPos.x - m_fDist;
		transform.position = m_vPos;
	}
}
