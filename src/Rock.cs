/*
 * Flying rock that does nothing until Setting turns on m_bFlying. While flying, it moves toward
 * negative z, bobs on a sine curve and optionally spins. Reaching z -17 damages the player and
 * removes it. Gun hits subtract the player's m_iGunDamage and grenades subtract the sent value; at
 * zero HP it bursts with an effect chosen by m_bRotation.
 */
using UnityEngine;

public class Rock : MonoBehaviour 
{     
	public bool m_bRotation;
    [HideInInspector]public bool m_bFlying = false;
	[HideInInspector]public int m_iPower;	
	
	private UserSaveData userData;
	private SoundManager soundManager;	
	private GameEffect  gameEffect;
	
	private float m_fXPos;
	
	private float m_fDist;
	private float m_fTime = 0;
	
	private float m_fSpeed = 11f;	
	private float m_fDropSpeed = 1f;
	private float m_fHeight = 4.5f;	
	private float m_fHP = 1.0f;
	
	private Vector3 m_vRot = Vector3.zero;
	
	private void Awake()
	{
		userData = GlobalData.instance.userData;		
		soundManager = GlobalData.instance.soundManager;		
		gameEffect = GlobalData.instance.gameEffect;
	}
	
	private void Start () 
	{
		m_fXPos = transform.position.x;
	}
	
	private void Update () 
	{
		if(GlobalData.instance.Pause == true) return;
		
		FlyingCheck();			
	}
	
	private void FlyingCheck()
	{
		if(m_bFlying == false) return;
		
		RockPosCheck();
		RockRotationCheck();
	}		
	
	private void RockPosCheck()
	{
		m_fTime += Time.deltaTime * m_fDropSpeed;   
		Vector3 vPos = transform.position;
		vPos.z -= m_fSpeed * Time.deltaTime;
		// Height follows m_fHeight times sin of the elapsed time, starting from sin_time. The x
		// position scales with distance to z -17: at z 17 the factor is 34 × 0.0294 ≈ 1, which
		// keeps the start x, and at z -17 it is 0.
		vPos.y = m_fHeight * Mathf.Sin(m_fTime);
		m_fDist = 17 + vPos.z;
		vPos.x = m_fXPos * m_fDist * 0.0294f;
			
		transform.position = vPos;
		
		// A rock that is not shot down reaches this line and hits the player.
		if(transform.position.z <= -17)
		{
			PlayerHit();
		}			
	}
	
	private void RockRotationCheck()
	{
		if(m_bRotation == false) return;
		
		// Rotates about 5 degrees per second around x.
		m_vRot.x = Time.deltaTime * 5;
		transform.Rotate(m_vRot);	
	}
	
	private void PlayerHit()
	{
		userData.CharacterDamage(m_iPower, eGameEf.UserDamagePunch);
		if(Random.value < 0.5f) soundManager.PlayOneShot(eSound.PunchDamage1);
		else soundManager.PlayOneShot(eSound.PunchDamage2);
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Must be called with bFlying true before the rock moves or takes damage.
	/// </summary>
	public void Setting(bool bFlying, int iPower, float fHP, float height, float sin_time)
	{
		m_bFlying = bFlying;
		m_iPower = iPower;
		m_fHP = fHP;
		
		m_fHeight = height;
		m_fTime = sin_time;
	}
	
	public void Damage(Vector3 vPos)
	{
		if(m_bFlying == false) return;		

		// Uses the damage value that Player.AbilitySetting stored in userData.
		m_fHP -= userData.m_iGunDamage;
		if(m_fHP <= 0.0f)
		{			
			if(m_bRotation == true)
			{
				gameEffect.InstEffect(eGameEf.MonsterExplosion, transform.position);
			}
			else
			{
				gameEffect.InstEffect(eGameEf.DestoryDust, transform.position);
			}
			
			soundManager.PlayOneShot(eSound.RockBroken);
			Destroy(gameObject);
		}
	}	
	
	public void GrenadeDamage(int iValue)
	{
		if(m_bFlying == false) return;
		
		// Player's grenade sends 10000, which breaks any rock with HP up to that amount; unlike
		// Damage, no break sound is played.
		m_fHP -= iValue;
		if(m_fHP <= 0)
		{
			if(m_bRotation == true)
			{
				gameEffect.InstEffect(eGameEf.MonsterExplosion, transform.position);
			}
			else
			{
				gameEffect.InstEffect(eGameEf.DestoryDust, transform.position);
			}			
			
			Destroy(gameObject);
		}		
	}
}
