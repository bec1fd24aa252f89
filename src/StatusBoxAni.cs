/*
 * Slides the status box in horizontally. Start parks it at the world x of a point 1000 pixels past
 * the right screen edge, then tweens it to 10 pixels inside the edge after a 0.3 s delay. SceneOut
 * tweens it back to the parked x.
 */
using UnityEngine;

public class StatusBoxAni : MonoBehaviour 
{
	private Vector3 m_vScreenOutPos;
	private Vector3 m_vScreenInPos;
	
	void Start () 
	{		
		m_vScreenOutPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 1000f, 0f, 0f));
		m_vScreenInPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 10f, 0f, 0f));

		Vector3 vTemp = this.transform.position;
		vTemp.x = m_vScreenOutPos.x;
		this.transform.position = vTemp;
		// Only x is taken from the off-screen point. The box keeps its own y and z, so SceneOut
		// returns it along the same line.
		m_vScreenOutPos = vTemp;
		
		SceneIn();
	}

	#region 로비 페이즈 관련 부분.

	private void SceneIn()
	{
		iTween.MoveTo(this.gameObject, 
						iTween.Hash("x", 		m_vScreenInPos.x, 
									"easeType", "easeOutCubic", 
					            	"loopType", "none", 
									"time", 0.3f,
					            	"delay", 0.3f));
	}
	
	public void SceneOut()
	{
		iTween.MoveTo(this.gameObject, 
					  	iTween.Hash("x", 		m_vScreenOutPos.x,
									"easeType", "easeInCubic", 
									"loopType", "none",
									"time", 0.3f, 
									"delay", 0));
	}

	#endregion
}
