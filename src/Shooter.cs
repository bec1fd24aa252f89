/*
 * Runs the player's gun: firing, spread, recoil, dry fire, magazine and reserve ammo, and
 * reloading. Fire checks the shared next-fire time and spends a round, then AmmoFire spawns
 * projectiles from the camera and plays recoil, sound, animation, muzzle flash and crosshair
 * shake. Reload moves rounds from the reserve into the magazine and pushes the next-fire time back
 * past the reload. Start must run before Fire or Reload, because it fetches the player, camera,
 * weapon and crosshair and copies the player's stats. Each frame Update shows a reload-button
 * effect once the magazine is empty, and Reload removes it.
 */
using UnityEngine;

public class Shooter : MonoBehaviour 
{
	public GameObject m_objProjectilePrefab;
	public int m_iProjectileCount = 1;
	public float ProjectileSpread;
	/// <summary>
	/// Seconds between shots. AbilitySetting replaces it with the player's fire delay.
	/// </summary>
	protected float m_fProjectileFiringRate = 0.1f;

	/// <summary>
	/// Fire does nothing before this Time.time. DryFire and Reload push it forward.
	/// </summary>
	protected float m_fNextAllowedFireTime;
	public GameObject m_objCrosshairPrefab;
	public GameObject m_objMuzzleFlashPrefab;
	public Transform m_trsMuzzleFlashPosLeft;
	public Transform m_trsMuzzleFlashPosRight;
	protected GameObject m_objMuzzleFlash;
	protected MuzzleFlash m_MuzzleFlashComponent;
	/// <summary>
	/// This and the rotation recoil are passed to Weapon.AddForce2 on every shot. DryFire scales
	/// both by m_fMotionDryFireRecoil.
	/// </summary>
	public Vector3 m_vMotionPositionRecoil = new Vector3(0.0f, 0.0f, -0.1f);
	public Vector3 m_vMotionRotationRecoil = new Vector3(-0.5f, 0.0f, 0.0f);
	public float m_fMotionDryFireRecoil = -0.075f;
	protected float m_fMotionPositionReset = 0.5f;
	protected float m_fMotionRotationReset = 0.5f;
	protected float m_fMotionPositionPause = 0.5f;
	protected float m_fMotionRotationPause = 0.5f;
	public float m_fMuzzleFlashFadeSpeed = 0.075f;
	public float m_fTwoHandGunDelay = -1f;
	
	/// <summary>
	/// Reserve rounds outside the magazine. Reload draws from it, and at 0 Reload does nothing.
	/// m_iAmmoCount is the magazine content, and m_iAmmoReloadCount is the full magazine size.
	/// </summary>
	protected int m_iAmmoMaxCount = 30;
	protected int m_iAmmoCount = 0;
	[HideInInspector]
	public float m_fAmmoReloadTime = 1.5f;
	protected int m_iAmmoReloadCount = 30;
	/// <summary>
	/// Reload is ignored before this time. Fire resets it to the current time, so a reload can
	/// start right after any shot.
	/// </summary>
	protected float m_fNextAllowedReloadTime;

	public GameObject m_objReloadBtnEfPrefab;
	protected bool m_bReloadEfShow;

	private SmoothMoves.BoneAnimation m_BoneAnimation;

    public AudioClip m_acSoundFire;
	public AudioClip m_acSoundDryFire;
	public AudioClip m_acSoundReload;
	public Vector2 m_vSoundFirePitch = new Vector2(1.0f, 1.0f);

	private UserSaveData userData;
    private SaveData saveData;
    private Weapon m_Weapon;
	private FPSCamera m_Camera;
	private GameObject m_objReloadBtnEf;
	private Player m_Player;
	private Crosshair m_Crosshair;

    public int AmmoMaxCount
    {
        get { return m_iAmmoMaxCount; }
        set { m_iAmmoMaxCount = value; }
    }

    public int AmmoCount
    {
        get { return m_iAmmoCount; }
        set { m_iAmmoCount = value; }
    }

    public int AmmoReloadCount
    {
        get { return m_iAmmoReloadCount; }
    }

    public float NextAllowedReloadTime
    {
        get { return m_fNextAllowedReloadTime; }
        set { m_fNextAllowedReloadTime = value; }
    }

    public float NextAllowedFireTime
    {
        get { return m_fNextAllowedFireTime; }
        set { m_fNextAllowedFireTime = value; }
    }

	private void Awake()
	{
        userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
	}

