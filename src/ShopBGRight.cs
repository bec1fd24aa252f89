/*
 * Runs the shop's right box: six toggles choose an item, the purchase button spends coins on it,
 * and the sixth toggle is a random box that plays a short opening animation before showing what it
 * gave. Toggle clicks go through RadioBtnClick, which resets the box visuals and loads the cost
 * and description from shopitemData. PurchaseClick and RetryBtnClick spend coins through
 * saveData.ItemPurchase; for the random box they set m_eState to State1, and Update then steps
 * State1 to State2, with the RandomBoxResult coroutine returning it to None after 1.5 seconds.
 * Three more buttons open ticket, jewel and coin panels as new objects.
 */
using UnityEngine;
using System.Collections;

public class ShopBGRight : MonoBehaviour {
	
	
	public GameObject m_btnPurchase;
	public GameObject m_btnRetry;
	public GameObject m_btnTicketPurchase;
	public GameObject m_btnJewelPurchase;
	public GameObject m_btnCoinPurchase;

	/// <summary>
	/// Needs at least six toggles; toggle n (0-based) selects item n + 1.
	/// </summary>
	public UIToggle[] m_rtnItem;									// ToggleBtn
	
	public UISprite m_sprChoiceIcon;								// 구입할 아이템 아이콘
	public UISprite m_sprRandomIcon;								// 구입한 랜덤박스 아이콘
	public UISprite m_sprRandomAni;
	
	public UILabel[] m_txtItemNum;									// 아이템 개수
	public UILabel m_txtRetryCost;									// 재추첨 비용
	public UILabel m_txtPruchaseCost;								// 구입 비용
	public UILabel m_txtItemDes;
	
	public Transform[] m_trsRandomAni;
	
	public GameObject m_objTicketPurchase;
	public GameObject m_objJewelPurchase;
	public GameObject m_objCoinPurchase;
	
	
    private UserSaveData userData;
    private SaveData saveData;
    private ShopItemData shopitemData;
    private RandomItemData randomitemData;
    private SoundManager soundManager;
		
	/// <summary>
	/// None means idle, State1 means a random box has just been bought and the animation must
	/// start, and State2 means the opening animation is running.
	/// </summary>
	private eRandomBoxState m_eState = eRandomBoxState.None;
	
	/// <summary>
	/// Index into m_strRandomBoxName: 0 is the closed box, and 1..4 are the frames cycled during
	/// the animation.
	/// </summary>
	private int m_iRandomBoxImgIndex;								// 랜덤박스 이미지
	private float m_fBoxAniTime;									// 랜덤박스 애니메이션 시간
	/// <summary>
	/// One-based item index 1..6, where 6 is the random box; it starts at 1 so Start can show the
	/// first item.
	/// </summary>
	private int m_iChoiceIndex = 1;									// 구입할 아이템 타입
	private int m_iCost;											// 구입비용
	
	/// <summary>
	/// m_iRC is a random offset in 52..375, and m_iTC holds the costs of items 1..6 minus that
	/// offset.
	/// </summary>
	private int m_iRC;
	private int[] m_iTC = new int[6];
	
	
	// 아이템 아이콘
	private string[] m_strRandomIconName = {"out_shop_atkicon",
											"out_shop_healicon",
											"out_shop_magazineupicon",
											"out_shop_fastreloadicon",
											"out_shop_scoreicon",
											"out_shop_coin30icon"};
	
	// 토글 아이템 아이콘											
	private string[] m_strChoiceIconName = {"out_shop_granadeicon",
											"out_shop_atkicon",
											"out_shop_armoricon",
											"out_shop_healicon",
											"out_shop_magazineicon",
											"out_shop_randomicon2",
											"out_shop_atkicon",
											"out_shop_healicon",
											"out_shop_magazineupicon",
											"out_shop_fastreloadicon",
											"out_shop_scoreicon",
											"out_shop_coin30icon"};											
											
	// 랜덤 박스
	private string[] m_strRandomBoxName = {"out_shop_randomicon",										
											"out_shop_randomani01",
											"out_shop_randomani02",
											"out_shop_randomani03",
											"out_shop_randomani04"};

    void Awake()
    {
		userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
        shopitemData = GlobalData.instance.shopitemData;
        randomitemData = GlobalData.instance.randomitemData;
        soundManager = GlobalData.instance.soundManager;
    }
	
