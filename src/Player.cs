/*
 * Sets up the player's gun and combat stats on wake, then on each unpaused frame turns touch, tilt
 * or editor input into camera movement, firing, reloading and grenade throws. Awake reads shared
 * objects from GlobalData and spawns the gun prefab under the FPSCamera. It then computes stats
 * from character, level, ability and item data and writes several into UserSaveData, where Rock
 * reads the gun damage. The ammo properties forward to the Shooter found under the player.
 * DeathCheck hands the end of the game to ResultManager, and ProvisionBox calls the box methods.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour 
{
  	/// <summary>
  	/// Prefix joined with an m_strGun entry to form the path that GunSetting passes to
  	/// Resources.Load.
  	/// </summary>
  	private const string DATA_GUN = "data/InGame/Gun/";  

	public UISprite  	m_imgGrenadeFireUI;
	public GameObject 	m_objPanelContinue;

	/// <summary>
	/// Filled by AbilitySetting during Awake; RevivalSetting later copies m_iMagazine into
	/// AmmoCount and m_iMagazineAll into AmmoMaxCount.
	/// </summary>
	[HideInInspector]public float  m_fFireDelay;
	[HideInInspector]public int    m_iMagazine; 
	[HideInInspector]public float  m_fReloadTime;
	[HideInInspector]public int    m_iMagazineAll;    
    
	private UserSaveData 		userData; 
	private SaveData			saveData;
	private GameEffect  		gameEffect;	
	private CharacterData 		charData;
	private CharacterLevelData 	levelData;	
	private SoundManager 		soundManager;
	public ResultManager 		m_ResultManager;
	private FPSCamera  		m_FPSCamera;
	private Weapon 	   		m_CurrentWeapon;
	private Shooter    		m_CurrentShooter;	

	private Vector2 m_vScreenHalfSize;

	/// <summary>
	/// -1 means no finger. m_iMoveTouchID is claimed when a touch begins, and m_iMoveFingerID
	/// copies it only once a touch moves; only the finger ID steers the camera.
	/// </summary>
	private int m_iMoveTouchID = -1;
	private int m_iMoveFingerID = -1;   

	private int m_iFireFingerID = -1;    
    
	private bool  m_bFire;    
	/// <summary>
	/// m_bGrenadeFireUITime stays true from a throw until GrenadeShot ends, blocking another throw
	/// and driving the blink; the float is the blink timer and m_bGrenadeFireUIShow the icon's
	/// current visibility.
	/// </summary>
	private bool  m_bGrenadeFireUITime;
	private float m_fGrenadeFireUITime;
	private bool  m_bGrenadeFireUIShow;
	private float m_fGyroiValue;
	private int m_iBasePower;
	private int m_iBaseHP;
	private int m_iBaseMagazineAll;
	private float m_fBounsAmmoDelay;
	private float m_fBounsAmmoTime;
	private bool  m_bRevivalAble    = true;
	/// <summary>
	/// Starts far above the 0.5 s sampling interval, so the first GyroiCheck samples the tilt
	/// baseline at once instead of comparing against 0.
	/// </summary>
	private float m_fGyroiCheckTime = 100.0f;    
	
	/// <summary>
	/// Rows are indexed by character and columns by the image index from GetCharImgIndex, so these
	/// must stay within 0..3 and 0..4.
	/// </summary>
	private string[,] m_strGun = new string[,]
	{
		{"1.ValeryGun1","1.ValeryGun2","1.ValeryGun3","1.ValeryGun4","1.ValeryGun5"},
		{"2.BetyGun1","2.BetyGun2","2.BetyGun3","2.BetyGun4","2.BetyGun5"},
		{"3.PaperGun1","3.PaperGun2","3.PaperGun3","3.PaperGun4","3.PaperGun5"},
		{"4.SelletiaGun1","4.SelletiaGun2","4.SelletiaGun3","4.SelletiaGun4","4.SelletiaGun5"}
	};
	
    [HideInInspector]public float  m_fTwoFirePer = -1.0f;
	 
	// === public method ===========================================================================
	public bool mousemove { get { return m_FPSCamera.m_bMouseMove; } }
	public bool gunfire   { get { return m_bFire; } }
	
	/// <summary>
	/// These ammo properties all forward to m_CurrentShooter, so they work only after Awake has
	/// found it.
	/// </summary>
	public int AmmoMaxCount 
	{
		get { return m_CurrentShooter.AmmoMaxCount; }
		set { m_CurrentShooter.AmmoMaxCount = value; }
	}	
		
	public int AmmoCount 
	{
		get { return m_CurrentShooter.AmmoCount; }
		set { m_CurrentShooter.AmmoCount = value; }
	}	
		
	public int AmmoReloadCount 
	{
		get { return m_CurrentShooter.AmmoReloadCount; }   
	}	
	
	public float AmmoReloadTime
	{
        get { return m_CurrentShooter.m_fAmmoReloadTime; }
        set { m_CurrentShooter.m_fAmmoReloadTime = value; }	
	}

	// === base method ===========================================================================
	private void Awake()
	{
		userData  	= GlobalData.instance.userData;
		saveData	= GlobalData.instance.saveData;				
		gameEffect 	= GlobalData.instance.gameEffect;				
		charData 	= GlobalData.instance.charData;
		levelData 	= GlobalData.instance.levelData;				
		soundManager  = GlobalData.instance.soundManager;				
		
		// The camera must be found before GunSetting runs, because the spawned gun is parented to
		// it.
		m_FPSCamera   = GetComponentInChildren<FPSCamera>(); 
		
		GunSetting();
		AbilitySetting();
		
		// Looked up only after GunSetting has parented the new gun under the camera, so components
		// on that prefab are within reach of GetComponentInChildren.
		m_CurrentWeapon = GetComponentInChildren<Weapon>();
		m_CurrentShooter = GetComponentInChildren<Shooter>();
	}
	
	private void Start()
	{
		m_vScreenHalfSize.x = Screen.width * 0.5f;
		m_vScreenHalfSize.y = Screen.height * 0.5f;	

		m_imgGrenadeFireUI.gameObject.SetActive(false);		
	}
	
	private void Update ()
	{
		// Nothing below runs while paused. DeathCheck sets the pause itself, which freezes input
		// until Pause is cleared again.
		if(GlobalData.instance.Pause == true) return;
		
		// Input must be read before InputFire, because InputUpdate recomputes m_bFire from scratch
		// each frame.
		InputUpdate();
		GyroiCheck();
		
		InputFire();
		DeathCheck();
		GrenadeFireUICheck();
		AutoReload();
		BounsAmmoCheck();		
	}		
	
	private void GunSetting()
	{
		int iCharIndex = userData.m_iCharacterIndex;
		int iGunIndex = userData.GetCharImgIndex(saveData.GetCharacterLevel(iCharIndex));
		
		GameObject gun = Instantiate(Resources.Load(DATA_GUN + m_strGun[iCharIndex,iGunIndex])) as GameObject;
		gun.transform.parent = m_FPSCamera.transform;
	}
	
	private void AbilitySetting()
	{		
		// charData indexes characters from 1, hence the +1; saveData and userData use the 0-based
		// index.
		int iCharIndex = userData.m_iCharacterIndex + 1;
		// Each ability point removes 0.15 percent of the base value. For example, iSpeed 20 gives
		// fSpeed 3, so a base speed of 0.5 gives fUpSpeed 0.015 and a fire delay of 0.485. Reload
		// works the same way, while power adds 0.5 percent per point and is truncated to int.
		float fSpeed = 0.15f * saveData.GetGunAbility(userData.m_iCharacterIndex).iSpeed;
		float fUpSpeed = (fSpeed / 100.0f) * charData.GetSpeed(iCharIndex);
		
		float fReload = 0.15f * saveData.GetGunAbility(userData.m_iCharacterIndex).iReload;
		float fUpReload = (fReload / 100.0f) * charData.GetReloadTime(iCharIndex);
		
		float fPower = 0.50f * saveData.GetGunAbility(userData.m_iCharacterIndex).iPower;		
		int iUpPower = (int)((fPower / 100.0f) * charData.GetPower(iCharIndex));

		m_fFireDelay   = charData.GetSpeed(iCharIndex) - fUpSpeed;
		m_iMagazine    = charData.GetMagazine(iCharIndex);
		m_fReloadTime  = charData.GetReloadTime(iCharIndex) - fUpReload;
		m_iBasePower   = charData.GetPower(iCharIndex) + iUpPower;
		m_iBaseHP	   = charData.GetHP(iCharIndex);
		m_iBaseMagazineAll = charData.GetMagazineAll(iCharIndex);
		// Bonus rounds arrive ten fire delays apart, so a 0.2 s delay gives one round every 2 s in
		// BounsAmmoCheck.
		m_fBounsAmmoDelay = m_fFireDelay * 10;
		
		// This item overrides the ability-reduced reload time with zero.
		if(saveData.random_item == (int)eRandomItem.ReloadNoTime)
		{
			userData.m_bRelodNoTime = true;
			m_fReloadTime = 0;
		}

		int iLevel = saveData.GetCharacterLevel(userData.m_iCharacterIndex);
		// Adds the per-level gains for levels 1 through iLevel inclusive; level 0 adds nothing.
		for(int i=1; i < iLevel+1; i++)
		{
			m_iBasePower		+= levelData.GetPower(i);
			m_iBaseHP			+= levelData.GetHP(i);
			m_iMagazine			+= levelData.GetMagazine(i);
			m_iBaseMagazineAll	+= levelData.GetMagazineAll(i);
		}
		
		// Integer division truncates, e.g. 31 becomes 5.
		if(userData.m_iCharacterIndex == (int)eCharacterKind.Bety)
		{
			m_iMagazine = m_iMagazine / 6;
			m_iBaseMagazineAll = m_iBaseMagazineAll / 6;
		}		
		
		userData.m_iHP 				= m_iBaseHP;
		userData.m_iBaseHP 			= m_iBaseHP;
		userData.m_iBaseMagazineAll = m_iBaseMagazineAll;          
        userData.m_iGunBaseDamage   = m_iBasePower;
		
		// Armor is copied from HP before LifeUp doubles it, so it equals the base HP.
		if(saveData.GetShopItem((int)eShopItem.Armor) > 0) userData.m_iArmor = userData.m_iHP;   
		if(saveData.random_item == (int)eRandomItem.LifeUp) userData.m_iHP = m_iBaseHP * 2;
		
		float fPowerUp = 0;		
		// Each source adds 30 percent of base power, so base 100 with both sources gives 160.
		if(saveData.random_item == (int)eRandomItem.AtkUp) fPowerUp += (m_iBasePower / 100.0f) * 30.0f;
		if(saveData.GetShopItem((int)eShopItem.AtkUp) > 0) fPowerUp += (m_iBasePower / 100.0f) * 30.0f;		
		
		userData.m_iGunDamage = m_iBasePower + (int)fPowerUp;

		int iAddMagazine = 0;
		// The magazine shop item doubles the reserve.
		if(saveData.GetShopItem((int)eShopItem.Magazine) > 0) iAddMagazine = m_iBaseMagazineAll;            
		
		m_iMagazineAll = m_iBaseMagazineAll + iAddMagazine;		
	}
	
	public void InputUpdate()
	{
		// Only the value 1 selects one-hand play; any other value uses the two-hand layout.
		if(userData.m_iOneHandPlay == 1)
			OneHandPlay();					
		else
			TwoHandPlay();
	}
	
	public void InputFire()
	{
		if(m_bFire == true)
		{
			m_CurrentShooter.Fire();
		}
	}
	
	private void AutoReload()
	{
		// Reloads only when the clip is empty and reserve remains. With no reserve left,
		// BounsAmmoCheck supplies rounds instead.
		if(AmmoMaxCount <= 0) return;
		if(AmmoCount <= 0) Reload();
	}

	public void Reload()
	{
		// AutoReload and GyroiReloadCheck can call this every frame, so this time gate is what
		// stops a reload from restarting.
		if(Time.time < m_CurrentShooter.NextAllowedReloadTime) return;
		
		m_CurrentShooter.Reload();		
	    m_CurrentWeapon.Reload(m_CurrentShooter.m_fAmmoReloadTime);
	}
	
	public void GrenadeFire()
	{
		// Character-ability grenades and shop grenades are pooled for this check, and the ability
		// ones are spent first.
		if(saveData.GetShopItem((int)eShopItem.Grenade) + userData.m_iCharacterAbility_Grenade <= 0) return;
		// Blocks a second throw until the pending GrenadeShot clears this flag.
		if(m_bGrenadeFireUITime == true) return;
		
		if(userData.m_iCharacterAbility_Grenade > 0)
			userData.m_iCharacterAbility_Grenade -= 1;
		else
			saveData.UseShopItem((int)eShopItem.Grenade,1);
		
		m_bGrenadeFireUITime = true;
		
		StartCoroutine(GrenadeShot());
	}	
	
	private IEnumerator GrenadeShot()
	{		
		yield return new WaitForSeconds(0.5f);	

        // After the half-second wait, sends 10000 grenade damage to each collider tagged Body
        // within 100 units of the world origin. DontRequireReceiver makes objects without a
        // GrenadeDamage method get skipped without error.
        Collider[] colliders = Physics.OverlapSphere (new Vector3(0, 0, 0), 100);		
		foreach (Collider hit in colliders)
		{		
			if(hit.tag == "Body") hit.collider.SendMessage("GrenadeDamage", 10000, SendMessageOptions.DontRequireReceiver);
		}			
		
		gameEffect.InstEffect(eGameEf.GrenadeExplo, 1.0f);
		soundManager.PlayOneShot(eSound.Explosive);				
		// Resetting these stops the blinking and allows the next throw.
		m_imgGrenadeFireUI.gameObject.SetActive(false);
		m_bGrenadeFireUITime = false;
		m_fGrenadeFireUITime = 0;	
		m_bGrenadeFireUIShow = false;
	}	
		
	private void DeathCheck()
	{
		if(userData.m_iHP <= 0)
		{					
			// With tutorial == 1, the first death pauses the game and opens the continue panel
			// once. m_bRevivalAble is not set back anywhere in this class, so a later death takes
			// the else branch. m_bDeath ensures ResultManager is flagged only once.
			if(saveData.tutorial == 1 && m_bRevivalAble == true)
			{
				m_bRevivalAble = false;
				GlobalData.instance.Pause = true;
				GameObject game_object = Instantiate(m_objPanelContinue) as GameObject;  
				GlobalData.instance.UIPositionSetting(game_object, m_objPanelContinue, GlobalData.instance.UIRoot);					
			}
			else if(m_ResultManager.m_bDeath == false)
			{
				// This pause stops Player's Update, but ResultManager keeps counting down because
				// its Update ignores Pause.
				GlobalData.instance.Pause = true;
				m_ResultManager.m_bDeath = true;
				m_ResultManager.m_bGameEnd = true;	

			}		
		}
	}
	
	private void GrenadeFireUICheck()
	{
		if(m_bGrenadeFireUITime == false) return;
		
		m_fGrenadeFireUITime += Time.deltaTime;
		// Flips visibility every 0.1 s, so the icon shows for 0.1 s and hides for 0.1 s, five
		// blinks per second. Overshoot past 0.1 is dropped when the timer resets.
		if(m_fGrenadeFireUITime >= 0.1f)
		{
			m_fGrenadeFireUITime = 0;
			m_bGrenadeFireUIShow = !m_bGrenadeFireUIShow;    
			m_imgGrenadeFireUI.gameObject.SetActive(m_bGrenadeFireUIShow);	
		}
	}
	
	public void AmmoBoxDestroy()
	{
		// Raises the reserve only up to the base amount and leaves any larger reserve unchanged;
		// it never adds on top.
		int iAmmoMax = m_iBaseMagazineAll;
		if(AmmoMaxCount < iAmmoMax) AmmoMaxCount = iAmmoMax;		
				
		gameEffect.InstUIEffect(eGameEf.AmmoUpUI, 2.0f);
		soundManager.PlayOneShot(eSound.TakeItem);
	}
	
	public void HealthBoxDestroy()
	{
		// Restores HP only up to base HP, so HP doubled by LifeUp is not restored, and higher HP
		// is left as it is.
		int iHPMax = m_iBaseHP;
		if(userData.m_iHP < iHPMax) userData.m_iHP = iHPMax;
		
		gameEffect.InstUIEffect(eGameEf.LifeUpUI, 2.0f);
		soundManager.PlayOneShot(eSound.TakeItem);
	}
	
	public void MapMoveStart()
	{
		// Uses the legacy Animation component on this object.
		animation.Play("Player_Walk");
	}

	public void MapMoveStop()
	{
		animation.Stop();
	}
	
	public void RevivalSetting()
	{
		// Refills the clip and reserve to their starting values and clears any pending fire delay
		// and reload-button effect.
		AmmoMaxCount = m_iMagazineAll; 
		AmmoCount 	 = m_iMagazine;
		m_CurrentShooter.NextAllowedFireTime = Time.time;
		m_CurrentShooter.ReloadBtnEffectDelete();		
	}	
	
	private void GyroiCheck()
	{
		// A zero setting disables tilt reload entirely.
		if(userData.m_iMotionReload == 0) return;
		
		m_fGyroiCheckTime += Time.deltaTime;
		if(m_fGyroiCheckTime >=0.5)
		{
			m_fGyroiCheckTime = 0;
			m_fGyroiValue = Input.acceleration.x;
		}
		GyroiReloadCheck();
	}
	
	private void GyroiReloadCheck()
	{
		float fgyroiCompare = Input.acceleration.x - m_fGyroiValue;
		// A swing of more than 0.4 either way from the baseline triggers a reload, e.g. baseline
		// 0.1 and current 0.55. Reload's time gate limits repeats.
		if(fgyroiCompare > 0.4f || fgyroiCompare < -0.4f) Reload();
	}
	
	private void OneHandPlay()
	{
		// Cleared each frame so that a lifted finger stops steering and firing.
		m_FPSCamera.m_bMouseMove = false;
		m_bFire = false;
		
		int touchCount = Input.touchCount;        											
		for (int i = 0; i < touchCount; i++) 
		{
			Touch t = Input.GetTouch (i);
			// Any touch that begins claims the move slot; with several new touches, the last one
			// in the loop wins.
			if(t.phase == TouchPhase.Began) m_iMoveTouchID = t.fingerId;
			
			// Any moving touch promotes the claimed touch. A new finger therefore steers and fires
			// only after some touch has moved.
			if(t.phase == TouchPhase.Moved && m_iMoveTouchID != -1) m_iMoveFingerID = m_iMoveTouchID;
			
			if(t.phase == TouchPhase.Ended && t.fingerId == m_iMoveTouchID)
			{
				m_iMoveTouchID   = -1;
				m_iMoveFingerID  = m_iMoveTouchID;				
			}	
			
			// In one-hand play the same finger both steers the camera and fires.
			if(t.fingerId == m_iMoveFingerID)
			{
	            m_FPSCamera.m_bMouseMove = true;
    	        m_FPSCamera.m_vMouseMove = t.deltaPosition;	
				m_bFire   = true;				            
			}
        }			
	}	
	
	private void TwoHandPlay()
	{
		m_FPSCamera.m_bMouseMove = false;
		m_bFire = false;
		
		int touchCount = Input.touchCount;        											
		for (int i = 0; i < touchCount; i++) 
		{
			Touch t = Input.GetTouch (i);
			if(t.phase == TouchPhase.Began)
			{
				// The left half claims the move finger and the bottom-right quadrant claims the
				// fire finger, since touch y counts up from the bottom. Touches exactly on the
				// centre line or in the top right claim nothing.
				if(t.position.x < m_vScreenHalfSize.x) m_iMoveTouchID = t.fingerId;
				if(t.position.x > m_vScreenHalfSize.x)
				{
					if(t.position.y < m_vScreenHalfSize.y) m_iFireFingerID = t.fingerId;
				}
			}	
			
			// Any moving touch, including the fire finger, promotes the claimed move touch.
			if(t.phase == TouchPhase.Moved && m_iMoveTouchID != -1) m_iMoveFingerID = m_iMoveTouchID;
			
			if(t.phase == TouchPhase.Ended)
			{
				if(t.fingerId == m_iMoveTouchID)
				{
					m_iMoveTouchID   = -1;
					m_iMoveFingerID  = m_iMoveTouchID;				
				}
				else if(t.fingerId == m_iFireFingerID)
				{
					m_iFireFingerID = -1;						
				}	
			}
			
			// Only the move finger steers and only the fire finger sets m_bFire.
			if(t.fingerId == m_iMoveFingerID)
			{
	            m_FPSCamera.m_bMouseMove = true;
    	        m_FPSCamera.m_vMouseMove = t.deltaPosition;
			}
			else if(t.fingerId == m_iFireFingerID)
			{
				m_bFire = true;						
			}
			
        }
	}		

	private void BounsAmmoCheck()
	{
		// Acts only when both the clip and the reserve are empty.
		if(AmmoCount > 0 || AmmoMaxCount > 0) return;
		
		m_fBounsAmmoTime += Time.deltaTime;
		if(m_fBounsAmmoTime >= m_fBounsAmmoDelay)
		{
			m_fBounsAmmoTime = 0;
			AmmoCount += 1;
			// Lets the bonus round be fired at once.
			m_CurrentShooter.NextAllowedFireTime = Time.time; 
		}
	}
	
    /// <summary>
    /// Drives the same state as the touch handlers from mouse and keyboard. Mouse deltas are scaled
    /// by 8, the left button holds fire, R reloads, G throws a grenade, and camera movement stays
    /// on.
    /// </summary>
    public void EditorInputUpdate()
	{
        m_FPSCamera.m_bMouseMove = true;
        m_bFire = false;
         //카메라(유저) 이동
         m_FPSCamera.m_vMouseMove.x = Input.GetAxisRaw ("Mouse X") * 8;
         m_FPSCamera.m_vMouseMove.y = Input.GetAxisRaw ("Mouse Y") * 8;
         
         //발사
         if(Input.GetMouseButton (0))
         {
            m_bFire = true;
         }
         
         //리로드
         if(Input.GetKeyDown (KeyCode.R))
         {
            Reload();
         }
         
         //수류탄 투척
         if(Input.GetKeyDown (KeyCode.G))
         {
             GrenadeFire();
         }        
        
    }
	
}