	private void Start()
	{
		m_Player = transform.root.GetComponent<Player>();
		// Must follow the m_Player lookup, since AbilitySetting reads the player's magazine,
		// reload and fire-delay values.
		AbilitySetting();
		m_Camera = transform.root.GetComponentInChildren<FPSCamera>();
		m_fNextAllowedFireTime = Time.time;
		m_fNextAllowedReloadTime = Time.time;
        // The magazine starts full, sized by the player's magazine stat.
        m_iAmmoCount = m_iAmmoReloadCount;
		GameObject objCrosshair = Instantiate(m_objCrosshairPrefab) as GameObject;
		objCrosshair.transform.parent = GlobalData.instance.UIRoot.transform;
		objCrosshair.transform.localScale = Vector3.one;
		m_Crosshair = objCrosshair.GetComponentInChildren<Crosshair>();
        m_objMuzzleFlash = (GameObject)Instantiate(m_objMuzzleFlashPrefab, m_Camera.transform.position, m_Camera.transform.rotation);
		m_objMuzzleFlash.transform.parent = m_Camera.transform;
        m_objMuzzleFlash.transform.localPosition = m_trsMuzzleFlashPosRight.localPosition;
        m_MuzzleFlashComponent = (MuzzleFlash)m_objMuzzleFlash.GetComponent("MuzzleFlash");
        m_MuzzleFlashComponent.FadeSpeed = m_fMuzzleFlashFadeSpeed;           

		m_Weapon = transform.GetComponent<Weapon>();
        m_BoneAnimation = gameObject.GetComponentInChildren(typeof(SmoothMoves.BoneAnimation)) as SmoothMoves.BoneAnimation;
	}

	void Update()
	{
		ReloadBtnEffectCheck();
	}

	private void AbilitySetting()
	{
		m_iAmmoMaxCount = m_Player.m_iMagazineAll;
		m_iAmmoReloadCount = m_Player.m_iMagazine;
		m_fAmmoReloadTime = m_Player.m_fReloadTime;
		m_fProjectileFiringRate = m_Player.m_fFireDelay;
	}

	private void ReloadBtnEffectCheck()
	{
		// The flag keeps at most one reload-button effect alive until ReloadBtnEffectDelete clears
		// it.
		if (m_bReloadEfShow == true)
			return;
		if (AmmoCount < 1)
			ReloadBtnEffectInst();
	}

	private void ReloadBtnEffectInst()
	{
		m_bReloadEfShow = true;
		m_objReloadBtnEf = Instantiate(m_objReloadBtnEfPrefab) as GameObject;
		m_objReloadBtnEf.transform.parent = GlobalData.instance.UIRoot.transform;
		m_objReloadBtnEf.transform.localScale = Vector3.one;
		Vector3 pos = new Vector3(400f, 157.041f, 0f);
		m_objReloadBtnEf.transform.localPosition = pos;
	}

	public void ReloadBtnEffectDelete()
	{
		if (m_bReloadEfShow == false)
			return;
		m_bReloadEfShow = false;

		Destroy(m_objReloadBtnEf);


	}
	
	public void Fire()
	{
		if (Time.time < m_fNextAllowedFireTime)
			return;
		// dry fire if clip is empty
		if (AmmoCount < 1)
		{
			DryFire();
			return;
		}

		// ReloadSpeed mode cuts the interval to a third. For example, 0.1 s becomes about 0.033 s.
		float FireRate = m_fProjectileFiringRate;
		if (userData.m_eESPMode == eEspMode.ReloadSpeed)
			FireRate = m_fProjectileFiringRate * 0.333f;

		m_fNextAllowedFireTime = Time.time + FireRate;
		// Lets a reload start immediately after this shot.
		m_fNextAllowedReloadTime = Time.time;
		
		// subtract 1 round from the clip
		AmmoCount -= 1;
		
		// instantiate the projectile
		AmmoFire();

		// twofire gun ability check
		TwoFireCheck();
	}

    /// <summary>
    /// 2연발 능력 체크
    /// </summary>
	private void TwoFireCheck()
	{
		// m_fTwoFirePer is a chance from 0 to 1. Random.value below it triggers a second shot, so
		// 0.8 gives a bonus shot on about 80% of trigger pulls.
		if (m_Player.m_fTwoFirePer <= 0f)
			return;

		// 80 확률인 경우 0.2에서 턴어라운드
		if (Random.value >= m_Player.m_fTwoFirePer)
			return;

		StartCoroutine(TwoFire());
	}

	private System.Collections.IEnumerator TwoFire()
	{
		// The bonus shot comes 0.1 s later. It skips the fire-time gate and does not take a round
		// from AmmoCount.
		yield return new WaitForSeconds(0.1f);
		AmmoFire();
	}

