/*
 * Popup that offers coins for jewels in five tiers. Start reads each tier's coin amount and jewel
 * price from cashitemData with argument 5, shows them, and stores a second copy of each price
 * shifted by a random offset. A buy button plays the click sound and calls Purchase with its tier
 * index. Purchase checks the two price copies and stops with a game-exit box on a mismatch or a
 * non-positive price. Otherwise it opens a CoinPurchase box when jewels suffice and a
 * JewelPurchaseBox box when they don't.
 */
using UnityEngine;

public class Panel_CoinPurchase : MonoBehaviour 
{
	#region public변수 입니다.

	public GameObject m_btnExit;
	/// <summary>
	/// The button and label arrays are indexed by tier, 0 to 4. Start and OnDestroy address entries
	/// 0 through 4 directly, so each array needs at least five elements.
	/// </summary>
	public GameObject[] m_btnBuy;
	public UILabel[] m_txtNum;
	public UILabel[] m_txtCost;
	
	#endregion

	#region private변수 입니다.

	private UserSaveData userData;
	private SaveData saveData;
	private CashItemData cashitemData;
	private SoundManager soundManager;

	/// <summary>
	/// Offset drawn once in Start from 0 to 1023, and m_iTJ holds each price minus it. Example:
	/// price 50 with offset 300 is stored as -250, and -250 + 300 gives back 50.
	/// </summary>
	private int m_iRJ;							// 해킹 방지
	private int[] m_iNum = new int[5];			// 구입 개수
	private int[] m_iCost = new int[5];			// 구입 가격
	private int[] m_iTJ = new int[5];			// 해킹 방지
	
	#endregion

	#region GlobalData연동 메소드 입니다.

	/// <summary>
	/// Awake caches the GlobalData references so that cashitemData is ready when Start reads
	/// prices.
	/// </summary>
	void Awake() 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		cashitemData = GlobalData.instance.cashitemData;
		soundManager = GlobalData.instance.soundManager;
	}

	#endregion
	
	#region MonoBehaviour메소드 입니다.

	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(m_btnExit).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnBuy[0]).onClick += BuyBtn1Event;
		UIEventListener.Get(m_btnBuy[1]).onClick += BuyBtn2Event;
		UIEventListener.Get(m_btnBuy[2]).onClick += BuyBtn3Event;
		UIEventListener.Get(m_btnBuy[3]).onClick += BuyBtn4Event;
		UIEventListener.Get(m_btnBuy[4]).onClick += BuyBtn5Event;
		
		// Each tier has its own getter, and each is called with 5 and cast to int.
		m_iNum[0] = (int)cashitemData.GetSell1(5);
		m_iNum[1] = (int)cashitemData.GetSell2(5);
		m_iNum[2] = (int)cashitemData.GetSell3(5);
		m_iNum[3] = (int)cashitemData.GetSell4(5);
		m_iNum[4] = (int)cashitemData.GetSell5(5);
		
		m_iCost[0] = (int)cashitemData.GetCost1(5);
		m_iCost[1] = (int)cashitemData.GetCost2(5);
		m_iCost[2] = (int)cashitemData.GetCost3(5);
		m_iCost[3] = (int)cashitemData.GetCost4(5);
		m_iCost[4] = (int)cashitemData.GetCost5(5);
		
		for(int i = 0; i < 5; i ++)
		{
			m_txtNum[i].text = m_iNum[i].ToString();
			m_txtCost[i].text = m_iCost[i].ToString();
		}
		
		// The shifted copy is read from cashitemData again, not from m_iCost. HackingCheck fails
		// only if the two sources stop agreeing after Start.
		m_iRJ = Random.Range(0, 1024);
		m_iTJ[0] = (int)cashitemData.GetCost1(5) - m_iRJ;
		m_iTJ[1] = (int)cashitemData.GetCost2(5) - m_iRJ;
		m_iTJ[2] = (int)cashitemData.GetCost3(5) - m_iRJ;
		m_iTJ[3] = (int)cashitemData.GetCost4(5) - m_iRJ;
		m_iTJ[4] = (int)cashitemData.GetCost5(5) - m_iRJ;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit).onClick -= ExitBtnEvent;
		UIEventListener.Get(m_btnBuy[0]).onClick -= BuyBtn1Event;
		UIEventListener.Get(m_btnBuy[1]).onClick -= BuyBtn2Event;
		UIEventListener.Get(m_btnBuy[2]).onClick -= BuyBtn3Event;
		UIEventListener.Get(m_btnBuy[3]).onClick -= BuyBtn4Event;
		UIEventListener.Get(m_btnBuy[4]).onClick -= BuyBtn5Event;
	}
	
	#endregion

	#region 구입 메소드 입니다.

	/// <summary>
	/// Returns true, which blocks the purchase, when the shifted copy plus m_iRJ no longer equals
	/// m_iCost[index], or when the price is zero or negative.
	/// </summary>
	private bool HackingCheck(int index)
	{
		bool value = false;
		
		int a = (int)m_iTJ[index] + m_iRJ;
		
		// 코인 비용이 0 이하일 때
		if(a != (int)m_iCost[index] || m_iCost[index] <= 0) 
		{
			value = true;
		}
		
		return value;
	}
	
	private void Purchase(int iIndex)
	{

		// 해킹 체킹.
		if(HackingCheck(iIndex))
		{
			// The early return keeps a failed check from reaching either purchase box.
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), "");
			return;
		}
		
		// An exact balance is enough: 100 jewels against a price of 100 takes this branch.
		if(saveData.jewel >= m_iCost[iIndex])
		{
			string strMsg = m_iCost[iIndex].ToString() + GlobalData.instance.stringData.GetPurchaseCoin();
			// The box receives the price and the coin amount. This method itself does not change
			// saveData.
			userData.MsgBoxOneBtn(eOneBtnMsgBox.CoinPurchase, strMsg, "", m_iCost[iIndex], m_iNum[iIndex]);
		}
		else
		{
			string strMsg = GlobalData.instance.stringData.GetPurchaseJewelBox();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.JewelPurchaseBox, strMsg, "");
		}
	}
	#endregion
		
	#region UIEvent 메소드 입니다.
	
	private void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// Destroying the panel runs OnDestroy, which detaches every click handler that Start
		// added.
		Destroy(this.gameObject);
	}
	
	private void BuyBtn1Event(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Purchase(0);
	}
	
	private void BuyBtn2Event(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Purchase(1);
	}
	
	private void BuyBtn3Event(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Purchase(2);
	}
	
	private void BuyBtn4Event(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Purchase(3);
	}

	private void BuyBtn5Event(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Purchase(4);
	}

	#endregion
}
