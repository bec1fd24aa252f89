using UnityEngine;

// 인게임 캐릭터 UI: 상태별 얼굴, 맞으면 잠깐 데미지 얼굴, 체력만큼 밝기(그라데이션)
public class CharAni : MonoBehaviour
{
	private const float DAMAGE_TIME = 0.3f;

	public UISprite m_sprNormal;
	public UISprite m_sprDamage;
	public UISprite m_sprDanger;

	private eCharAniState m_eState = eCharAniState.normal;
	private float m_fDamageTime;

	private void Update()
	{
		if (m_fDamageTime <= 0f) return;

		m_fDamageTime -= Time.deltaTime;
		if (m_fDamageTime <= 0f) Show(m_eState);
	}

	// damage shows for a moment over the lasting state (normal or danger).
	public void SetState(eCharAniState eState, int iHpPer)
	{
		float fBright = 0.4f + 0.006f * Mathf.Clamp(iHpPer, 0, 100);
		Color color = new Color(fBright, fBright, fBright, 1f);
		m_sprNormal.color = color;
		m_sprDamage.color = color;
		m_sprDanger.color = color;

		if (eState == eCharAniState.damage)
		{
			m_fDamageTime = DAMAGE_TIME;
			Show(eState);
			return;
		}
		m_eState = eState;
		if (m_fDamageTime <= 0f) Show(m_eState);
	}

	// 회복, 부활: the damage face ends at once
	public void Revival()
	{
		m_fDamageTime = 0f;
		Show(m_eState);
	}

	private void Show(eCharAniState eState)
	{
		m_sprNormal.gameObject.SetActive(eState == eCharAniState.normal);
		m_sprDamage.gameObject.SetActive(eState == eCharAniState.damage);
		m_sprDanger.gameObject.SetActive(eState == eCharAniState.danger);
	}
}
