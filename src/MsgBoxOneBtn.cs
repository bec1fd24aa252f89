/*
 * A one-button popup whose behavior is picked by the kind passed to SetInfo. The creator must call
 * SetInfo before Start runs, because Start copies the stored message into the label only once. OK
 * runs the action for that kind and then destroys the popup; Exit also destroys it. Update polls
 * the back key, which quits the game only when the popup is a game-exit one.
 */
using UnityEngine;

public class MsgBoxOneBtn : MonoBehaviour
{
	public eOneBtnMsgBox m_eOneBtnMsgBox;
	
	// Button
	public UIButton m_btnExit;
	public UIButton m_btnOK;
	
	// Label
	public UILabel m_txtMsg;
	
	// MsgBox
	public GameObject m_objCoinPurchaseBox;
	public GameObject m_objJewelPurchaseBox;
	public GameObject m_objTicketPurchaseBox;

    // Data
	private string m_strMessage = string.Empty; // 메세지(message)
    /// <summary>
    /// For GunLockAbility this holds a 1-based ability index, not a price: a value of 3 marks
    /// m_iGunAbilityLock[2].
    /// </summary>
    private int m_iCost = 0; // 구입에 필요한 재화
    private int m_iNum = 0; // 지급될 유료 재화
	private string m_strUID = string.Empty;

	/// <summary>
	/// Shared by the OK handler and the back key so that Application.Quit is requested at most
	/// once.
	/// </summary>
	private bool m_bGameQuit = false;
	
	UserSaveData userData = null;
	SaveData saveData = null;
	SoundManager soundManager = null;
	
	private bool m_bGameExitPupop = false;
	
	/// <summary>
	/// Caches the globals in Awake so they are set before Start and before any button click can use
	/// them.
	/// </summary>
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;		
	}
	
	// Use this for initialization
	void Start ()
	{
		// Label
		m_txtMsg.text = m_strMessage;
		
		// Button Event
		UIEventListener.Get(m_btnExit.gameObject).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnOK.gameObject).onClick += OKBtnEvent;
	}
	
	/// <summary>
	/// Removes exactly the two handlers that Start added.
	/// </summary>
	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitBtnEvent;
		UIEventListener.Get(m_btnOK.gameObject).onClick -= OKBtnEvent;		
	}

	void Update()
	{
		// 뒤로 가기
		BackButton();		
	}

	public void SetInfo(eOneBtnMsgBox kind, string message, string uid, int cost, int num)
	{
		m_eOneBtnMsgBox = kind;
		m_strMessage = message;
		m_strUID = uid;
		m_iCost = cost;
		m_iNum = num;			
		
		if( kind == eOneBtnMsgBox.GameExit )
		{
			m_bGameExitPupop = true;
		}
	}		
	
	public void SetNoBtn()
	{
		m_btnExit.gameObject.SetActive(false);
		m_btnOK.gameObject.SetActive(false);
	}
	
	public void SetExitNoBtn()
	{
		m_btnExit.gameObject.SetActive(false);
	}

	// Exit Button	
	private void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);	
		
		m_bGameExitPupop = false;
		
		// Exit on a skin-change popup reverts to the skin saved in m_iBefSkinIndex, while OK keeps
		// the current skin.
		if( m_eOneBtnMsgBox == eOneBtnMsgBox.CharSkinChange)
		{
			UI_Status uiStatus = GameObject.Find("UI_Status").GetComponent<UI_Status>();

			uiStatus.CharSkinChange(uiStatus.m_iBefSkinIndex);					
		}
			
		
		Destroy(gameObject);
	}
	
	// OK Button
	private void OKBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		switch( m_eOneBtnMsgBox )
		{
         // 골드를 구입
		case eOneBtnMsgBox.CoinPurchase:		
			CoinPurchase();		
			break;
		
			// 티켓을 구입
		case eOneBtnMsgBox.TicketPurchase:
			TicketPurchase();		
			break;
		
			// 골드 상품 팝업
		case eOneBtnMsgBox.CoinPurchaseBox:
			CoinPurchaseBox();
			break;
		
			// 보석 상품 팝업
		case eOneBtnMsgBox.JewelPurchaseBox:
			JewelPurchaseBox();
			break;
		
			// 티켓 상품 팝업
		case eOneBtnMsgBox.TicketPurchaseBox:
			TicketPurchaseBox();
			break;
		
			// 일반 팝업
		case eOneBtnMsgBox.NormalMessage:		
			break;	
		
			// 클라이언트 업데이트
		case eOneBtnMsgBox.ClientUpgrade:		
			ClientUpgrade();
			break;
			
			// 게임 종료
		case eOneBtnMsgBox.GameExit:			
			GameExit();
			break;
			
			// 총 능력 잠금 해제
		case eOneBtnMsgBox.GunLockAbility:
			GunLockAbility();	
			break;
			
			case eOneBtnMsgBox.CharacterEmploy:		
			CharacterEmploy();		
			break;	
			
			case eOneBtnMsgBox.CharSkinChange:		
			break;				
		}
		
		// Kinds without an action, such as NormalMessage, only close the popup. Purchase boxes
		// opened above survive because they are parented to the root, not to this popup.
		Destroy(gameObject);
	}
	
	private void CoinPurchase()
	{
		saveData.CashItemPurchae(1, m_iCost, m_iNum);		
	}
	
	private void TicketPurchase()
	{
		saveData.CashItemPurchae(2, m_iCost, m_iNum);		
	}	
	
	private void CoinPurchaseBox()
	{
		GameObject go = Instantiate(m_objCoinPurchaseBox) as GameObject;
		// Reparenting keeps world scale, so localScale is reset to one under the root.
		go.transform.parent = transform.root;		
		go.transform.localScale = Vector3.one;
	}

	private void JewelPurchaseBox()
	{
		GameObject go = Instantiate(m_objJewelPurchaseBox) as GameObject;
		go.transform.parent = transform.root;		
		go.transform.localScale = Vector3.one;
	}
	
	private void TicketPurchaseBox()
	{
		GameObject go = Instantiate(m_objTicketPurchaseBox) as GameObject;
		go.transform.parent = transform.root;		
		go.transform.localScale = Vector3.one;
	}	
	
	private void ClientUpgrade()
	{
		Application.OpenURL(userData.m_strStoreUrl);
	}
	
	private void GameExit()
	{
		if( m_bGameQuit == false )
		{
			// Disabling OK stops repeat taps from quitting again while the app shuts down.
			m_btnOK.isEnabled = false;
			m_bGameQuit = true;
			Application.Quit();
		}
	}

	private void GunLockAbility()
	{
		saveData.GunAbilityLock(1);
		
		int index = m_iCost - 1;
		userData.m_iGunAbilityLock[index] = 1;
	}
	
	private void CharacterEmploy()
	{
		Employ employ = GameObject.Find("Employ").GetComponent<Employ>();
		employ.EmployCharacter();
	}	
	
	// 뒤로가기
	private void BackButton()
	{
		// On Android the back key arrives as KeyCode.Escape.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// 게임 종료 팝업일 때
			if( m_bGameExitPupop == true )
			{
				// 게임 종료
				if( m_bGameQuit == true )
					return;
				
				// Set before Destroy and Quit so that a later key-up returns early.
				m_bGameQuit = true;
				
				Destroy(gameObject);
				
				Application.Quit();
			}
			
		}			
	}
}
