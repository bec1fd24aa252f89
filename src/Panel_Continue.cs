/*
 * Offers the player a revival before the run ends, with a five-second countdown that ends the run
 * if it runs out. Start picks the revival kind once: Heal when a Revival shop item is owned,
 * otherwise Jewel, which costs m_iJewelCost jewels. Update then runs the countdown and refreshes
 * the jewel label every frame. Both revival paths go through Revival, which restores HP and sends
 * heavy damage to Body-tagged colliders. Every path that closes the panel resets Time.timeScale to
 * 1 and destroys this object.
 */
using UnityEngine;

public class Panel_Continue : MonoBehaviour 
{
	private UserSaveData userData;
	private SaveData saveData;
	private CharacterLevelData levelData;
	private CharacterData charData;
	private SoundManager soundManager;
	private GameEffect gameEffect;

	public UIButton m_btnExit = null;
	public UIButton m_btnRevival = null;
	public UISprite m_sprBG = null;
	public UISprite m_sprCount = null;
	public UILabel m_txtNum = null;
	public UILabel m_txtDes = null;

	private ResultManager m_ResultManager = null;
	private Player player = null;

	private enum eRevivalKind
	{
		Heal,
		Jewel
	}
	
	eRevivalKind m_eRevivalKind;
	/// <summary>
	/// Seconds left on the countdown; CountCheck lowers it by Time.deltaTime and calls ExitClick
	/// once it drops below zero.
	/// </summary>
	private float m_fCountTime = 5.0f;
	/// <summary>
	/// Set as soon as the jewel button is pressed, so the countdown also stays frozen when the
	/// purchase box opens instead of a revival.
	/// </summary>
	private bool m_bCountStop;
	
	private int m_iHaveJewelNum = 0;
	private const int m_iJewelCost = 3;
	
	/// <summary>
	/// Index 0 of this array and of m_strBGName belongs to Heal and index 1 to Jewel, matching the
	/// order RevivalKindSetting reads them.
	/// </summary>
	private int[] m_iDes = {1190, 1189};
	private string[] m_strBGName = {"Resulrection_potion", "Resulrection_jewel"};
	private string[] m_strCountName = {"Deathcounter_1", "Deathcounter_2", "Deathcounter_3", "Deathcounter_4", "Deathcounter_5"};

	/// <summary>
	/// m_iRJ gets a random value from 0 to 1023 in Start and m_iTJ becomes m_iJewelCost minus it,
	/// so while both are untouched they sum to 3.
	/// </summary>
	private int m_iTJ = 0;
	private int m_iRJ = 0;
	
	void Awake()
	{
		userData    = GlobalData.instance.userData;
		saveData    = GlobalData.instance.saveData;
		levelData   = GlobalData.instance.levelData;
		charData    = GlobalData.instance.charData;
		soundManager = GlobalData.instance.soundManager;
		gameEffect  = GlobalData.instance.gameEffect;
	}

