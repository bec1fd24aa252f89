/*
 * Shows the selected chapter's art and title, slides the art in from the right, and hides it after
 * two seconds or a Fire1 press. 0.3 seconds after start it forces story mode and has UI_ModeSelect
 * resync its toggles.
 */
using UnityEngine;
using System.Collections;

public class Panel_MapInfo : MonoBehaviour
{
	public UISprite m_sprMap;
	public UILabel m_txtMapTitle;
	string[] m_strMapName = {"Chapter01_intro", "Chapter02_intro", "Chapter03_intro", "Chapter04_intro" 
		, "Chapter05_intro", "Chapter06_intro"};
	int[] m_iMapName = {1132, 1133, 1134, 1135, 1136, 1137};

	/*스크립트 접근*/
	UI_ModeSelect m_uiModeSelect;

	Vector3 m_vRightPos;
	Vector3 m_vLeftPos;

	float m_fHideDelayTime;

	// Use this for initialization
	void Start ()
	{
		/*스크립트 접근*/
		m_uiModeSelect = GameObject.Find("UI_ModeSelect").GetComponent<UI_ModeSelect>();
		
		// m_iSelectMapIndex is 1-based: map 3 picks element 2, "Chapter03_intro", and key 1134, so
		// values outside 1 to 6 go out of range.
		m_sprMap.spriteName = m_strMapName[GlobalData.instance.userData.m_iSelectMapIndex-1];
		m_txtMapTitle.text 
			= GlobalData.instance.localData.GetString(m_iMapName[GlobalData.instance.userData.m_iSelectMapIndex-1]);
		
		Vector3 ObjPos = m_sprMap.transform.position;
		
		//카메라를 기준으로 좌표 적용
		m_vRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width +1000f, 0, 0)); 
		m_vLeftPos = Camera.main.ScreenToWorldPoint(new Vector3(-1000f, 0, 0));
		
		//시작 화면 밖
		ObjPos.x = m_vRightPos.x;
		m_sprMap.transform.position = ObjPos;
		
		iTween.MoveTo( m_sprMap.gameObject, iTween.Hash( "x", 0
				,  "easeType", "easeOutCubic" , "loopType", "none"
				,  "time", 0.3f, "delay", 0 ) );
		
		StartCoroutine(this.UISetting());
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
		iTween.MoveTo( m_sprMap.gameObject, iTween.Hash( "x", m_vLeftPos.x
             ,  "easeType", "easeInCubic" , "loopType", "none"
             ,  "time", 0.3f, "delay", 0 ) );
		
		// The destroy is delayed past the 0.3 second slide-out so the tween can finish.
		Destroy( gameObject, 0.4f );
	}
	
	IEnumerator UISetting()
	{
		// Waits out the 0.3 second slide-in before changing the mode selection.
		yield return new WaitForSeconds(0.3f);
		GlobalData.instance.userData.m_iSelectStage = (int)eChoiceKind.Story;
		m_uiModeSelect.GameModeCheck();
	}
}
