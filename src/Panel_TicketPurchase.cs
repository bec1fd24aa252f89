/*
 * Shows five ticket offers, each with a quantity and a jewel cost read from cashitemData, and
 * turns a click on a buy button into a message box. Start hooks the exit and buy buttons, fills
 * the labels, and keeps each cost twice: once as read and once shifted by a random offset. Each
 * buy click plays a sound and calls Purchase with its slot, which checks that the two copies agree
 * and then compares the cost with saveData.jewel to choose a confirmation or a jewel-shop prompt.
 * Exit destroys the panel, and OnDestroy removes the handlers.
 */
using UnityEngine;

public class Panel_TicketPurchase : MonoBehaviour {
	
	
	public GameObject m_btnExit;
	public GameObject[] m_btnBuy;
	public UILabel[] m_txtNum;
	public UILabel[] m_txtCost;
	
    private UserSaveData userData;
    private SaveData saveData;
	private CashItemData cashitemData;
    private SoundManager soundManager;



	/// <summary>
	/// Per-slot quantity and cost, indexed 0..4 in the same order as m_btnBuy, m_txtNum and
	/// m_txtCost, so each of those arrays needs at least five entries.
	/// </summary>
	private int[] m_iNum = new int[5];
	private int[] m_iCost = new int[5];
	/// <summary>
	/// m_iRJ is a random offset and m_iTJ holds each cost minus that offset; HackingCheck adds them
	/// back to compare against m_iCost.
	/// </summary>
	private int m_iRJ;
	private int[] m_iTJ = new int[5];
	
    /// <summary>
    /// Runs before Start, so cashitemData is already cached when Start reads the offers.
    /// </summary>
    void Awake()
    {
		userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
		cashitemData = GlobalData.instance.cashitemData;
        soundManager = GlobalData.instance.soundManager;
    }
	
	void Start () {
		UIEventListener.Get(m_btnExit).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnBuy[0]).onClick += BuyBtn1Event;
		UIEventListener.Get(m_btnBuy[1]).onClick += BuyBtn2Event;
		UIEventListener.Get(m_btnBuy[2]).onClick += BuyBtn3Event;
		UIEventListener.Get(m_btnBuy[3]).onClick += BuyBtn4Event;
		UIEventListener.Get(m_btnBuy[4]).onClick += BuyBtn5Event;
		
		// Every getter is called with 1, so the panel always shows the same five offers from
		// cashitemData.
		m_iNum[0] = cashitemData.GetSell1(1);
		m_iNum[1] = cashitemData.GetSell2(1);
		m_iNum[2] = cashitemData.GetSell3(1);
		m_iNum[3] = cashitemData.GetSell4(1);		
		m_iNum[4] = cashitemData.GetSell5(1);
				
		m_iCost[0] = cashitemData.GetCost1(1);
		m_iCost[1] = cashitemData.GetCost2(1);
		m_iCost[2] = cashitemData.GetCost3(1);	
		m_iCost[3] = cashitemData.GetCost4(1);	
		m_iCost[4] = cashitemData.GetCost5(1);
		
		for(int i=0; i<5; i++)
		{
			m_txtNum[i].text = m_iNum[i].ToString();
			m_txtCost[i].text = m_iCost[i].ToString();
		}	

		// The int overload of Random.Range excludes its upper bound, so the offset is 0..1023.
		m_iRJ = Random.Range(0, 1024);
		
		m_iTJ[0] = cashitemData.GetCost1(1) - m_iRJ;
		m_iTJ[1] = cashitemData.GetCost2(1) - m_iRJ;
		m_iTJ[2] = cashitemData.GetCost3(1) - m_iRJ;
		m_iTJ[3] = cashitemData.GetCost4(1) - m_iRJ;
		m_iTJ[4] = cashitemData.GetCost5(1) - m_iRJ;		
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
	
	
	/// <summary>
	/// Returns true when the rebuilt cost differs from m_iCost or the cost is zero or negative.
	/// Example: cost 50 with offset 300 stores -250, and -250 + 300 gives back 50, so the check
	/// passes.
	/// </summary>
	bool HackingCheck(int index)
	{
		bool bHackingCheck = false;
		
		int iCost = m_iTJ[index] + m_iRJ;
		
		if(iCost != m_iCost[index] || m_iCost[index] <= 0)
		{
			bHackingCheck = true;	
		}
		
		return bHackingCheck;
	}
	
	void Purchase(int iIndex)
	{
		// A failed check shows a game-exit message box and stops before any jewel comparison.
		if(HackingCheck(iIndex))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData());	
			return;	
		}
		
		// A jewel count equal to the cost is enough; no jewels are deducted here, the cost and
		// quantity go to the message box instead.
		if(saveData.jewel >= m_iCost[iIndex])
		{
			string strMsgBox = m_iCost[iIndex].ToString() + GlobalData.instance.stringData.GetPurchaseTicket();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.TicketPurchase, strMsgBox, string.Empty, m_iCost[iIndex], m_iNum[iIndex]);
		}
		else
		{
			string strMsgBox = GlobalData.instance.stringData.GetPurchaseJewelBox();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.JewelPurchaseBox, strMsgBox);
		}
	}
	
    void ExitBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        // Destroying the panel triggers OnDestroy, which unhooks all six click handlers.
        GameObject.Destroy(gameObject);
    }
	
    void BuyBtn1Event(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		Purchase(0);
    }	

    void BuyBtn2Event(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		Purchase(1);
    }		

    void BuyBtn3Event(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		Purchase(2);
    }		

    void BuyBtn4Event(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		Purchase(3);
    }	

    void BuyBtn5Event(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		Purchase(4);
    }	
}
