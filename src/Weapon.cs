/*
 * Animates a weapon transform with four springs. A positional and a rotational spring pull toward
 * offset rest states, and two additive springs take impulses from AddForce2. FixedUpdate steps all
 * four springs, then adds a random shake force to the rotational spring. Reload switches the rest
 * offsets to an exit pose, and a coroutine restores the default pose after the given delay; each
 * switch goes through Refresh, which rewrites stiffness, damping and rest states. Start creates
 * the springs, so the public methods depend on it having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
	/// <summary>
	/// The primary springs drive Position and Rotation toward their RestState; the "2" springs are
	/// the additive types, and Refresh keeps their RestState at zero.
	/// </summary>
	Spring m_PositionSpring;
	Spring m_PositionSpring2;
	Spring m_RotationSpring;
	Spring m_RotationSpring2;
	
	/// <summary>
	/// Scales the SmoothRandom sample; setting it to 0 turns off shaking entirely in UpdateShakes.
	/// </summary>
	public float m_fShakeSpeed = 0.05f;
	/// <summary>
	/// Per-axis multiplier on the shake force; with the default, the y component is always zeroed.
	/// </summary>
	public Vector3 m_vShakeAmplitude = new Vector3(0.25f, 0.0f, 2.0f);
	protected Vector3 m_vShake = Vector3.zero;
	
	/// <summary>
	/// Rest offsets used while reloading; by default the weapon sits 1 unit lower and turned 40
	/// around x.
	/// </summary>
	public Vector3 m_vPositionExitOffset = new Vector3(0.0f, -1.0f, 0.0f);
	public Vector3 m_vRotationExitOffset = new Vector3(40.0f, 0.0f, 0.0f);
	/// <summary>
	/// Rest offsets restored after a reload; they are protected, so derived classes can set their
	/// own.
	/// </summary>
	protected Vector3 m_vPositionDefaultOffset = new Vector3(0.0f, 0.0f, 0.0f);
	protected Vector3 m_vRotationDefaultOffset = new Vector3(0.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// Current targets, which Refresh copies into the primary springs' RestState.
	/// </summary>
	Vector3 m_vPositionOffset = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// The primary springs are soft (stiffness 0.01) and the additive ones stiff (0.95).
    /// </summary>
    float m_fPositionSpringStiffness = 0.01f;
    float m_fPositionSpringDamping = 0.25f;
    float m_fPositionSpring2Stiffness = 0.95f;
    float m_fPositionSpring2Damping = 0.53f;
	
    Vector3 m_vRotationOffset = Vector3.zero;
    float m_fRotationSpringStiffness = 0.01f;
    float m_fRotationSpringDamping = 0.3f;
    float m_fRotationSpring2Stiffness = 0.95f;
    float m_fRotationSpring2Damping = 0.94f;
	
	void Start()
	{
		m_PositionSpring = new Spring(transform, Spring.TransformType.Position);
		m_PositionSpring.RestState = m_vPositionOffset;
		
		m_PositionSpring2 = new Spring(transform, Spring.TransformType.PositionAdditive);
		m_PositionSpring2.MinVelocity = 0.00001f;
		
		m_RotationSpring = new Spring(transform, Spring.TransformType.Rotation);
		m_RotationSpring.RestState = m_vRotationOffset;
		
		m_RotationSpring2 = new Spring(transform, Spring.TransformType.RotationAdditive);
		m_RotationSpring2.MinVelocity = 0.00001f;		
		
		// Stiffness and damping are set only inside Refresh, so the springs take no settings until
		// this call.
		Refresh();
	}
	
	void FixedUpdate()
	{
		// The springs advance before UpdateShakes adds this tick's rotational force.
		m_PositionSpring.FixedUpdate();
		m_PositionSpring2.FixedUpdate();
		m_RotationSpring.FixedUpdate();
		m_RotationSpring2.FixedUpdate();
		
		UpdateShakes();

	}
	
  /// <summary>
  /// Adds a positional and an angular force to the additive springs.
  /// </summary>
  public void AddForce2(Vector3 positional, Vector3 angular)
  {
    m_PositionSpring2.AddForce(positional);
    m_RotationSpring2.AddForce(angular);
  }
	
  /// <summary>
  /// Updates the inertial shakes which cause a constant disturbance to simulate handling of
  /// the weapon.
  /// </summary>
  void UpdateShakes()
  {
    if (m_fShakeSpeed != 0.0f) // Avoid lots of meaningless calculations.
    {
      // Multiplying by 60 times smoothDeltaTime normalises the force to a 60 fps frame: the factor
      // is about 1 at 60 fps and about 2 at 30 fps.
      m_vShake = Vector3.Scale(SmoothRandom.GetVector3Centered(m_fShakeSpeed), m_vShakeAmplitude) * (60.0f * Time.smoothDeltaTime);
      m_RotationSpring.AddForce(m_vShake);
    }
  }
	
  /// <summary>
  /// Moves the positional and rotational springs towards their rest states. A pause time other
  /// than 0 fades the spring velocity back in over that time.
  /// </summary>
  public void ResetSprings(float positionReset, float rotationReset, float positionPauseTime = 0.0f, float rotationPauseTime = 0.0f)
  {
    // Vector3.Lerp clamps the fraction to 0–1: 0 leaves the state as it is, 0.5 moves halfway and
    // 1 snaps to rest.
    m_PositionSpring.State = Vector3.Lerp(m_PositionSpring.State, m_PositionSpring.RestState, positionReset);
    m_RotationSpring.State = Vector3.Lerp(m_RotationSpring.State, m_RotationSpring.RestState, rotationReset);
    if (positionPauseTime != 0.0f)
    {
      m_PositionSpring.ForceVelocityFadeIn(positionPauseTime);
    }
    if (rotationPauseTime != 0.0f)
    {
      m_RotationSpring.ForceVelocityFadeIn(rotationPauseTime);
    }
	}
	
	/// <summary>
	/// Only the rest targets change, and the springs then ease toward the exit pose. A reload that
	/// overlaps another starts a second coroutine, and each one restores the defaults after its own
	/// delay.
	/// </summary>
	public void Reload(float fDelay)
	{
		m_vPositionOffset = m_vPositionExitOffset;
		m_vRotationOffset = m_vRotationExitOffset;
		
		Refresh();
		
		StartCoroutine(DefaultPosition(fDelay));
	}
	
	IEnumerator DefaultPosition(float fDelay)
	{
		// The delay is in scaled seconds. If the object is deactivated or destroyed first, the
		// coroutine stops and the exit offsets remain.
		yield return new WaitForSeconds(fDelay);
		
		m_vPositionOffset = m_vPositionDefaultOffset;
		m_vRotationOffset = m_vRotationDefaultOffset;
		
		Refresh();
	}
	
    void Refresh()
    {
      // Each scalar is applied equally to all three axes.
      m_PositionSpring.Stiffness = new Vector3(m_fPositionSpringStiffness, m_fPositionSpringStiffness, m_fPositionSpringStiffness);
      // Damping is stored as one minus the setting, so 0.25 reaches the spring as 0.75 on each
      // axis.
      m_PositionSpring.Damping = Vector3.one - new Vector3(m_fPositionSpringDamping, m_fPositionSpringDamping, m_fPositionSpringDamping);
      m_PositionSpring2.Stiffness = new Vector3(m_fPositionSpring2Stiffness, m_fPositionSpring2Stiffness, m_fPositionSpring2Stiffness);
      m_PositionSpring2.Damping = Vector3.one - new Vector3(m_fPositionSpring2Damping, m_fPositionSpring2Damping, m_fPositionSpring2Damping);
	  
      m_RotationSpring.Stiffness = new Vector3(m_fRotationSpringStiffness, m_fRotationSpringStiffness, m_fRotationSpringStiffness);
      m_RotationSpring.Damping = Vector3.one - new Vector3(m_fRotationSpringDamping, m_fRotationSpringDamping, m_fRotationSpringDamping);
      m_RotationSpring2.Stiffness = new Vector3(m_fRotationSpring2Stiffness, m_fRotationSpring2Stiffness, m_fRotationSpring2Stiffness);
      m_RotationSpring2.Damping = Vector3.one - new Vector3(m_fRotationSpring2Damping, m_fRotationSpring2Damping, m_fRotationSpring2Damping);
	  
	  // rest state 설정
	  m_PositionSpring.RestState = m_vPositionOffset;
      // The additive springs rest at zero whatever the reload state, so only the primary springs
      // follow the pose offsets.
      m_PositionSpring2.RestState = Vector3.zero;
      m_RotationSpring.RestState = m_vRotationOffset;
      m_RotationSpring2.RestState = Vector3.zero;
    }
}