	void Start () {
		
		UIEventListener.Get(m_btnPurchase).onClick += PurchaseBtnEvent;
		UIEventListener.Get(m_btnRetry).onClick += RetryBtnEvent;
		UIEventListener.Get(m_btnTicketPurchase).onClick += TicketPurchaseBtnEvent;
		UIEventListener.Get(m_btnJewelPurchase).onClick += JewelPurchaseBtnEvent;
		UIEventListener.Get(m_btnCoinPurchase).onClick += CoinPurchaseBtnEvent;
        UIEventListener.Get(m_rtnItem[0].gameObject).onClick += Item1BtnEvent;
        UIEventListener.Get(m_rtnItem[1].gameObject).onClick += Item2BtnEvent;
        UIEventListener.Get(m_rtnItem[2].gameObject).onClick += Item3BtnEvent;
        UIEventListener.Get(m_rtnItem[3].gameObject).onClick += Item4BtnEvent;
        UIEventListener.Get(m_rtnItem[4].gameObject).onClick += Item5BtnEvent;
        UIEventListener.Get(m_rtnItem[5].gameObject).onClick += Item6BtnEvent;
				
		// Shows item 1's cost and description before any toggle is clicked.
		m_iCost = shopitemData.GetCost(m_iChoiceIndex);
		m_txtPruchaseCost.text = m_iCost.ToString();
		m_txtItemDes.text = shopitemData.GetDes(m_iChoiceIndex).ToString();
		
		// Item 6 is the random box, so the retry label shows the random-box cost.
		m_txtRetryCost.text = shopitemData.GetCost(6).ToString();
		
		ItemNumSetting();							// 아이템 개수 셋팅
		
		// RandomBoxInit hides the choice icon, so it is switched back on right after.
		RandomBoxInit();
		m_sprChoiceIcon.gameObject.SetActive(true);
		m_sprChoiceIcon.spriteName = m_strChoiceIconName[m_iChoiceIndex - 1];       // 구입한 아이템 아이콘

		m_iRC = Random.Range(52, 376);

		m_iTC[0] = shopitemData.GetCost(1) - m_iRC;
		m_iTC[1] = shopitemData.GetCost(2) - m_iRC;
		m_iTC[2] = shopitemData.GetCost(3) - m_iRC;
		m_iTC[3] = shopitemData.GetCost(4) - m_iRC;
		m_iTC[4] = shopitemData.GetCost(5) - m_iRC;
		m_iTC[5] = shopitemData.GetCost(6) - m_iRC;
		
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnPurchase).onClick -= PurchaseBtnEvent;
		UIEventListener.Get(m_btnRetry).onClick -= RetryBtnEvent;
		UIEventListener.Get(m_btnTicketPurchase).onClick -= TicketPurchaseBtnEvent;
		UIEventListener.Get(m_btnJewelPurchase).onClick -= JewelPurchaseBtnEvent;
		UIEventListener.Get(m_btnCoinPurchase).onClick -= CoinPurchaseBtnEvent;
        UIEventListener.Get(m_rtnItem[0].gameObject).onClick -= Item1BtnEvent;
        UIEventListener.Get(m_rtnItem[1].gameObject).onClick -= Item2BtnEvent;
        UIEventListener.Get(m_rtnItem[2].gameObject).onClick -= Item3BtnEvent;
        UIEventListener.Get(m_rtnItem[3].gameObject).onClick -= Item4BtnEvent;
        UIEventListener.Get(m_rtnItem[4].gameObject).onClick -= Item5BtnEvent;
        UIEventListener.Get(m_rtnItem[5].gameObject).onClick -= Item6BtnEvent;		
	}
	
	void Update()
	{
		RandomBoxCheck();
		BoxAniCheck();
	}
	
	bool HackingCheck(int index)
	{
		bool bHackingCheck = false;
		
		if(m_iCost <= 0)
		{
			bHackingCheck = true;	
		}
		
		return bHackingCheck;
	}	

	// 상자 비주얼 초기화
	void RandomBoxInit()
	{
        m_btnPurchase.gameObject.SetActive(true);
        m_btnRetry.gameObject.SetActive(false);
		m_sprChoiceIcon.gameObject.SetActive(false);
		
		// A negative saveData.random_item hides the result icon; otherwise it picks the icon at
		// that index, so the value must stay below six.
		if(saveData.random_item >= 0)
		{
			m_sprRandomIcon.spriteName = m_strRandomIconName[saveData.random_item];
		}
		else
		{
			m_sprRandomIcon.gameObject.SetActive(false);
		}
	}	
	
	// 라디오 버튼 클릭
	void RadioBtnClick(int iIndex)
	{
		// Resetting first hides the retry button and puts the purchase button back whenever the
		// selection changes.
		RandomBoxInit();
		m_sprChoiceIcon.gameObject.SetActive(true);
		// The first six entries of m_strChoiceIconName belong to toggles 1..6, so the one-based
		// index is shifted down by one.
		m_sprChoiceIcon.spriteName = m_strChoiceIconName[iIndex - 1];	// 현재 선택된 아이템
		
		m_iChoiceIndex = iIndex;										
		m_iCost = shopitemData.GetCost(m_iChoiceIndex);
		m_txtPruchaseCost.text = m_iCost.ToString();
		
		m_txtItemDes.text = shopitemData.GetDes(m_iChoiceIndex).ToString();
		
		// Runs after the labels are updated, so a bad cost is already on screen when the exit box
		// appears.
		if(HackingCheck(m_iChoiceIndex))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());	
			return;	
		}
		
	}

	// 구입 버튼 클릭
	void PurchaseClick()
	{
		// A coin balance equal to the cost is enough; anything less opens the coin-purchase prompt
		// and buys nothing.
		if(HackingCheck(m_iChoiceIndex))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());	
			return;	
		}
		
		if(saveData.coin < m_iCost)
		{
			string strMsgBox = GlobalData.instance.stringData.GetPurchaseCoinBox();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.CoinPurchaseBox, strMsgBox);
			return;
		}
			
		if(m_iChoiceIndex == 6)
		{
			m_eState = eRandomBoxState.State1;								// 상자를 연다.
			// Random.Range(0, 6) gives 0..5, one value per entry of m_strRandomIconName; the -1
			// passed to ItemPurchase marks the random-box purchase.
			int iRandom = Random.Range(0, 6);	
            saveData.ItemPurchase(m_iCost, -1, iRandom);					// 돈을 소비하고 (랜덤박스, 랜덤번호)
		}
		else
		{
			// Items 1..5 map to shop slots 0..4, and the counts are redrawn at once; the random
			// box has no count label.
			int iIndex = m_iChoiceIndex - 1;
            saveData.ItemPurchase(m_iCost, iIndex, 0);						// 돈을 소비하고 (선택 박스, 0)
			ItemNumSetting();
		}
			
	}
	
	// 랜덤 박스 체크
	void RandomBoxCheck()
	{
		if(m_eState == eRandomBoxState.None)
			return;
		
		// State2 has no work here; BoxAniCheck advances the animation frames for that state on
		// every frame.
		switch(m_eState)
		{
			case eRandomBoxState.State1:
				RandomBoxState1();
				break;	
			case eRandomBoxState.State2:
				break;			
		}
	}
	
	// 상자 열기 이펙트 시작
	void RandomBoxState1()
	{
        // Hides both buttons and icons, slides the animation sprite to m_trsRandomAni[1] over 1
        // second, and starts the 1.5 second result coroutine.
        m_btnPurchase.gameObject.SetActive(false);
        m_btnRetry.gameObject.SetActive(false);
		m_sprChoiceIcon.gameObject.SetActive(false);
		m_sprRandomIcon.gameObject.SetActive(false);
		
		iTween.MoveTo(m_sprRandomAni.gameObject, iTween.Hash("x", m_trsRandomAni[1].position.x, 
																"easeType", "easeOutCubic", "loopType", "none", 
																"time", 1.0f, "delay", 0));
		StartCoroutine(RandomBoxResult());
		// Switching to State2 in the same call keeps RandomBoxCheck from restarting the tween and
		// the coroutine on the next frame.
		m_iRandomBoxImgIndex = 1;
		m_eState = eRandomBoxState.State2;	
	}
	
	// 상자 열고있음
	void RandomBoxState2()
	{
		// Accumulates frame time and moves to the next frame every 0.1 seconds; at about 60 frames
		// per second that is every six frames, cycling 1, 2, 3, 4, 1.
		m_fBoxAniTime += Time.deltaTime;
			
		if(m_fBoxAniTime >= 0.1f)
		{
			m_fBoxAniTime = 0;
			
			m_iRandomBoxImgIndex++;
			if(m_iRandomBoxImgIndex > 4)
			{
				m_iRandomBoxImgIndex = 1;
			}				
		}
		
		m_sprRandomAni.spriteName = m_strRandomBoxName[m_iRandomBoxImgIndex];
	}
	
	// 랜덤박스 처리
	IEnumerator RandomBoxResult()
	{
		// 1.5초간 랜덤박스 이펙트 유지
		yield return new WaitForSeconds(1.5f);
		
		// Setting None first stops BoxAniCheck from overwriting the closed-box sprite set just
		// below.
		m_eState = eRandomBoxState.None;
		m_sprRandomAni.color = new Color(1.0f, 1.0f, 1.0f, 1);
		m_sprRandomAni.spriteName = m_strRandomBoxName[0];
		// Moves the sprite back to its starting point m_trsRandomAni[0] for the next opening.
		m_sprRandomAni.transform.localPosition = m_trsRandomAni[0].localPosition;
		m_btnPurchase.gameObject.SetActive(false);
        m_btnRetry.gameObject.SetActive(true);
		m_sprChoiceIcon.gameObject.SetActive(true);
		m_sprRandomIcon.gameObject.SetActive(true);
		// The last six choice icons mirror the random results, so the result is offset by six; for
		// example, random_item 2 selects entry 8, "out_shop_magazineupicon", the same sprite as
		// m_strRandomIconName[2].
		m_sprChoiceIcon.spriteName = m_strChoiceIconName[saveData.random_item+5+1];
		m_sprRandomIcon.spriteName = m_strRandomIconName[saveData.random_item];
		// randomitemData descriptions are one-based, hence the + 1 on the zero-based result.
		m_txtItemDes.text = randomitemData.GetDes((saveData.random_item + 1)).ToString();
	}

	// 상태에 따른 기능 체크
	void BoxAniCheck()
	{
		if(m_eState == eRandomBoxState.State2)
		{
			RandomBoxState2();	
		}
		
	}
	
	// 아이템 개수 셋팅함
	void ItemNumSetting()
	{
		// Only the five fixed items have counts, read from saveData.GetShopItem with slots 0..4.
		for(int i=0; i<5; i++)
		{
			m_txtItemNum[i].text = saveData.GetShopItem(i).ToString();
			
		}
	}
	
    void PurchaseBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        PurchaseClick();
    }	

    void RetryBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RetryBtnClick();
    }
	
	void RetryBtnClick()
	{
		// Charges m_iCost, the cost of the currently selected toggle, and restarts the same State1
		// sequence as a random-box purchase.
		if(HackingCheck(m_iChoiceIndex))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());	
			return;	
		}
		
		if(saveData.coin >= m_iCost)
		{
			m_eState = eRandomBoxState.State1;								// 상자를 연다.
			int iRandom = Random.Range(0, 6);	
			saveData.ItemPurchase(m_iCost, -1, iRandom);					// 돈을 소비하고 (랜덤박스, 랜덤번호)
		}
		else
		{
			string strMsgBox = GlobalData.instance.stringData.GetPurchaseCoinBox();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.CoinPurchaseBox, strMsgBox);
		}
	}

    void TicketPurchaseBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		// Assigning transform.parent keeps world scale, so local scale is reset to one under the
		// root after reparenting.
		GameObject TicketPurchase = Instantiate(m_objTicketPurchase) as GameObject;
		TicketPurchase.transform.parent = transform.root;
		TicketPurchase.transform.localScale = Vector3.one;
    }	

    void JewelPurchaseBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		GameObject JewelPurchase = Instantiate(m_objJewelPurchase) as GameObject;
		JewelPurchase.transform.parent = transform.root;
		JewelPurchase.transform.localScale = Vector3.one;
    }	

    void CoinPurchaseBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		GameObject CoinPurchase = Instantiate(m_objCoinPurchase) as GameObject;
		CoinPurchase.transform.parent = transform.root;
		CoinPurchase.transform.localScale = Vector3.one;
    }	

    void Item1BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RadioBtnClick(1);
    }
	
    void Item2BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RadioBtnClick(2);
    }

    void Item3BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RadioBtnClick(3);
    }	

    void Item4BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RadioBtnClick(4);
    }		

    void Item5BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RadioBtnClick(5);
    }		

    void Item6BtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        RadioBtnClick(6);
    }		

    /// <summary>
    /// Drives the random-box sequence read by RandomBoxCheck and BoxAniCheck on every Update.
    /// </summary>
    enum eRandomBoxState
    {
        None,
        State1,
        State2
    }
	
}
