//--------------------------------------------------------------------------------
// BossHealthBar.cs
// 보스 체력바.
//--------------------------------------------------------------------------------


using UnityEngine;


//================================================================================
// 보스 UI.
//================================================================================
public class BossHealthBar : MonoBehaviour
{
	//--------------------------------------------------------------------------------
	public	UIProgressBar		m_prgNormalBar;
	/// <summary>
	/// Shown briefly over the normal bar after each health change; Start hides it and Update hides
	/// it again 0.1 s later.
	/// </summary>
	public	UIProgressBar		m_prgDamageBar;


	//--------------------------------------------------------------------------------
	private	int		m_iMax;
	/// <summary>
	/// SetCurHealth divides by m_iMax, so SetInfo has to run first with a nonzero maximum.
	/// </summary>
	private	int		m_iCur;

	private	bool	m_bDamageShow;
	private	float	m_fDamageTime;


	//--------------------------------------------------------------------------------
	void Start()
	{
		m_prgDamageBar.gameObject.SetActive( false );
	}


	//--------------------------------------------------------------------------------
	void Update()
	{
		if (m_bDamageShow)
		{
			m_fDamageTime += Time.deltaTime;
			// Each SetCurHealth resets this timer, so repeated hits keep the damage bar visible
			// until 0.1 s after the last one.
			if (m_fDamageTime >= 0.1f)
			{
				m_bDamageShow = false;
				m_prgDamageBar.gameObject.SetActive( false );
			}
		}
	}


	//--------------------------------------------------------------------------------
	public void SetInfo(int iMax, eBossPos e_pos)
	{
		m_iMax = iMax;
		m_iCur = m_iMax;


		m_prgNormalBar.value = 1f;
		m_prgDamageBar.value = 1f;


		// Side bosses get a bar half as wide, moved 100 world units left or right; Center keeps
		// the prefab's scale and position.
		if (e_pos != eBossPos.Center)
		{
			Vector3 v3Scale = transform.localScale;
			v3Scale.x *= 0.5f;
			transform.localScale = v3Scale;

			if (e_pos == eBossPos.Left)
			{
				Vector3 v3Pos = transform.position;
				v3Pos.x -= 100f;
				transform.position = v3Pos;
			}
			else if (e_pos == eBossPos.Right)
			{
				Vector3 v3Pos = transform.position;
				v3Pos.x += 100f;
				transform.position = v3Pos;
			}
		}
	}


	//--------------------------------------------------------------------------------
	public void SetCurHealth(int iHealth)
	{
		// An unchanged value is ignored, so the damage bar flashes only when health actually
		// changes.
		if (m_iCur == iHealth) return;
		m_iCur = iHealth;


		// Example: a max of 200 and health of 50 give 0.25 for both bars.
		float fPercent = (float)m_iCur / m_iMax;

		m_prgNormalBar.value = fPercent;
		m_prgDamageBar.value = fPercent;


		m_prgDamageBar.gameObject.SetActive( true );
		m_bDamageShow = true;
		m_fDamageTime = 0f;
	}
}
