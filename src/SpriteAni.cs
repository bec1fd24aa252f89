/*
 * Drives a UISprite each frame in one of four modes set by m_eSpriteKind: cycling frames
 * endlessly, spinning around Z, playing frames once and then destroying the object, or blinking by
 * toggling depth. The timed modes share m_fDelayTime, which adds up deltaTime and resets to zero
 * once the threshold passes.
 */
using UnityEngine;

public class SpriteAni : MonoBehaviour
{
	public float m_fDelay = 0.1f;
	
	public enum eSpriteKind
	{
		loop,
		spin,
		
		delay_index,
		blink,
	}	
	
	public eSpriteKind m_eSpriteKind = eSpriteKind.loop;			// 스프라이트 종류
	public string[] m_strSpriteName = null;					// 스프라이트 이름
	private float m_fStopDelay = 0.15f;							// 정지 대기 시간
	
	private UISprite m_Sprite = null;				
	private float m_fDelayTime = 0f;
	private int m_iIndex = 0;
	
	/// <summary>
	/// Stays 0 in this class, so the first frame is the one held for m_fStopDelay.
	/// </summary>
	private int m_iDelayIndex = 0;

	// 깜빡 거림
	private bool m_bBlink = false;
	private int m_iOriginDepth = 0;

	// Use this for initialization
	void Start ()
	{
		m_Sprite = GetComponent<UISprite>();
		m_iOriginDepth = m_Sprite.depth;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( m_eSpriteKind )
		{
		case eSpriteKind.loop:
			LoopAni();
			break;

		case eSpriteKind.spin:
			SpinAni();
			break;
			
		case eSpriteKind.delay_index:
			DelayIndexAni();
			break;
			
			case eSpriteKind.blink:
			BlinkAni();
			break;
			
		}
		
	}
	
    // 무조건 반복 재생
	private void LoopAni()
	{
		m_fDelayTime += Time.deltaTime;
				
		if( m_fDelayTime >= m_fDelay )
		{
			// Resetting to zero drops any overshoot. With a delay of 0.1 and frames of 0.06 s, the
			// switch happens at 0.12 s and the next count starts from 0.
			m_fDelayTime = 0;
			
			++m_iIndex;

			if( m_iIndex >= m_strSpriteName.Length )
				m_iIndex = 0;

			m_Sprite.spriteName = m_strSpriteName[m_iIndex];			
		}		
	}
	
	
	// 무조건 회전
	private void SpinAni()
	{
		// Turns 70 degrees per second about local Z, about 5.1 s per full turn.
		transform.Rotate(0.0f, 0.0f, -Time.deltaTime * 70f, Space.Self);
	}	
	
	// 인덱스 딜레이
	private void DelayIndexAni()
	{
		float f_Delay = m_fDelay;
		
		// 정지해야하는 인덱스야
		if( m_iIndex == m_iDelayIndex )
			f_Delay = m_fStopDelay;
		
		// 딜레이 계산한 다음에 간섭을 하자
		m_fDelayTime += Time.deltaTime;
		
		// 딜레이시간이 경과된 경우 Index 교체
		if( m_fDelayTime >= f_Delay )
		{
			m_fDelayTime = 0;
			
			// 카운트를 증가 시키고
			++m_iIndex;

			// 만약 만값이면 지운다.
			if( m_iIndex >= m_strSpriteName.Length )
			{
				// With four names and the default delays, frame 0 shows for 0.15 s and frames 1 to
				// 3 for 0.1 s each, so the object is destroyed after about 0.45 s. The return
				// keeps the index from reading past the end.
				Destroy(gameObject);
				return;
			}
		}
		
		// 스프라이트 명을 교체하자
		m_Sprite.spriteName = m_strSpriteName[m_iIndex];					
	}
	
	// 깜빡거림
	private void BlinkAni()
	{
		m_fDelayTime += Time.deltaTime;
		
		// 딜레이시간이 경과된 경우 상태 교체
		if( m_fDelayTime >= m_fDelay )
		{
			m_fDelayTime = 0;
			
			// 상태 변경
			m_bBlink = !m_bBlink;
			
			if( m_bBlink == true )
				m_Sprite.depth = -10;
			else
				m_Sprite.depth = m_iOriginDepth;
			
		}		
	}
}
