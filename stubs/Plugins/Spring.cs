// Stand-in for the gun-sway spring helper (Spring): a damped spring per axis that drives a transform's
// local position or rotation, set absolutely or added on top, stepped once per FixedUpdate.
using UnityEngine;

public class Spring
{
	public enum TransformType { Position, PositionAdditive, Rotation, RotationAdditive }

	public Vector3 State, RestState, Velocity;
	public Vector3 Stiffness = new Vector3(0.5f, 0.5f, 0.5f);
	public Vector3 Damping = new Vector3(0.75f, 0.75f, 0.75f);
	public float MinVelocity = 0.0000001f;
	readonly Transform m_transform;
	readonly TransformType m_type;
	float m_fFade = 1f, m_fFadeStep;

	public Spring(Transform transform, TransformType type)
	{
		m_transform = transform;
		m_type = type;
	}

	public void AddForce(Vector3 force) { Velocity += force * m_fFade; }

	// The spring's velocity is held back to nothing and eased in again over the given seconds.
	public void ForceVelocityFadeIn(float seconds)
	{
		m_fFade = seconds > 0f ? 0f : 1f;
		m_fFadeStep = seconds > 0f ? Time.deltaTime / seconds : 0f;
	}

	public void FixedUpdate()
	{
		if (m_fFade < 1f) m_fFade = Mathf.Min(1f, m_fFade + m_fFadeStep);
		Velocity += Vector3.Scale(RestState - State, Stiffness);
		Velocity = Vector3.Scale(Velocity, Damping) * m_fFade;
		if (Velocity.sqrMagnitude < MinVelocity * MinVelocity) Velocity = Vector3.zero;
		State += Velocity;
		switch (m_type)
		{
			case TransformType.Position: m_transform.localPosition = State; break;
			case TransformType.PositionAdditive: m_transform.localPosition += State; break;
			case TransformType.Rotation: m_transform.localEulerAngles = State; break;
			case TransformType.RotationAdditive: m_transform.localEulerAngles += State; break;
		}
	}
}
