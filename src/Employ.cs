/*
 * Shows the cost and descriptions of the character picked in UI_Status, asks for confirmation when
 * the player has enough jewels, and on EmployCharacter spends them through SaveData, records the
 * choice and swaps to the UpgradeBox. Start keeps each of the four costs a second time, shifted
 * down by one random offset. SelectCharacter and EmployCharacter both compare the live cost
 * against that copy before going on, so SelectCharacter must run before EmployCharacter.
 */
using UnityEngine;

public class Employ : MonoBehaviour {	
	
	public UI_Status m_UI_Status;
	
	public GameObject m_btnEmploy;
	public UILabel m_txtEmployCost;
	public UILabel[] m_txtEmployDes;
	
	public UpgradeBox m_UpgradeBox;
	
	private UserSaveData userData;
	private SaveData saveData;
	private CharacterData charData;
	private QuestManager questManager;
	private SoundManager soundManager;
	
	/// <summary>
	/// Set by SelectCharacter and zero until then, which HackingCheck treats as a mismatch.
	/// </summary>
	private int m_iEmployCost;
	
	private int m_iRJ;
	/// <summary>
	/// Costs of characters 1 to 4 minus m_iRJ, indexed by selection index 0 to 3.
	/// </summary>
	private int[] m_iTJ = new int[4];
	
	// Use this for initialization
	void Awake () 
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		charData = GlobalData.instance.charData;
		questManager = GlobalData.instance.questManager;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start () 
	{
		UIEventListener.Get(m_btnEmploy).onClick += EmployBtnEvent;
		
		// Random.Range with int arguments excludes the maximum, so the offset is 0 to 1023.
		m_iRJ = Random.Range(0, 1024);
		m_iTJ[0] = charData.GetCost(1) - m_iRJ;
		m_iTJ[1] = charData.GetCost(2) - m_iRJ;
		m_iTJ[2] = charData.GetCost(3) - m_iRJ;
		m_iTJ[3] = charData.GetCost(4) - m_iRJ;
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnEmploy).onClick -= EmployBtnEvent;
	}
	
	/// <summary>
	/// Returns true when the stored copy plus the offset differs from m_iEmployCost, or when the
	/// cost is not positive. Example: with offset 100, a cost of 500 is stored as 400, and 400 +
	/// 100 = 500 matches, so it returns false.
	/// </summary>
	private bool HackingCheck(int index)
	{
		bool hacking = false;
		int iEmployCost = m_iTJ[index] + m_iRJ;
		if(iEmployCost != m_iEmployCost || m_iEmployCost <= 0)
		{
			hacking = true;
		}
		return hacking;
	}
	
	private void EmployBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		// Only opens a message box; the purchase itself happens in EmployCharacter.
		if(saveData.jewel >= m_iEmployCost)
		{	
			string strMsg = GlobalData.instance.stringData.GetEmploy1()+charData.GetName(m_UI_Status.GetSelectIndex()+1)+GlobalData.instance.stringData.GetEmploy2();
			userData.MsgBoxOneBtn(eOneBtnMsgBox.CharacterEmploy, strMsg, string.Empty, 0, 0);
		}
		else
		{
			userData.MsgBoxOneBtn(eOneBtnMsgBox.JewelPurchaseBox, GlobalData.instance.stringData.GetPurchaseJewelBox(), string.Empty, 0, 0);
		}
	}
	
	public void SelectCharacter()
	{
		m_iEmployCost = charData.GetCost(m_UI_Status.GetSelectIndex() + 1);
		m_txtEmployCost.text = m_iEmployCost.ToString();
		m_txtEmployDes[0].text = charData.GetBuyDes1(m_UI_Status.GetSelectIndex() + 1);
		m_txtEmployDes[1].text = charData.GetBuyDes2(m_UI_Status.GetSelectIndex() + 1);
		m_txtEmployDes[2].text = charData.GetBuyDes3(m_UI_Status.GetSelectIndex() + 1);
		
		if(HackingCheck(m_UI_Status.GetSelectIndex()))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
			return;
		}
	}
	
	public void EmployCharacter()
	{
		if(HackingCheck(m_UI_Status.GetSelectIndex()))
		{
			GlobalData.instance.userData.MsgBoxExitNoBtn(eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0);
			return;
		}
		
		// Quest progress is reported only when the jewels cover the cost. SaveData.EmployCharacter
		// is still called, and its result decides the rest.
		if(saveData.jewel - m_iEmployCost >= 0)
		{
			QuestCheck();
		}
		
		bool bSuccess = saveData.EmployCharacter(m_iEmployCost, m_UI_Status.GetSelectIndex());
		if(bSuccess)
		{
			userData.m_iCharacterIndex = m_UI_Status.GetSelectIndex();
			userData.SaveData();
			
			m_UpgradeBox.gameObject.SetActive(true);
			m_UpgradeBox.CostCheck();
			gameObject.SetActive(false);
		}
	}
	
	private void QuestCheck()
	{
		int iNowIndex = m_UI_Status.GetSelectIndex();
		
		if(iNowIndex == (int)eCharacterKind.Bety)
		{
			questManager.MainQuestCheck((int)eMainQuest.NormalChar2_LvEmploy);
		}
		else if(iNowIndex == (int)eCharacterKind.Peper)
		{
			questManager.MainQuestCheck((int)eMainQuest.NormalChar3_LvEmploy);
		}
		else if(iNowIndex == (int)eCharacterKind.Selletia)
		{
			questManager.MainQuestCheck((int)eMainQuest.NormalChar4_LvEmploy);
		}
	}
}
