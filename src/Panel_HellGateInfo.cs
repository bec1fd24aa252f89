/*
 * Slides the info box in from beyond the right screen edge, then after two seconds or a Fire1
 * press slides it out to the left and destroys the panel.
 */
using UnityEngine;

public class Panel_HellGateInfo : MonoBehaviour
{
	public GameObject m_InfoBox;
	Vector3 m_vRightPos;
	Vector3 m_vLeftPos;

	float m_fHideDelayTime;
	
	// Use this for initialization
	void Start ()
	{
		Vector3 ObjPos = m_InfoBox.transform.position;
		
		//카메라를 기준으로 좌표 적용
		m_vRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width +1000f, 0, 0)); 
		// These points lie 1000 pixels past each screen edge, converted to world space; only their
		// x is used.
		m_vLeftPos = Camera.main.ScreenToWorldPoint(new Vector3(-1000f, 0, 0));
		
		//시작 화면 밖
		ObjPos.x = m_vRightPos.x;
		m_InfoBox.transform.position = ObjPos;
		
		iTween.MoveTo( m_InfoBox, iTween.Hash( "x", 0
             ,  "easeType", "easeOutCubic" , "loopType", "none"
             ,  "time", 0.3f, "delay", 0 ) );
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_fHideDelayTime += Time.deltaTime;
		if( m_fHideDelayTime >= 2f )
			InfoOut();
		
		if(Input.GetButtonDown("Fire1"))
			InfoOut();
	}

	void InfoOut()
	{
		iTween.MoveTo( m_InfoBox, iTween.Hash( "x", m_vLeftPos.x
             ,  "easeType", "easeInCubic" , "loopType", "none"
             ,  "time", 0.3f, "delay", 0 ) );
		
		Destroy( gameObject, 0.4f );
		// Disabling stops Update from calling InfoOut again on later frames, and the 0.4 second
		// destroy lets the 0.3 second slide finish.
		enabled = false;
	}
}
