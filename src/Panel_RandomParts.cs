/*
 * Popup offering a low and a high random part draw. Start reads both prices from cash item entry
 * 6, the low one paid in coins and the high one in jewels. With enough currency, a click records
 * the chosen grade in userData and loads the random parts scene after 0.3 seconds; nothing is
 * deducted here. Without enough, a purchase message box for the missing currency opens instead.
 */
using UnityEngine;
using System.Collections;

public class Panel_RandomParts : MonoBehaviour {
	public UIButton m_btnExit;
	public UIButton m_btnLowRandom;
	public UIButton m_btnHighRandom;
	public UILabel m_txtLowCost;
	public UILabel m_txtHighCost;
	public UILabel m_txtLowDes;
	public UILabel m_txtHighDes;
	
	private UserSaveData userData;
	private SaveData saveData;
	private CashItemData cashitemData;
	private SoundManager soundManager;
	
	private int m_iLowCost;
	private int m_iHighCost;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		cashitemData = GlobalData.instance.cashitemData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnLowRandom.gameObject).onClick += LowRandomBtnEvent;
		UIEventListener.Get(m_btnHighRandom.gameObject).onClick += HighRandomBtnEvent;
		
		m_iLowCost = cashitemData.GetCost1(6);
		m_iHighCost = cashitemData.GetCost2(6);
		
		m_txtLowCost.text = m_iLowCost.ToString();
		m_txtHighCost.text = m_iHighCost.ToString();
		
		m_txtLowDes.text = GlobalData.instance.stringData.GetRandomPartsLow();
		m_txtHighDes.text = GlobalData.instance.stringData.GetRandomPartsHight();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitBtnEvent;
		UIEventListener.Get(m_btnLowRandom.gameObject).onClick -= LowRandomBtnEvent;
		UIEventListener.Get(m_btnHighRandom.gameObject).onClick -= HighRandomBtnEvent;
	}
	
	void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Destroy(gameObject);
	}
	
	void LowRandomBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// While the tutorial flag is 0, the low draw goes ahead whatever the coin balance. With a
		// low cost of 500 and 300 coins, it proceeds during the tutorial and opens the coin
		// purchase box otherwise.
		if( saveData.tutorial == 0 || saveData.coin >= m_iLowCost)
		{
			userData.m_ePartsRandom = ePartsRandom.Low;
			StartCoroutine(PartsRandomScene());
		}
		else
		{
			CoinPurchaseBox();
		}
	}
	
	void HighRandomBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// The high draw has no tutorial exception and always needs enough jewels.
		if(saveData.jewel >= m_iHighCost)
		{
			userData.m_ePartsRandom = ePartsRandom.High;
			StartCoroutine(PartsRandomScene());
		}
		else
		{
			JewelPurchaseBox();
		}
	}
	
	void CoinPurchaseBox()
	{
		string msg_box_des = GlobalData.instance.stringData.GetPurchaseCoinBox();
		userData.MsgBoxOneBtn(eOneBtnMsgBox.CoinPurchaseBox, msg_box_des, string.Empty, 0, 0);
	}
	
	void JewelPurchaseBox()
	{
		string msg_box_des = GlobalData.instance.stringData.GetPurchaseJewelBox();
		userData.MsgBoxOneBtn(eOneBtnMsgBox.JewelPurchaseBox, msg_box_des, string.Empty, 0, 0);
	}
	
	IEnumerator PartsRandomScene()
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("10.PartsRandom");
	}
}
