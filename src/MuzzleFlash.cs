using UnityEngine;

// 총구 화염: 발사 때 보였다가 FadeSpeed씩(프레임마다) 사라진다. 쌍권총은 지연 후 왼쪽에서 한번 더
public class MuzzleFlash : MonoBehaviour
{
	[HideInInspector] public float FadeSpeed = 0.075f;

	private float m_fAlpha;
	private float m_fLeftDelay = -1f;
	private Vector3 m_vLeftPos;
	private Material m_Material;

	private void Awake()
	{
		m_Material = renderer.material;
		SetAlpha(0f);
	}

	private void Update()
	{
		if (m_fLeftDelay >= 0f)
		{
			m_fLeftDelay -= Time.deltaTime;
			if (m_fLeftDelay < 0f)
			{
				transform.localPosition = m_vLeftPos;
				SetAlpha(1f);
			}
		}

		if (m_fAlpha <= 0f) return;
		SetAlpha(m_fAlpha - FadeSpeed);
	}

	// A negative delay means one gun: only the right muzzle flashes.
	public void Shoot(float fTwoHandGunDelay, Vector3 vLeftPos, Vector3 vRightPos)
	{
		transform.localPosition = vRightPos;
		SetAlpha(1f);
		m_fLeftDelay = fTwoHandGunDelay;
		m_vLeftPos = vLeftPos;
	}

	private void SetAlpha(float fAlpha)
	{
		m_fAlpha = (fAlpha < 0f) ? 0f : fAlpha;
		Color color = m_Material.color;
		color.a = m_fAlpha;
		m_Material.color = color;
	}
}
