/*
 * Runs the character edit screen's top controls. Every frame it refreshes the coin and jewel
 * labels when the saved amounts change, and it watches the Escape key. The coin and jewel buttons
 * spawn their popup prefabs under the scene root. Back or Escape slides the status box out and
 * loads the shop scene after 0.3 seconds. When the tutorial flag is 0, Start loads the tutorial
 * and Escape opens the game-exit box instead.
 */
using UnityEngine;
using System.Collections;


// 캐릭터 편집좌측 이넘바 관련 Script

public class UIControls_CharacterEdit : MonoBehaviour 
{
	#region public변수 입니다.

	public UIButton m_btnBack;
	public UIButton m_btnCoinPurchase;
	public UIButton m_btnJewelPurchase;
	public UILabel m_txtJewel;										// 보물 갯수
	public UILabel m_txtCoin;										// 코인 갯수
	
	public GameObject m_objCoinPurchase;						// 코인 구입 팝업창
	public GameObject m_objJewelPurchase;						// 보물 구입 팝업창
	
	public StatusBoxAni m_StatusBoxAni;

	#endregion
	
	#region private변수 입니다.

	private SaveData saveData;					// 저장 클래스
	private UserSaveData userData;
	private SoundManager soundManager;

	/// <summary>
	/// -1 differs from any non-negative saved amount, so the first Update writes both labels.
	/// </summary>
	private int m_iCoin = -1;
	private int m_iJewel = -1;
	/// <summary>
	/// Set by the first accepted Escape, so further presses during the 0.3 s wait don't start
	/// another scene load.
	/// </summary>
	private bool m_bAndroidBackBtn;
	#endregion

	#region GlobalData연동 메소드 입니다.

	void Awake()
	{
		saveData = GlobalData.instance.saveData;
		userData = GlobalData.instance.userData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	#endregion

	#region MonoBehaviour 메소드 입니다.
	
	// Use this for initialization
	void Start () 
	{	
		UIEventListener.Get(m_btnBack.gameObject).onClick += BackBtnEvent;
		UIEventListener.Get(m_btnCoinPurchase.gameObject).onClick += CoinPurchaseBtnEvent;
		UIEventListener.Get(m_btnJewelPurchase.gameObject).onClick += JewelPurchaseBtnEvent;

		// A tutorial value of 0 is the same condition that makes Escape offer game exit in
		// BackButton.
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
	}

	// Update is called once per frame
	void Update()
	{
		CoinCheck();
		JewelCheck();
		BackButton();
	}

	#endregion

	#region Coin 체킹 메소드 입니다.
	
	// 코인 개수 체킹.
	private void CoinCheck()
	{	
		// 값이 변하였을 때만 바꾼다.
		if(m_iCoin == saveData.coin)
		{
			return;
		}
		m_iCoin = saveData.coin;

		m_txtCoin.text = m_iCoin.ToString();
	}
	
	// 보물 개수 체킹.
	private void JewelCheck()
	{	
		// 값이 변하였을 때만 바꾼다.
		if(m_iJewel == saveData.jewel)
		{
			return;
		}
		m_iJewel = saveData.jewel;
		
		m_txtJewel.text = m_iJewel.ToString();
	}
	#endregion

	#region UIEvent 메소드 입니다.

	// 뒤로 가기 버튼 이벤트 입니다.
	private void BackBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		m_StatusBoxAni.SceneOut();
		StartCoroutine(ShopScene());
	}

	// 코인 구입버튼 이벤트 입니다.
	private void CoinPurchaseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject obj = Instantiate(m_objCoinPurchase) as GameObject;
		// Setting a parent keeps the world scale, so localScale is reset to one under the root.
		obj.transform.parent = this.transform.root;
		obj.transform.localScale = Vector3.one;
	}

	// 보물 구입버튼 이벤트 입니다.
	private void JewelPurchaseBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		GameObject obj = Instantiate(m_objJewelPurchase) as GameObject;
		obj.transform.parent = this.transform.root;
		obj.transform.localScale = Vector3.one;
	}
	
	#endregion	
	
	#region 씬전환 관련 메소드 입니다.
	
	private IEnumerator ShopScene()
	{
		// The 0.3 s wait equals SceneOut's tween time, so the box finishes leaving before the shop
		// scene loads.
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("5.Shop");
	}
	
	private void BackButton()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(saveData.tutorial == 0)
			{
				userData.MsgBoxOneBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetGameExit(), "");
				return;
			}
			
			// While GlobalData reports a server delay box, Escape is ignored, and the flag stays
			// unset for a later press.
			if(GlobalData.instance.GetServerDelayBox())
			{
				return;
			}
			if(m_bAndroidBackBtn)
			{
				return;
			}
			m_bAndroidBackBtn = true;
			
			m_StatusBoxAni.SceneOut();
			StartCoroutine(ShopScene());
		}
	}
	
	#endregion
}
