/*
 * Top bar of the gun edit screen, showing the current character's name, level, coins and jewels,
 * with back, coin purchase, jewel purchase and random part buttons. Update polls saveData every
 * frame and rewrites a label only when its cached value changes. The random part panel opens only
 * when the inventory has a free slot. Back, by button or Escape, returns to the shop scene after a
 * short delay, while Escape during the tutorial asks to exit the game instead.
 */
using UnityEngine;
using System.Collections;

public class UIControls_GunEdit : MonoBehaviour {
	public UIButton m_btnBack;
	public UIButton m_btnCoinPurchase;
	public UIButton m_btnJewelPurchase;
	public UIButton m_btnRandomParts;
	public UILabel m_txtName;
	public UILabel m_txtLevel;
	public UILabel m_txtJewel;
	public UILabel m_txtCoin;
	public GameObject m_objCoinPurchase;
	public GameObject m_objJewelPurchase;
	public GameObject m_objRandomPartsPanel;
	[HideInInspector]
	public bool m_bCardOpen;
	
	private UserSaveData userData;
	private SaveData saveData;
	private SoundManager soundManager;
	
	/// <summary>
	/// The caches start at -1, so the first Update writes every label.
	/// </summary>
	private int m_iLevel = -1;
	private int m_iCoin = -1;
	private int m_iJewel = -1;
	private bool m_bAndroidBackBtn;
	
	/// <summary>
	/// Localization keys for the character names, indexed by the character index, so that index
	/// must be 0 to 3.
	/// </summary>
	private int[] m_iCharName = {
		1041, 1042, 1043, 1044
	};
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start ()
	{
		UIEventListener.Get(m_btnBack.gameObject).onClick += BackBtnEvent;
		UIEventListener.Get(m_btnCoinPurchase.gameObject).onClick += CoinPurchaseBtnEvent;
		UIEventListener.Get(m_btnJewelPurchase.gameObject).onClick += JewelPurchaseBtnEvent;
		UIEventListener.Get(m_btnRandomParts.gameObject).onClick += RandomPartsBtnEvent;
		
		m_txtName.text = GlobalData.instance.localData.GetString( m_iCharName[ userData.m_iCharacterIndex ] );
		if(saveData.tutorial == 0)
		{
			GlobalData.instance.TutorialLoad();
		}
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnBack.gameObject).onClick -= BackBtnEvent;
		UIEventListener.Get(m_btnCoinPurchase.gameObject).onClick -= CoinPurchaseBtnEvent;
		UIEventListener.Get(m_btnJewelPurchase.gameObject).onClick -= JewelPurchaseBtnEvent;
		UIEventListener.Get(m_btnRandomParts.gameObject).onClick -= RandomPartsBtnEvent;
	}
	
	void Update ()
	{
		LevelCheck();
		CoinCheck();
		JewelCheck();
		BackButton();
	}
	
	void LevelCheck() //레벨체크
	{
		if(m_iLevel != saveData.GetCharacterLevel(userData.m_iCharacterIndex))
		{
			m_iLevel = saveData.GetCharacterLevel(userData.m_iCharacterIndex);
			m_txtLevel.text = m_iLevel.ToString();
		}
	}
	
	void CoinCheck() //코인 체크
	{
		if(m_iCoin != saveData.coin)
		{
			m_iCoin = saveData.coin;
			m_txtCoin.text = m_iCoin.ToString();
		}
	}
	
	void JewelCheck() //잼 체크
	{
		if(m_iJewel != saveData.jewel)
		{
			m_iJewel = saveData.jewel;
			m_txtJewel.text = m_iJewel.ToString();
		}
	}
	
	void BackBtnEvent(GameObject go) //뒤로가기
	{
		soundManager.PlayOneShot(eSound.Button);
		StartCoroutine(ShopScene());
	}
	
	void CoinPurchaseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject panelPurchase = Instantiate(m_objCoinPurchase) as GameObject;
		panelPurchase.transform.parent = transform.root;
		panelPurchase.transform.localScale = Vector3.one;
	}
	
	void JewelPurchaseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject panelPurchase = Instantiate(m_objJewelPurchase) as GameObject;
		panelPurchase.transform.parent = transform.root;
		panelPurchase.transform.localScale = Vector3.one;
	}
	
	void RandomPartsBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		RandomPartsPanelInst();
	}
	
	void RandomPartsPanelInst()
	{
		bool inven_full = true;
		for(int i = 0; i < GlobalData.instance.MaxPartsInven; i++)
		{
			// An item index of 0 marks an empty inventory slot; the first one found opens the
			// panel once and ends the search.
			if(saveData.GetGunPartsInven(0, i) == 0)
			{
				GameObject panelPurchase = Instantiate(m_objRandomPartsPanel) as GameObject;
				panelPurchase.transform.parent = transform.root;
				panelPurchase.transform.localScale = Vector3.one;
				
				m_bCardOpen = true;
				inven_full = false;
				break;
			}
		}
		
		if(inven_full)
		{
			string msgBoxDes = GlobalData.instance.stringData.GetPartsInvenFulll();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, msgBoxDes, string.Empty, 0, 0);
		}
	}
	
	IEnumerator ShopScene()
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("5.Shop");
	}
	void BackButton()
	{
		// GetKeyUp fires once per key release, and the Android back key also reports as Escape.
		if (Input.GetKeyUp(KeyCode.Escape) == true)
		{
			if(saveData.tutorial == 0)
				userData.MsgBoxOneBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetGameExit(), string.Empty, 0, 0);
			else
			{
				if(GlobalData.instance.GetServerDelayBox() == true)
					return;
				// The flag latches on the first Escape, so repeated presses during the 0.3 second
				// wait start only one scene load; it is not reset because the scene is then
				// replaced.
				if(m_bAndroidBackBtn) return;
				m_bAndroidBackBtn = true;
				StartCoroutine(ShopScene());
			}
		}
	}
}
