/*
 * Reads the equipped part abilities from the save data into a per-slot copy. One-off types (11 to
 * 18) are applied once in Start, and timed types (6 to 10) are ticked every frame from Update.
 * Timed slots count fChance down as a delay, then either fire once and reset from the save data,
 * or run fTime as a duration with fTemp as a one-shot marker. Changes go straight into the shared
 * save data and the Player component, so one-off bonuses stack on whatever values those hold at
 * Start.
 */
using UnityEngine;

public class PartsAbilityPlayer : MonoBehaviour
{
	private UserSaveData userData;

	private GameEffect gameEffect;

	private Player playerData;

	private float m_fBaseReloadTime;

	/// <summary>
	/// Working copies of the saved slots; the loops run up to MaxPartsMount, which must not exceed
	/// 5 for these arrays.
	/// </summary>
	private stPartsMountAbility[] m_stBaseAbility = new stPartsMountAbility[5];

	/// <summary>
	/// Per-slot flags set by ReloadBuffContinue; any true slot zeroes the reload time in
	/// ContinueCheck.
	/// </summary>
	private bool[] m_bInvoke_ReloadBuff = new bool[5];

	private void Awake()
	{
		userData = GlobalData.instance.userData;
		gameEffect = GlobalData.instance.gameEffect;
	}

	private void Start()
	{
		playerData = GetComponent<Player>();
		for (int i = 0; i < GlobalData.instance.MaxPartsMount; i++)
		{
			m_bInvoke_ReloadBuff[i] = false;
			AbilityInitSetting(i);
		}
		// Captured before the first Update, so a reload buff that zeroes AmmoReloadTime can later
		// be undone.
		m_fBaseReloadTime = playerData.m_fReloadTime;
		OneCheck();
	}

	private void Update()
	{
		ContinueCheck();
	}

	private void AbilityInitSetting(int iIndex)
	{
		m_stBaseAbility[iIndex].iType = userData.m_stPartsMountAbility[iIndex].iType;
		m_stBaseAbility[iIndex].bOccurrence = userData.m_stPartsMountAbility[iIndex].bOccurrence;
		m_stBaseAbility[iIndex].fChance = userData.m_stPartsMountAbility[iIndex].fChance;
		m_stBaseAbility[iIndex].fTime = userData.m_stPartsMountAbility[iIndex].fTime;
		m_stBaseAbility[iIndex].iPower = userData.m_stPartsMountAbility[iIndex].iPower;
		m_stBaseAbility[iIndex].fTemp = userData.m_stPartsMountAbility[iIndex].fTemp;
		m_stBaseAbility[iIndex].fChancePer = userData.m_stPartsMountAbility[iIndex].fChancePer;
		// Bonus damage as a percent of the current gun damage, e.g. iPower 20 with m_iGunDamage
		// 150 gives 30. Re-reading also restores fChance, fTime and fTemp, so a timed ability
		// starts a fresh cycle.
		m_stBaseAbility[iIndex].iAddPower = (int)(m_stBaseAbility[iIndex].iPower / 100f * userData.m_iGunDamage);
	}

	private void OneCheck()
	{
		for (int i = 0; i < GlobalData.instance.MaxPartsMount; i++)
		{
			if (m_stBaseAbility[i].iType == (int)eGunPartsAbility.None)
			{
				continue;
			}
			switch (m_stBaseAbility[i].iType)
			{
			case (int)eGunPartsAbility.TotalAmmoUp:
				TotalAmmoUpCheck(i);
				break;
			case (int)eGunPartsAbility.MountAmmoUp:
				MountAmmoUpCheck(i);
				break;
			case (int)eGunPartsAbility.TwoFire:
				TwoFireCheck(i);
				break;
			case (int)eGunPartsAbility.AttackUp:
				AttackUpCheck(i);
				break;
			case (int)eGunPartsAbility.CriticalUp:
				CriticalUpCheck(i);
				break;
			case (int)eGunPartsAbility.CriticalDmgUp:
				CriticalDmgUpCheck(i);
				break;
			case (int)eGunPartsAbility.HeadShootDmgUp:
				HeadShootDmgUpCheck(i);
				break;
			}
		}
	}

