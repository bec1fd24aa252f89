/*
 * Slides the shop's left and right boxes in from beyond the screen edges when the scene starts,
 * and back out when SceneOut is called. Start converts screen positions to world positions through
 * the main camera, parks both boxes off screen, and stores the in and out x targets; SceneIn and
 * SceneOut tween only x with iTween, so each box keeps its y and z.
 */
using UnityEngine;

public class ShopBoxScene : MonoBehaviour {

	public GameObject m_objLeftBox;
	
	public GameObject m_objRightBox;
	
	private Vector3 m_vScreenOutLeftPos;
	private Vector3 m_vScreenOutRightPos;
	private Vector3 m_vScreenInLeftPos;
	private Vector3 m_vScreenInRightPos;
	
	void Start () {
		
		float fWidth = Screen.width;
		// Margins scale with screen width against an 800-pixel base; for example, a width of 1600
		// gives a 50-pixel right margin and a 100-pixel left margin.
		float fRightBoxMargin = 25 * fWidth / 800.0f;
		float fLeftBoxMargin = fRightBoxMargin * 2.0f;

       	float fHeight = Screen.height;
        float fRatio = fWidth / fHeight;

        // Aspect ratios of about 4:3 use fixed 10-pixel margins and shrink the right box to 90% to
        // fit.
        if (fRatio >= 1.332f && fRatio <= 1.334f)
		{
			fLeftBoxMargin = 10;
			fRightBoxMargin = 10;

            m_objRightBox.transform.localScale = new Vector3(0.9f, 0.9f, 1);
		}

        // Points 1000 pixels past either screen edge serve as the off-screen x targets.
        m_vScreenOutLeftPos = Camera.main.ScreenToWorldPoint(new Vector3(-1000, 0, 0));
        m_vScreenOutRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 1000, 0, 0));
        m_vScreenInLeftPos = Camera.main.ScreenToWorldPoint(new Vector3(fLeftBoxMargin, 0, 0));
        m_vScreenInRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - fRightBoxMargin, 0, 0));
		
        Vector3 pos = m_objLeftBox.transform.position;
        pos.x = m_vScreenOutLeftPos.x;
        m_objLeftBox.transform.position = pos;
        // The stored out position becomes the box's full parked position, keeping its own y and z.
        m_vScreenOutLeftPos = pos;

        pos = m_objRightBox.transform.position;
        pos.x = m_vScreenOutRightPos.x;
        m_objRightBox.transform.position = pos;
        m_vScreenOutRightPos = pos;		
		
		SceneIn();
	}
	
	void SceneIn()
	{
		// Waits 0.3 seconds, then eases both boxes to their in-screen x over 0.3 seconds.
		iTween.MoveTo(m_objLeftBox, iTween.Hash("x", m_vScreenInLeftPos.x,
													 "easeType", "easeOutCubic", "loopType", "none",
													 "time", 0.3f, "delay", 0.3f));
		iTween.MoveTo(m_objRightBox, iTween.Hash("x", m_vScreenInRightPos.x,
													 "easeType", "easeOutCubic", "loopType", "none",
													 "time", 0.3f, "delay", 0.3f));															
	}	

    public void SceneOut()
    {
        // Starts with no delay and lasts 0.3 seconds; callers wait that long before changing
        // scene.
        iTween.MoveTo(m_objLeftBox, iTween.Hash("x", m_vScreenOutLeftPos.x,
                                                     "easeType", "easeInCubic", "loopType", "none",
                                                     "time", 0.3f, "delay", 0));
        iTween.MoveTo(m_objRightBox, iTween.Hash("x", m_vScreenOutRightPos.x,
                                                     "easeType", "easeInCubic", "loopType", "none",
                                                     "time", 0.3f, "delay", 0));
    }		
	
}
