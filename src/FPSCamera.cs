using UnityEngine;

// 메인 카메라: 드래그만큼 시점을 돌린다
public class FPSCamera : MonoBehaviour
{
	private const float MAX_YAW = 60f;
	private const float MAX_PITCH = 30f;

	[HideInInspector] public bool m_bMouseMove;
	[HideInInspector] public Vector2 m_vMouseMove;

	private UserSaveData userData;
	private float m_fSensitivity;

	private void Awake()
	{
		userData = GlobalData.instance.userData;
	}

	private void Start()
	{
		MouseSensitivitySetting();
	}

	// Player sets the drag in its Update, so it is used here after every Update.
	private void LateUpdate()
	{
		if (GlobalData.instance.Pause == true) return;
		if (m_bMouseMove == false) return;

		Vector3 vAngle = transform.localEulerAngles;
		float fYaw = (vAngle.y > 180f) ? vAngle.y - 360f : vAngle.y;
		float fPitch = (vAngle.x > 180f) ? vAngle.x - 360f : vAngle.x;
		fYaw = Mathf.Clamp(fYaw + m_vMouseMove.x * m_fSensitivity, -MAX_YAW, MAX_YAW);
		fPitch = Mathf.Clamp(fPitch - m_vMouseMove.y * m_fSensitivity, -MAX_PITCH, MAX_PITCH);
		transform.localEulerAngles = new Vector3(fPitch, fYaw, 0f);
	}

	// 감도 설정: the default 50 turns 0.1 degree per dragged pixel
	public void MouseSensitivitySetting()
	{
		m_fSensitivity = userData.m_iSensor * 0.002f;
	}
}
