/*
 * Shows a randomly drawn gift part and lets the player either take it and end the run or keep
 * playing without it. Start pauses the game and hooks up both buttons. SetItemSetting must run
 * before Exit is pressed: it draws a parts index by weighted chance and spawns that part's icon
 * under m_trsIcnPos. Exit stores the drawn part in the first empty slot of inventory row 0 and
 * sets the game-end flag, while Continue unpauses and closes the panel.
 */
using UnityEngine;

public class Panel_ItemGift : MonoBehaviour
{
	private SaveData saveData;
	private PartsData partsData = null;
	private PartsRandomData partsrandomData;
	private SoundManager soundManager;
	
	public UIButton m_btnExit = null;
	public UIButton m_btnContinue = null;

	public UILabel m_txtDes = null;
	public Transform m_trsIcnPos = null;
	
	public GameObject m_objSlotPartsIcon = null;
	
	private ResultManager m_ResultManager = null;
	
	/// <summary>
	/// Stays -1 until SetItemSetting picks a matching row.
	/// </summary>
	private int m_iItemIndex = -1;
	
	void Awake()
	{
		saveData         = GlobalData.instance.saveData;
		partsData        = GlobalData.instance.partsData;
		partsrandomData  = GlobalData.instance.partsrandomData;
		soundManager     = GlobalData.instance.soundManager;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_ResultManager = GameObject.Find("ResultManager").GetComponent<ResultManager>();
		
		GlobalData.instance.Pause = true;
		
		UIEventListener.Get(m_btnExit.gameObject).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnContinue.gameObject).onClick += ContinueBtnEvent;
		m_txtDes.text = GlobalData.instance.stringData.GetItemGift();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitBtnEvent;
		UIEventListener.Get(m_btnContinue.gameObject).onClick -= ContinueBtnEvent;
	}

	public void SetItemSetting(int item_type)
	{
		// The first pass totals the chance of every row whose type matches item_type; both loops
		// start at row 1, so row 0 is never considered.
		int max_num = 0;
		
		for (int i=1;i<partsrandomData.GetLength();i++)
		{
			int type = partsrandomData.GetType(i);

			if (item_type != type)
			{
				continue;
			}
			
			max_num += partsrandomData.GetChance(i);
		}
		
		// The second pass keeps a running total over the same rows and takes the first row whose
		// total exceeds rand_num. Example: chances 10 and 30 give a total of 40, and rand_num 25
		// passes 10 and stops at 40, picking the second row. With no matching rows the total is 0
		// and no row is picked.
		int rand_num = Random.Range(0, max_num);
		max_num = 0;
		
		for (int i=1;i<partsrandomData.GetLength();i++)
		{
			int type = partsrandomData.GetType(i);

			if (item_type != type)
			{
				continue;
			}
			
			max_num += partsrandomData.GetChance(i);
			
			if (rand_num < max_num)
			{
				m_iItemIndex = partsrandomData.GetPartsIndex(i);
				break;
			}
		}

		int icon = partsData.GetIconIndex(m_iItemIndex);
		int level = partsData.GetLevel(m_iItemIndex);
		string str_name = partsData.GetName(m_iItemIndex);
				
		GameObject partsIcon_go = Instantiate(m_objSlotPartsIcon) as GameObject;
		partsIcon_go.transform.parent = m_trsIcnPos;
		partsIcon_go.transform.localScale = Vector3.one;
		partsIcon_go.transform.localPosition = Vector3.zero;
		Slot_PartsIcon slot_par = partsIcon_go.GetComponent<Slot_PartsIcon>();
		
		slot_par.SetSetting(icon, level, str_name);
	}
	
	void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);

		// Only row 0 is searched; if every slot in it is full, the drawn part is not stored.
		for (int iRow = 0; iRow < GlobalData.instance.MaxPartsInven; iRow++)
		{
			if (saveData.GetGunPartsInven(0, iRow) == 0)
			{
				saveData.RandomParts(0, iRow, m_iItemIndex, partsData.GetXP(m_iItemIndex));
				break;
			}
		}

		GlobalData.instance.Pause = true;
		m_ResultManager.m_bGameEnd = true;
		
		Destroy(gameObject);
	}

	void ContinueBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		GlobalData.instance.Pause = false;
		Destroy(gameObject);
	}
}
