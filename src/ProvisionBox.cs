/*
 * Supply box: when Damage is called, it shows dust and has the object named "Player" refill ammo
 * or health according to m_eBoxKind.
 */
using UnityEngine;

public class ProvisionBox : MonoBehaviour 
{
	public eBoxKind m_eBoxKind;
	
	private GameEffect gameEffect;     
	private Player m_Player;	
	
	private void Awake()
	{		
		gameEffect = GlobalData.instance.gameEffect;		
		m_Player = GameObject.Find("Player").GetComponent<Player>();				
	}	

	public void Damage(Vector3 vPos)
	{
		gameEffect.InstEffect(eGameEf.DestoryDust, transform.position);
		
		switch(m_eBoxKind)
		{
		case eBoxKind.AmmoBox:
			m_Player.AmmoBoxDestroy();				
			break;
		case eBoxKind.HealthBox:
			m_Player.HealthBoxDestroy();				
			break;
		}
		
		// Destroys the parent object, so the box must sit under one.
		Destroy(transform.parent.gameObject);
	}	
}
