/*
 * Shows the current character's stats at two levels side by side and closes on the first Fire1
 * press. Both columns are computed the same way: base values from CharacterData plus the sum of
 * each CharacterLevelData increment for levels 1 through the given level.
 */
using UnityEngine;

public class Panel_UpGradeInfo : MonoBehaviour {
	
	public UILabel m_txtBefPower;
	public UILabel m_txtCurPower;
	
	public UILabel m_txtBefHealth;
	public UILabel m_txtCurHealth;
	
	public UILabel m_txtBefMagazine;
	public UILabel m_txtCurMagazine;
	
	public UILabel m_txtBefESPMode;
	public UILabel m_txtCurESPMode;
	
	public UILabel m_txtBefGoldPlus;
	public UILabel m_txtCurGoldPlus;
	
	public UILabel m_txtBefScorePlus;
	public UILabel m_txtCurScorePlus;
	
	public UILabel m_txtBefLevel;
	public UILabel m_txtCurLevel;
	
	private UserSaveData userData;
	private CharacterLevelData levelData;
	private CharacterData charData;
	
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		levelData = GlobalData.instance.levelData;
		charData = GlobalData.instance.charData;
	}
	
	void Update()
	{
		// Destroying the panel is the only way this class closes it.
		if(Input.GetButtonDown("Fire1"))
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Fills the left column from iBefLevel and the right from iCurLevel, and needs the data
	/// references set in Awake.
	/// </summary>
	public void SetInfo(int iBefLevel, int iCurLevel)
	{
		BefLevelSetting(iBefLevel);
		CurLevelSetting(iCurLevel);
	}
	
	private void BefLevelSetting(int iBefLevel)
	{
		// CharacterData rows are 1-based, so the saved character index is shifted by one.
		int iPower = charData.GetPower(userData.m_iCharacterIndex + 1);
		int iHealth = charData.GetHP(userData.m_iCharacterIndex + 1);
		int iMagazine = charData.GetMagazineAll(userData.m_iCharacterIndex + 1); //탄창
		float fESP = charData.GetESPTime(userData.m_iCharacterIndex + 1);
		int iScorePlus = 0;
		int iCoinPlus = 0;
		
		// Example: level 3 adds the increments of levels 1, 2 and 3, while level 0 leaves the base
		// values and zero score and coin bonuses.
		for(int i=1; i<iBefLevel + 1; i++)
		{
			iPower += levelData.GetPower(i);
			iHealth += levelData.GetHP(i);
			iMagazine += levelData.GetMagazineAll(i);
			fESP += levelData.GetESP(i);
			iScorePlus += levelData.GetScore(i);
			iCoinPlus += levelData.GetCoin(i);
		}
		
		if(userData.m_iCharacterIndex == 1)	//카라파파
		{
			// Integer division for character index 1 only, so 40 shows as 6.
			iMagazine /= 6;
		}
		
		m_txtBefLevel.text = iBefLevel.ToString();
		m_txtBefPower.text = iPower.ToString();
		m_txtBefHealth.text = iHealth.ToString();
		m_txtBefMagazine.text = iMagazine.ToString();
		m_txtBefESPMode.text = fESP.ToString();
		m_txtBefGoldPlus.text = iCoinPlus.ToString();
		m_txtBefScorePlus.text = iScorePlus.ToString();
	}
	
	private void CurLevelSetting(int iCurLevel)
	{
		int iPower = charData.GetPower(userData.m_iCharacterIndex + 1);
		int iHealth = charData.GetHP(userData.m_iCharacterIndex + 1);
		int iMagazine = charData.GetMagazineAll(userData.m_iCharacterIndex + 1); //탄창
		float fESP = charData.GetESPTime(userData.m_iCharacterIndex + 1);
		int iScorePlus = 0;
		int iCoinPlus = 0;
		
		// Same accumulation as BefLevelSetting, applied to iCurLevel.
		for(int i=1; i<iCurLevel + 1; i++)
		{
			iPower += levelData.GetPower(i);
			iHealth += levelData.GetHP(i);
			iMagazine += levelData.GetMagazineAll(i);
			fESP += levelData.GetESP(i);
			iScorePlus += levelData.GetScore(i);
			iCoinPlus += levelData.GetCoin(i);
		}
		
		if(userData.m_iCharacterIndex == 1)	//카라파파
		{
			iMagazine /= 6;
		}
		
		m_txtCurLevel.text = iCurLevel.ToString();
		m_txtCurPower.text = iPower.ToString();
		m_txtCurHealth.text = iHealth.ToString();
		m_txtCurMagazine.text = iMagazine.ToString();
		m_txtCurESPMode.text = fESP.ToString();
		m_txtCurGoldPlus.text = iCoinPlus.ToString();
		m_txtCurScorePlus.text = iScorePlus.ToString();
	}
}