	private void AmmoFire()
	{
        float spread = ProjectileSpread;
        // OnePointShot mode removes all spread.
        if (userData.m_eESPMode == eEspMode.OnePointShot)
            spread = 0f;

		// The springs are reset before the new recoil force is added.
		m_Weapon.ResetSprings(m_fMotionPositionReset, m_fMotionRotationReset, m_fMotionPositionPause, m_fMotionRotationPause);
		m_Weapon.AddForce2(m_vMotionPositionRecoil, m_vMotionRotationRecoil);

		// play the firing sound
		if (userData.m_iSound == 1)
		{
			// The pitch is picked between x and y. The default of (1,1) keeps it fixed.
			audio.pitch = Random.Range(m_vSoundFirePitch.x, m_vSoundFirePitch.y);
			audio.clip = m_acSoundFire;
			audio.Play();
		}
		for (int i = 0; i < m_iProjectileCount; i++)
		{
			// instantiate the projectile
			GameObject instantiatedProjectile = (GameObject)Instantiate(m_objProjectilePrefab, m_Camera.transform.position, m_Camera.transform.rotation);

			// Rotate works in local space. The random roll first turns the yaw axis, so the
			// following yaw of up to ±spread degrees can tilt the shot in any direction around the
			// aim.
			instantiatedProjectile.transform.Rotate(0, 0, Random.Range(0, 360));
			// offset the projectile by up to -projectileSpread..projectileSpread
			instantiatedProjectile.transform.Rotate(0, Random.Range(-spread, spread), 0);

			// Each projectile is removed after 1 second, whatever it hit.
			Destroy(instantiatedProjectile, 1f);
		}
		m_BoneAnimation.Play("Fire");
		m_MuzzleFlashComponent.Shoot(m_fTwoHandGunDelay, m_trsMuzzleFlashPosLeft.localPosition, m_trsMuzzleFlashPosRight.localPosition);
		m_Crosshair.Shake();
	}

	public void DryFire() {
		// The negative factor gives a small reverse kick. For example, (0,0,-0.1) × -0.075 gives
		// (0,0,0.0075).
		m_Weapon.AddForce2(m_vMotionPositionRecoil * m_fMotionDryFireRecoil, m_vMotionRotationRecoil * m_fMotionDryFireRecoil);
		
		// play the dry fire sound
		if (userData.m_iSound == 1)
		{
			audio.pitch = 1.0f;
			audio.PlayOneShot(m_acSoundDryFire);
		}
		
		// set the time to infinity to prevent this method being called before the reload begins
		m_fNextAllowedFireTime = Time.time + 1000000.0f;
	}

	public void Reload()
	{
		if (m_iAmmoMaxCount <= 0)
			return;

		// Stop Reload
		if(Time.time < m_fNextAllowedReloadTime)
			return; 

		float ReloadTime = m_fAmmoReloadTime;
		// In ReloadSpeed mode the reload is instant: no reload animation, and firing is allowed
		// again at once.
		if (userData.m_eESPMode == eEspMode.ReloadSpeed)
			ReloadTime = 0f;

		m_fNextAllowedReloadTime = Time.time + ReloadTime;

		// Example with a magazine size of 30, 12 rounds loaded and 50 in reserve: 18 are needed,
		// so the magazine fills to 30 and the reserve drops to 32. With only 10 in reserve, the
		// magazine gets 22 and the reserve becomes 0.
		int iBulletCount = m_iAmmoReloadCount - m_iAmmoCount;
		if (m_iAmmoMaxCount <= iBulletCount)
        {
            m_iAmmoCount += m_iAmmoMaxCount;
			m_iAmmoMaxCount = 0;
        }
        else
        {
            m_iAmmoCount = m_iAmmoReloadCount;
			m_iAmmoMaxCount -= iBulletCount;
        }

		// When the random item is BulletLimit, the reserve is refilled to the player's full total after every
		// reload.
		if (saveData.random_item == (int)eRandomItem.BulletLimit)	//무한 장전
			m_iAmmoMaxCount = m_Player.m_iMagazineAll;

		// play the reload sound
		if (userData.m_iSound == 1)
		{
			audio.pitch = 1.0f;
			audio.PlayOneShot(m_acSoundReload);
		}

		// disable firing until the reload is complete
		m_fNextAllowedFireTime = Time.time + ReloadTime + ReloadTime * 0.2f;
		if(ReloadTime > 0.001f)
			StartCoroutine(ReloadAnimation());
		ReloadBtnEffectDelete();
	}

	private System.Collections.IEnumerator ReloadAnimation()
	{
		// The reload animation starts 0.4 s after the reload begins.
		yield return new WaitForSeconds(0.4f);
        m_BoneAnimation.Play("Reload");
	}
}
