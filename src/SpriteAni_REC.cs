/*
 * Animates a recording indicator. While GlobalData.instance.REC is true, it cycles frames 1
 * through the last at m_fDelay. When recording stops, it resets to frame 0, the idle image.
 */
using UnityEngine;

public class SpriteAni_REC : MonoBehaviour
{
	public float m_fDelay = 0.1f;

	public string[] m_strSpriteName = null;
	
	private UISprite m_Sprite = null;				
	private float m_fDelayTime = 0f;
	private int m_iIndex = 0;
	
	private bool m_bREC = false;

	// Use this for initialization
	void Start ()
	{
		m_Sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		RECCheck();
		LoopAni();
	}
	
	void RECCheck()
	{
		// Acts only when the flag changes, so frame 0 is set once per stop.
		if( m_bREC == GlobalData.instance.REC )
			return;

		m_bREC = GlobalData.instance.REC;

		if( m_bREC == false )
			m_Sprite.spriteName = m_strSpriteName[0];
	}
	
    // 녹화 중 반복 재생
	private void LoopAni()
	{
		if( m_bREC == false )
			return;

		m_fDelayTime += Time.deltaTime;
				
		if( m_fDelayTime >= m_fDelay )
		{
			m_fDelayTime = 0;
			
			++m_iIndex;

			if( m_iIndex >= m_strSpriteName.Length )
				m_iIndex = 1;

			m_Sprite.spriteName = m_strSpriteName[m_iIndex];			
		}		
	}	
}
