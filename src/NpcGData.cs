using UnityEngine;

// 몬스터 게임 데이터 (NpcManager / BossManager 가 채운다)
public class NpcGData : MonoBehaviour
{
	[HideInInspector] public float m_fSpeed;
	[HideInInspector] public int m_iPower;
	[HideInInspector] public int m_iHealth;
	[HideInInspector] public bool m_bIceColor;
	[HideInInspector] public float m_fReflectDmgPer;
}
