/*
 * Moves the object along its own x axis by m_fSpeed each frame, not scaled by time, and snaps it
 * back to x = m_fResetPos once it passes twice that value, giving a looping scroll.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour
{
	public float m_fSpeed;
	public float m_fResetPos;
	
	float m_fPosY;
	float m_fResetSize;
	
	void Start()
	{
		m_fPosY = transform.localPosition.y;
		m_fResetSize = m_fResetPos * 2.0f;
	}
	
	void Update()
	{
		transform.Translate(m_fSpeed, 0.0f, 0.0f);
		
		// The sign picks the side: with 5, the object resets above x=10 back to 5; with -5, it
		// resets below x=-10 back to -5.
		if (m_fResetPos > 0)
		{
			if (transform.localPosition.x > m_fResetSize)
			{
				transform.localPosition = new Vector3(m_fResetPos, m_fPosY, 0.0f);
			}
		}
		else
		{
			if (transform.localPosition.x < m_fResetSize)
			{
				transform.localPosition = new Vector3(m_fResetPos, m_fPosY, 0.0f);
			}
		}
	}
}
