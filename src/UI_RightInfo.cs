/*
 * Drives the right-hand in-game HUD. Each frame it polls the wave number, the player's ammo and
 * maximum ammo, and the grenade count, and it rewrites a label only when the cached value differs.
 * Reload and grenade clicks play a button sound and forward to the Player. Grenade clicks are
 * throttled by a two-second cooldown that Update counts down. The shared references are taken from
 * GlobalData in Awake, so they are ready before Start hooks up the listeners and reads the
 * bullet-limit item.
 */
using UnityEngine;

public class UI_RightInfo : MonoBehaviour
{
	public UIButton m_btnReload;
	public UIButton m_btnGrenade;
	public UISprite m_imgBulletLimit;
			
	public UILabel m_txtWaveNum;
	public UILabel m_txtBullet;
	public UILabel m_txtTotalBullet;
	public UILabel m_txtGrenade;
	
	public Player m_Player;
	
	UserSaveData userData;
	SaveData saveData;
	SoundManager soundManager;
	
	/// <summary>
	/// The -1 values never match real counts, so the first Update writes every label.
	/// </summary>
	int m_iWaveNum = -1;
	int m_iBullet = -1;
	int m_iMaxBullet = -1;
	int m_iGrenade = -1;
	float m_fGrenadeDelay = -1.0f;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start()
	{
		UIEventListener.Get(m_btnReload.gameObject).onClick += ReloadBtnEvent;
		UIEventListener.Get(m_btnGrenade.gameObject).onClick += GrenadeBtnEvent;
		

		// With the bullet-limit item active, the total-ammo label is hidden and the limit icon is
		// shown; otherwise the icon is hidden.
		if (saveData.random_item == (int)eRandomItem.BulletLimit)
		{
			m_txtTotalBullet.gameObject.SetActive(false);
		}
		else
		{
			m_imgBulletLimit.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnReload.gameObject).onClick -= ReloadBtnEvent;
		UIEventListener.Get(m_btnGrenade.gameObject).onClick -= GrenadeBtnEvent;
	}
	
	void Update()
	{
		WaveNumCheck();
		BulletCheck();
		BulletMaxCheck();
		GrenadeCheck();
	}
	
	void WaveNumCheck()
	{
		if (m_iWaveNum == userData.m_iWaveNum)
			return;
		
		m_iWaveNum = userData.m_iWaveNum;
		// Single digits are zero-padded: wave 7 shows "07", while wave 12 shows "12".
		if (m_iWaveNum >= 10)
		{
			m_txtWaveNum.text = m_iWaveNum.ToString();
		}
		else
		{
			m_txtWaveNum.text = "0" + m_iWaveNum.ToString();
		}
	}
	
	void BulletCheck()
	{
		if(m_iBullet == m_Player.AmmoCount)
			return;
		
		m_iBullet = m_Player.AmmoCount;
		m_txtBullet.text = m_iBullet.ToString();
	}
	
	void BulletMaxCheck()
	{
		if(m_iMaxBullet == m_Player.AmmoMaxCount)
			return;
		
		m_iMaxBullet = m_Player.AmmoMaxCount;
		m_txtTotalBullet.text = m_iMaxBullet.ToString();
	}
	
	void GrenadeCheck()
	{
		// The cooldown only runs down while it is positive, so it ticks at frame rate until it
		// passes zero.
		if (m_fGrenadeDelay > 0)
		{
			m_fGrenadeDelay -= Time.deltaTime;
		}
		
		// The count shown is shop grenades plus the character's grenade ability; the sum is
		// recomputed each frame and compared with the cache.
		if(m_iGrenade == saveData.GetShopItem((int)eShopItem.Grenade) + userData.m_iCharacterAbility_Grenade)
			return;
		
		m_iGrenade = saveData.GetShopItem((int)eShopItem.Grenade) + userData.m_iCharacterAbility_Grenade;
		m_txtGrenade.text = m_iGrenade.ToString();
	}
	
	void ReloadBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		m_Player.Reload();
	}
	
	void GrenadeBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// Starting at -1 lets the first press fire. After a press, further presses are ignored for
		// about two seconds, while the button sound still plays.
		if (m_fGrenadeDelay < 0)
		{
			m_fGrenadeDelay = 2.0f;
			m_Player.GrenadeFire();
		}
	}
}
