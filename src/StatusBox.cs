/*
 * Shows the selected character's emblem and six stats as labels and progress bars. StatusCheck
 * starts from base values in charData and adds levelData gains for every level up to the saved
 * one. It then divides each total by a fixed maximum to fill that stat's bar. CharacterCheck and
 * StatusCheck take the index from m_UI_Status, while Start uses userData's stored index.
 */
using UnityEngine;


public class StatusBox : MonoBehaviour 
{
	public UI_Status m_UI_Status;
	public UISprite m_sprEmblem;
	public UIProgressBar[] m_prgStatusBar;
	public UILabel[] m_txtStatus;
	public UILabel m_txtDes;
	public UILabel m_txtEspDes;

	private UserSaveData userData;
	private SaveData saveData;
	private CharacterData charData;
	private CharacterLevelData levelData;

	/// <summary>
	/// Bar maximums in stat order: power, HP, magazine, ESP, coin, score. A total above its maximum
	/// yields a ratio over 1.
	/// </summary>
	private float[] m_fStatusMax = new float[6] {300, 1000, 1200, 20, 20, 20};
	private float[] m_fStatusCur = new float[6];
	
	private string[] m_strEmbleremName = new string[4]{	"emblerem_1", 
														"emblerem_2", 
														"emblerem_3", 
														"emblerem_4"};
	
	void Awake() 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		charData = GlobalData.instance.charData;
		levelData = GlobalData.instance.levelData;
	}

	void Start()
	{
		// 업그레이드 된 레벨 마크 체킹.
		m_sprEmblem.spriteName = m_strEmbleremName[userData.m_iCharacterIndex];
	}

	public void CharacterCheck()
	{	
		m_sprEmblem.spriteName = m_strEmbleremName[m_UI_Status.GetSelectIndex()];
	}

	public void StatusCheck()
	{
		int iLevel = saveData.GetCharacterLevel(m_UI_Status.GetSelectIndex());
		// An unemployed character at level 0 is shown with the level 1 gains.
		if(iLevel == 0)
		{
			iLevel = 1;
		}

		// charData is keyed from 1, so select index 0 reads entry 1.
		int iPower = charData.GetPower(m_UI_Status.GetSelectIndex() + 1);
		int iHp = charData.GetHP(m_UI_Status.GetSelectIndex() + 1);
		int iMagazine = charData.GetMagazineAll(m_UI_Status.GetSelectIndex() + 1);
		float fEsp = charData.GetESPTime(m_UI_Status.GetSelectIndex() + 1);
		int iCoin = 0;
		int iScore = 0;

		// Levels 1 through iLevel are summed; at level 3 the gains of levels 1, 2 and 3 are all
		// added.
		for(int i = 1; i < iLevel + 1; i ++)
		{
			iPower += levelData.GetPower(i);
			iHp += levelData.GetHP(i);
			iMagazine += levelData.GetMagazineAll(i);
			fEsp += levelData.GetESP(i);
			iCoin += levelData.GetCoin(i);
			iScore += levelData.GetScore(i);
		}
		//------------------------------------- 마가진수
		if(m_UI_Status.GetSelectIndex() == (int)eCharacterKind.Bety)
		{
			// Integer division: a magazine total of 125 becomes 20.
			iMagazine /= 6;
		}
		
		m_fStatusCur[0] = iPower;
		m_fStatusCur[1] = iHp;
		m_fStatusCur[2] = iMagazine;
		m_fStatusCur[3] = fEsp;
		m_fStatusCur[4] = iCoin;
		m_fStatusCur[5] = iScore;
		
		for(int i = 0; i < 6; i ++)
		{
			// Example: power 150 against a maximum of 300 fills the bar to 0.5.
			float fPercent = m_fStatusCur[i] / m_fStatusMax[i];
			
			m_txtStatus[i].text = m_fStatusCur[i].ToString();
			m_prgStatusBar[i].value = fPercent;
		}	

		m_txtDes.text = charData.GetDes(m_UI_Status.GetSelectIndex() + 1);
		m_txtEspDes.text = charData.GetEspDes(m_UI_Status.GetSelectIndex() + 1);
	}
}
