/*
 * Shake jumps the crosshair to 1.3 times its Awake scale, and Update shrinks it back over 1/8 s,
 * passing 1.15 halfway.
 */
using UnityEngine;

// 조준점: 발사할 때마다 커졌다가 돌아온다
public class Crosshair : MonoBehaviour
{
	private Vector3 m_vBaseScale;
	private float m_fShake;

	private void Awake()
	{
		m_vBaseScale = transform.localScale;
	}

	private void Update()
	{
		if (m_fShake <= 0f) return;

		m_fShake -= Time.deltaTime * 8f;
		if (m_fShake < 0f) m_fShake = 0f;
		transform.localScale = m_vBaseScale * (1f + m_fShake * 0.3f);
	}

	public void Shake()
	{
		m_fShake = 1f;
		transform.localScale = m_vBaseScale * 1.3f;
	}
}
