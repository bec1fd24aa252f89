/*
 * The creator sets m_fEspTime; with 10 s the bar reads 0.5 after 5 unpaused seconds, and paused
 * time is not counted.
 */
using UnityEngine;

// ESP 모드 게이지: m_fEspTime 동안 줄어든 뒤 사라진다
public class EspModeGage : MonoBehaviour
{
	public UIProgressBar m_prgGage;
	[HideInInspector] public float m_fEspTime;

	private float m_fTime;

	private void Update()
	{
		if (GlobalData.instance.Pause == true) return;

		m_fTime += Time.deltaTime;
		float fValue = 1f - m_fTime / m_fEspTime;
		if (fValue <= 0f)
		{
			fValue = 0f;
			Destroy(gameObject);
		}
		m_prgGage.value = fValue;
	}
}