	private void ContinueCheck()
	{
		for (int i = 0; i < GlobalData.instance.MaxPartsMount; i++)
		{
			if (m_stBaseAbility[i].iType == (int)eGunPartsAbility.None)
			{
				continue;
			}
			switch (m_stBaseAbility[i].iType)
			{
			case (int)eGunPartsAbility.HPRecovery:
				HPRecoveryContinue(i);
				break;
			case (int)eGunPartsAbility.BulletCreate:
				BulletCreateContinue(i);
				break;
			case (int)eGunPartsAbility.AttBuff:
				AttBuffContinue(i);
				break;
			case (int)eGunPartsAbility.ReloadBuff:
				m_bInvoke_ReloadBuff[i] = ReloadBuffContinue(i);
				break;
			case (int)eGunPartsAbility.MonsterAttDown:
				MonsterAttDownContinue(i);
				break;
			}
		}
		// Reload time stays at zero while any slot's buff is active and is restored only when none
		// is; m_bRelodNoTime leaves it untouched either way.
		bool bReloadBuffOn = false;
		for (int i = 0; i < GlobalData.instance.MaxPartsMount; i++)
		{
			if (m_bInvoke_ReloadBuff[i])
			{
				bReloadBuffOn = true;
				break;
			}
		}
		if (userData.m_bRelodNoTime)
		{
			return;
		}
		if (bReloadBuffOn)
		{
			playerData.AmmoReloadTime = 0f;
			// With the reload time at zero, an empty magazine reloads at once.
			if (playerData.AmmoCount <= 0)
			{
				playerData.Reload();
			}
		}
		else
		{
			playerData.AmmoReloadTime = m_fBaseReloadTime;
		}
	}

	private void HPRecoveryContinue(int iIndex)
	{
		// fChance is a countdown in seconds here, not a probability; the effect plays even when HP
		// is already full.
		m_stBaseAbility[iIndex].fChance -= Time.deltaTime;
		if (m_stBaseAbility[iIndex].fChance <= 0f)
		{
			AbilityInitSetting(iIndex);
			if (userData.m_iHP < userData.m_iBaseHP)
			{
				userData.m_iHP += m_stBaseAbility[iIndex].iPower;
				if (userData.m_iHP > userData.m_iBaseHP)
				{
					userData.m_iHP = userData.m_iBaseHP;
				}
			}
			gameEffect.InstUIEffect(eGameEf.LifeUpUI, 2f);
		}
	}

	private void BulletCreateContinue(int iIndex)
	{
		m_stBaseAbility[iIndex].fChance -= Time.deltaTime;
		if (m_stBaseAbility[iIndex].fChance <= 0f)
		{
			AbilityInitSetting(iIndex);
			// Raises reserve ammo by iPower, capped at m_iBaseMagazineAll.
			if (playerData.AmmoMaxCount < userData.m_iBaseMagazineAll)
			{
				playerData.AmmoMaxCount += m_stBaseAbility[iIndex].iPower;
				if (playerData.AmmoMaxCount > userData.m_iBaseMagazineAll)
				{
					playerData.AmmoMaxCount = userData.m_iBaseMagazineAll;
				}
			}
			gameEffect.InstUIEffect(eGameEf.AmmoUpUI, 2f);
		}
	}

	private void AttBuffContinue(int iIndex)
	{
		m_stBaseAbility[iIndex].fChance -= Time.deltaTime;
		if (!(m_stBaseAbility[iIndex].fChance <= 0f))
		{
			return;
		}
		// After the delay, fTime counts down the buff. fTemp >= 0 marks that the bonus hasn't been
		// added yet, so it is added once and removed when fTime runs out.
		m_stBaseAbility[iIndex].fTime -= Time.deltaTime;
		if (m_stBaseAbility[iIndex].fTime <= 0f)
		{
			userData.m_iGunDamage -= m_stBaseAbility[iIndex].iAddPower;
			AbilityInitSetting(iIndex);
		}
		else if (m_stBaseAbility[iIndex].fTemp >= 0f)
		{
			userData.m_iGunDamage += m_stBaseAbility[iIndex].iAddPower;
			m_stBaseAbility[iIndex].fTemp = -1f;
			gameEffect.InstUIEffect(eGameEf.AttUp, m_stBaseAbility[iIndex].fTime);
		}
	}

