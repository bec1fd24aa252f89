using UnityEngine;
using System.Collections;

public class UIControls_Shop : MonoBehaviour
{
	public UIButton m_btnEveryPlay;
	public GameObject m_btnBack;
	public GameObject m_btnStart;
	public GameObject m_btnCoinPurchase;
	public GameObject m_btnJewelPurchase;
	public UILabel m_txtName;
	public UILabel m_txtLevel;
	public UILabel m_txtJewel;
	public UILabel m_txtCoin;
	public GameObject m_objCoinPurchase;
	public GameObject m_objJewelPurchase;
	public GameObject m_objPanelEveryPlayMenu;

	private SaveData saveData;
	private UserSaveData userData;
	private SoundManager soundManager;

	private ShopBoxScene m_ShopBoxScene;

	private bool m_bAndroidBackBtn;

	int m_iCharacterIndex = -1;
	int m_iLevel = -1;
	int m_iCoin = -1;
	int m_iJewel = -1;
	
	int[] m_iCharName = {1041, 1042, 1043, 1044};
	
	void Awake()
	{
		saveData = GlobalData.instance.saveData;
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_btnEveryPlay.gameObject).onClick += EveryPlayEvent;
		UIEventListener.Get (m_btnBack).onClick += BackBtnEvent;
		UIEventListener.Get (m_btnStart).onClick += StartBtnEvent;
		UIEventListener.Get (m_btnCoinPurchase).onClick += CoinPurchaseBtnEvent;
		UIEventListener.Get (m_btnJewelPurchase).onClick += JewelPurchaseBtnEvent;
		m_ShopBoxScene = GetComponent<ShopBoxScene>();
		
		//tutorial
		if( saveData.tutorial == 0 )
		{
			GlobalData.instance.TutorialLoad();
		}
		
		//everyplay
		if( EveryPlayManager.instance.IsEveryPlay() == false )
		{
			m_btnEveryPlay.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		UIEventListener.Get (m_btnEveryPlay.gameObject).onClick -= EveryPlayEvent;
		UIEventListener.Get (m_btnBack).onClick -= BackBtnEvent;
		UIEventListener.Get (m_btnStart).onClick -= StartBtnEvent;
		UIEventListener.Get (m_btnCoinPurchase).onClick -= CoinPurchaseBtnEvent;
		UIEventListener.Get (m_btnJewelPurchase).onClick -= JewelPurchaseBtnEvent;
	}
	
	// Update is called once per frame
	void Update ()
	{
		CharacterCheck();
		LevelCheck();
		CoinCheck();
		JewelCheck();
		BackButton();
	}
	
	void CharacterCheck()
	{
		if(m_iCharacterIndex == userData.m_iCharacterIndex)
			return;
		m_iCharacterIndex = userData.m_iCharacterIndex;
		m_txtName.text = GlobalData.instance.localData.GetString(m_iCharName[m_iCharacterIndex]);
	}
	
	void LevelCheck()
	{
		if(m_iLevel == saveData.GetCharacterLevel(userData.m_iCharacterIndex))
			return;
		m_iLevel = saveData.GetCharacterLevel(userData.m_iCharacterIndex);
		m_txtLevel.text = m_iLevel.ToString();
	}
	
	void CoinCheck()
	{
		if(m_iCoin == saveData.coin)
			return;
		m_iCoin = saveData.coin;
		m_txtCoin.text = m_iCoin.ToString();
	}
	
	void JewelCheck()
	{
		if(m_iJewel == saveData.jewel)
			return;
		m_iJewel = saveData.jewel;
		m_txtJewel.text = m_iJewel.ToString();
	}
	
	void EveryPlayEvent(GameObject go)
	{
		if(GlobalData.instance.REC == true)
		{
			EveryPlayManager.instance.StopRecording();
		}
		else
		{
			soundManager.PlayOneShot(eSound.Button);
			GameObject obj = (GameObject)Instantiate(m_objPanelEveryPlayMenu);
			obj.transform.parent = transform.root;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
		}
	}
	
	void BackBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		m_ShopBoxScene.SceneOut();
		StartCoroutine(this.RankingScene());
	}
	
	void StartBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		m_ShopBoxScene.SceneOut();
		StartCoroutine(this.StageSelectScene());
	}
	
	void CoinPurchaseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject obj = (GameObject)Instantiate(m_objCoinPurchase);
		obj.transform.parent = transform.root;
		obj.transform.localScale = Vector3.one;
	}
	
	void JewelPurchaseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject obj = (GameObject)Instantiate(m_objJewelPurchase);
		obj.transform.parent = transform.root;
		obj.transform.localScale = Vector3.one;
	}
	
	IEnumerator RankingScene()
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("3.Ranking");
	}
	
	IEnumerator StageSelectScene()
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("6.StageSelect");
	}
	
	void BackButton()
	{//Android back key
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			if(saveData.tutorial == 0)
			{
				userData.MsgBoxOneBtn( eOneBtnMsgBox.GameExit , GlobalData.instance.stringData.GetGameExit()
					, string.Empty, 0, 0);
				return;
			}
			else
			{
				#if UNITY_EDITOR
				#elif UNITY_ANDROID
				if( GlobalData.instance.GetServerDelayBox() )
					return;
				#else
				if( GlobalData.instance.GetServerDelayBox() )
					return;
				#endif
				
				if( m_bAndroidBackBtn )
					return;
				
				m_bAndroidBackBtn = true;
				
				m_ShopBoxScene.SceneOut();
				StartCoroutine( RankingScene() );
			}
		}
	}
}