	void Start()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnRevival.gameObject).onClick += RevivalBtnEvent;

		m_ResultManager = GameObject.Find("ResultManager").GetComponent<ResultManager>();
		player = GameObject.Find("Player").GetComponent<Player>();
		
		RevivalKindSetting();
		m_iRJ = Random.Range(0, 1024);
		m_iTJ = m_iJewelCost - m_iRJ;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitBtnEvent;
		UIEventListener.Get(m_btnRevival.gameObject).onClick -= RevivalBtnEvent;
	}

	void Update()
	{
		CountCheck();
		JewelNumCheck();
	}

	/// <summary>
	/// Returns true when m_iTJ + m_iRJ no longer equals m_iJewelCost; for example m_iRJ 700 gives
	/// m_iTJ -697, the sum is 3 and the result is false.
	/// </summary>
	private bool HackingCheck()
	{
		bool bCheck = false;
		
		int iJewelSum = m_iTJ+m_iRJ;
		
		if (iJewelSum == m_iJewelCost)
		{
		}
		else
		{
			bCheck = true;
		}
		
		return bCheck;
	}

	void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		ExitClick();
	}

	void RevivalBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);

		if (m_eRevivalKind == eRevivalKind.Jewel)
		{
			m_bCountStop = true;

			// With fewer than 3 jewels the purchase box opens and the panel stays open with the
			// countdown stopped.
			if(saveData.jewel >= m_iJewelCost)
			{
				RevivalClick();
			}
			else
			{
				string msg = GlobalData.instance.stringData.GetPurchaseJewelBox();
				userData.MsgBoxOneBtn(eOneBtnMsgBox.JewelPurchaseBox, msg, string.Empty, 0, 0);
			}
		}
		else
		{
			// The Heal path spends one Revival shop item and does not go through HackingCheck,
			// which only guards the jewel path.
			Revival();

			//상점 아이템 사용 처리
			saveData.UseShopItem((int)eShopItem.Revival, 1);

			Time.timeScale = 1.0f;
			Destroy(gameObject);
		}
	}
	
	void RevivalKindSetting()
	{
		if(saveData.GetShopItem((int)eShopItem.Revival) > 0)
		{
			m_eRevivalKind = eRevivalKind.Heal;
			m_sprBG.spriteName = m_strBGName[0];	
			m_txtNum.text = saveData.GetShopItem((int)eShopItem.Revival).ToString();
			m_txtDes.text = GlobalData.instance.localData.GetString(m_iDes[0]);
		}
		else
		{
			m_eRevivalKind = eRevivalKind.Jewel;
			m_sprBG.spriteName = m_strBGName[1];
			m_txtNum.text = saveData.jewel.ToString();
			m_txtDes.text = GlobalData.instance.localData.GetString(m_iDes[1]);
		}
	}
	
	/// <summary>
	/// Rewrites the label only when the jewel count changes. While a Revival item is owned it skips
	/// the refresh, because the label then shows the item count.
	/// </summary>
	void JewelNumCheck()
	{
		if(saveData.GetShopItem((int)eShopItem.Revival) > 0)
		{
			return;
		}
		
		if(m_iHaveJewelNum == saveData.jewel)
		{
			return;
		}
		
		m_iHaveJewelNum = saveData.jewel;
		m_txtNum.text = saveData.jewel.ToString();
	}

	void CountCheck()
	{
		if(m_bCountStop)
			return;
		
		m_fCountTime -= Time.deltaTime;
		
		// Truncation turns the remaining time into a sprite index: 3.7 seconds gives 3, shown as
		// Deathcounter_4. The first frame subtracts deltaTime from 5.0 before this line, so the
		// index stays within 0 to 4.
		int iCount = (int)m_fCountTime;

		if (m_fCountTime < 0f)
		{
			ExitClick();
		}
		else
		{
			m_sprCount.spriteName = m_strCountName[iCount];
		}
	}
	
	void ExitClick()
	{
		Exit();
		
		Time.timeScale = 1.0f;
		Destroy(gameObject);
	}
	
	void RevivalClick()
	{
		if (HackingCheck() == true)
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
		}
		else
		{
			Revival();

			saveData.InGameRevival(m_iJewelCost);
			
			Time.timeScale = 1.0f;
			Destroy(gameObject);
		}
	}
	
	void Revival()
	{
		GlobalData.instance.Pause = false;

		// HP is rebuilt from the base HP at character index + 1, plus the bonus of every level up
		// to the current one; at level 3 that is base + GetHP(1) + GetHP(2) + GetHP(3).
		int iLevel = saveData.GetCharacterLevel(userData.m_iCharacterIndex);

		userData.m_iHP = charData.GetHP(userData.m_iCharacterIndex + 1);

		for (int i = 1; i < iLevel + 1; i++)
		{
			userData.m_iHP += levelData.GetHP(i);
		}
		
		player.RevivalSetting();
		gameEffect.InstUIEffect(eGameEf.Revial, 1.0f);
		userData.m_fUserUnbeatableTime = 0.5f;

		GrenadeShot();
	}

	void Exit()
	{
		GlobalData.instance.Pause = true;
		m_ResultManager.m_bDeath = true;
		
		m_ResultManager.m_bGameEnd = true;
	}
	
	void GrenadeShot()
	{
		// Every collider tagged Body within 100 units of the world origin gets a GrenadeDamage
		// message; DontRequireReceiver lets colliders without that handler pass without an error.
		Collider[] col = Physics.OverlapSphere(new Vector3(0.0f, 0.0f, 0.0f), 100.0f);
		
		foreach (var c in col)
		{
			if (c.tag == "Body")
			{
				c.collider.SendMessage("GrenadeDamage", 1000000, SendMessageOptions.DontRequireReceiver);	//대충 죽는 값을 보내준다
			}
		}	
		
		gameEffect.InstEffect(eGameEf.GrenadeExplo, 1.0f);
		soundManager.PlayOneShot(eSound.Explosive);
	}

}