	private bool ReloadBuffContinue(int iIndex)
	{
		bool result = false;
		m_stBaseAbility[iIndex].fChance -= Time.deltaTime;
		if (m_stBaseAbility[iIndex].fChance <= 0f)
		{
			// Returns true on every frame while the buff runs, so ContinueCheck keeps the reload
			// time at zero.
			m_stBaseAbility[iIndex].fTime -= Time.deltaTime;
			if (m_stBaseAbility[iIndex].fTime <= 0f)
			{
				AbilityInitSetting(iIndex);
			}
			else if (m_stBaseAbility[iIndex].fTemp >= 0f)
			{
				m_stBaseAbility[iIndex].fTemp = -1f;
				result = true;
				gameEffect.InstUIEffect(eGameEf.ReloadSpeedUp, m_stBaseAbility[iIndex].fTime);
			}
			else
			{
				result = true;
			}
		}
		return result;
	}

	private void MonsterAttDownContinue(int iIndex)
	{
		m_stBaseAbility[iIndex].fChance -= Time.deltaTime;
		if (!(m_stBaseAbility[iIndex].fChance <= 0f))
		{
			return;
		}
		m_stBaseAbility[iIndex].fTime -= Time.deltaTime;
		if (m_stBaseAbility[iIndex].fTime <= 0f)
		{
			AbilityInitSetting(iIndex);
			userData.m_bMonsterAttDown = false;
		}
		else if (m_stBaseAbility[iIndex].fTemp >= 0f)
		{
			userData.m_bMonsterAttDown = true;
			m_stBaseAbility[iIndex].fTemp = -1f;
			gameEffect.InstEffect(eGameEf.MonsterAttDown, m_stBaseAbility[iIndex].fTime);
		}
	}

	private void TotalAmmoUpCheck(int iIndex)
	{
		// Percent of the current total, e.g. iPower 50 with m_iMagazineAll 120 adds 60 to both the
		// total and the live reserve.
		int iAddAmmo = (int)(m_stBaseAbility[iIndex].iPower / 100f * playerData.m_iMagazineAll);
		playerData.m_iMagazineAll += iAddAmmo;
		playerData.AmmoMaxCount += iAddAmmo;
	}

	private void MountAmmoUpCheck(int iIndex)
	{
		int iAddAmmo = (int)(m_stBaseAbility[iIndex].iPower / 100f * playerData.m_iMagazine);
		playerData.m_iMagazine += iAddAmmo;
		playerData.AmmoCount += iAddAmmo;
	}

	private void TwoFireCheck(int iIndex)
	{
		playerData.m_fTwoFirePer = m_stBaseAbility[iIndex].fChancePer;
	}

	private void AttackUpCheck(int iIndex)
	{
		int iAddDamage = (int)(m_stBaseAbility[iIndex].iPower / 100f * userData.m_iGunDamage);
		userData.m_iGunDamage += iAddDamage;
	}

	private void CriticalUpCheck(int iIndex)
	{
		// fChance is added as whole critical percent points, truncated.
		userData.m_iCriticalPer += (int)m_stBaseAbility[iIndex].fChance;
	}

	private void CriticalDmgUpCheck(int iIndex)
	{
		userData.m_fAddCriticalDmg += m_stBaseAbility[iIndex].iPower * 0.01f;
	}

	private void HeadShootDmgUpCheck(int iIndex)
	{
		// Assigns rather than adds, so with several such slots the last one wins.
		userData.m_fAddHeadShootDmg = m_stBaseAbility[iIndex].iPower * 0.01f;
	}

}
