/*
 * Popup listing five jewel packages. Amount and price text come from purchaseManager.GetNum and
 * GetCost, and tiers 1 to 4 also get fixed bonus labels. Each buy button plays the click sound and
 * hands its tier index to purchaseManager.PurchaseMsgBox, while the exit button destroys the popup
 * and OnDestroy removes the handlers.
 */
using UnityEngine;


public class Panel_JewelPurchase : MonoBehaviour 
{
	#region public변수 입니다.

	public GameObject m_btnExit;
	public GameObject[] m_btnBuy;
	public UILabel[] m_txtNum;
	public UILabel[] m_txtCost;
	public UILabel[] m_txtBouns;
	
	#endregion
	
	#region private변수 입니다.
	
	private SoundManager soundManager;
	private PurchaseManager purchaseManager;

	/// <summary>
	/// Bonus amount per tier index; entry 0 is never displayed. m_txtBouns therefore needs four
	/// labels: tier 1 shows 3 in label 0, and tier 4 shows 180 in label 3.
	/// </summary>
	private int[] m_iBounsNum = new int[5]{0, 3, 12, 85, 180};
	
	#endregion

	#region GlobalData 연동 메소드 입니다.
	
	void Awake() 
	{
		soundManager = GlobalData.instance.soundManager;
		purchaseManager = GlobalData.instance.purchaseManager;
	}

	#endregion

	#region MonoBehaviour 메소드 입니다.

	// Use this for initialization
	void Start () 
	{	
		UIEventListener.Get(m_btnExit).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnBuy[0]).onClick += BuyBtn1Event;
		UIEventListener.Get(m_btnBuy[1]).onClick += BuyBtn2Event;
		UIEventListener.Get(m_btnBuy[2]).onClick += BuyBtn3Event;
		UIEventListener.Get(m_btnBuy[3]).onClick += BuyBtn4Event;
		UIEventListener.Get(m_btnBuy[4]).onClick += BuyBtn5Event;

		for(int i = 0; i < 5; i ++)
		{
			m_txtNum[i].text = purchaseManager.GetNum(i);
			m_txtCost[i].text = purchaseManager.GetCost(i);

			if(i > 0)
			{
				// Tier 0 has no bonus label, so the loop skips it and later tiers write one label
				// lower.
				m_txtBouns[i-1].text = m_iBounsNum[i].ToString();
			}
		}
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
	/// This panel only passes the index 0 to 4; any purchase handling happens inside
	/// purchaseManager.
	/// </summary>
	private void Purchase(int iIndex)
	{
		// 메세지박스 띄우기
		purchaseManager.PurchaseMsgBox(iIndex);
	}

	#endregion
	
	#region UIEvent 메소드 입니다.
	
	private void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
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
