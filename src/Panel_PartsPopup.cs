/*
 * Detail popup for one inventory part, with buttons to mount, unmount, synthesize or sell it.
 * Setting stores the item index, inventory slot and mount flag right after Instantiate. Start then
 * reads them in PopupInit and shows only the mount or the unmount button. Mount, UnMount and Sell
 * change the equip and inventory records in saveData, and PartsStateSave then rebuilds the list
 * and slot panels and closes the popup. Synthesis stores the part in userData and loads the
 * synthesis scene.
 */
using UnityEngine;
using System.Collections;

public class Panel_PartsPopup : MonoBehaviour {
	public UIButton m_btnExit;
	public UIButton m_btnMount;
	public UIButton m_btnUnMount;
	public UIButton m_btnSynthesis;
	public UIButton m_btnSell;
	public UISprite m_sprIcon;
	public UILabel m_txtLevel;
	public UILabel m_txtName;
	public UILabel m_txtDes1;
	public UILabel m_txtDes2;
	
	private UserSaveData userData;
	private SaveData saveData;
	private PartsData partsData;
	private QuestManager questManager;
	private SoundManager soundManager;
	
	private string[] m_strIconName = {
		"out_parts_icon1", "out_parts_icon2",
		"out_parts_icon3", "out_parts_icon4",
		"out_parts_icon5", "out_parts_icon6",
		"out_parts_icon7", "out_parts_icon8",
		"out_parts_icon9", "out_parts_icon10"
	};
	
	private int m_iItemIndex;
	private int m_iInvenIndex;
	private bool m_bMount;
	private UI_PartsDown ui_PartsDown;
	private UI_PartsUp ui_PartsUp;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		partsData = GlobalData.instance.partsData;
		questManager = GlobalData.instance.questManager;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick += ExitBtnEvent;
		UIEventListener.Get(m_btnMount.gameObject).onClick += MountBtnEvent;
		UIEventListener.Get(m_btnUnMount.gameObject).onClick += UnMountBtnEvent;
		UIEventListener.Get(m_btnSynthesis.gameObject).onClick += SynthesisBtnEvent;
		UIEventListener.Get(m_btnSell.gameObject).onClick += SellBtnEvent;
		userData.m_bytutorialstep = 2;
		// Both panels must exist under these exact object names; if either is missing,
		// GetComponent is called on null and Start throws.
		ui_PartsDown = GameObject.Find("UI_PartsDown").GetComponent<UI_PartsDown>();
		ui_PartsUp = GameObject.Find("UI_PartsUp").GetComponent<UI_PartsUp>();
		
		PopupInit();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnExit.gameObject).onClick -= ExitBtnEvent;
		UIEventListener.Get(m_btnMount.gameObject).onClick -= MountBtnEvent;
		UIEventListener.Get(m_btnUnMount.gameObject).onClick -= UnMountBtnEvent;
		UIEventListener.Get(m_btnSynthesis.gameObject).onClick -= SynthesisBtnEvent;
		UIEventListener.Get(m_btnSell.gameObject).onClick -= SellBtnEvent;
	}
	
	public void Setting(int iItemIndex, int iInvenIndex, bool bMount)
	{
		m_iItemIndex = iItemIndex;
		m_iInvenIndex = iInvenIndex;
		m_bMount = bMount;
	}
	
	void PopupInit()
	{
		int icon_index = partsData.GetIconIndex(m_iItemIndex);
		int level = partsData.GetLevel(m_iItemIndex);
		string name = partsData.GetName(m_iItemIndex);
		
		m_sprIcon.spriteName = m_strIconName[icon_index];
		m_txtLevel.text = "Lv " + level.ToString();
		m_txtName.text = name;
		m_txtDes1.text = partsData.GetDes1(m_iItemIndex);
		m_txtDes2.text = partsData.GetDes2(m_iItemIndex);
		
		if(m_bMount)
		{
			m_btnMount.gameObject.SetActive(false);
		}
		else
		{
			m_btnUnMount.gameObject.SetActive(false);
		}
	}
	
	void ExitBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Destroy(gameObject);
	}
	
	void MountBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Mount();
	}
	
	void UnMountBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		UnMount();
	}
	
	void SynthesisBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		// Clears the material cost and XP totals that part icons in the synthesis scene add to and
		// subtract from.
		userData.m_iSynthesisCost = 0;
		userData.m_iSynthesisAddExp = 0;
		
		int level = partsData.GetLevel(m_iItemIndex);
		if(level < GlobalData.instance.MaxPartsLevel)
		{
			// The chosen part is kept in userData so the next scene can read it after the load.
			userData.m_iSynthesisPartsItemIndex = m_iItemIndex;
			userData.m_iSynthesisPartsInvenIndex = m_iInvenIndex;
			StartCoroutine(SynthesisScene());
		}
		else
		{
			userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, GlobalData.instance.stringData.GetPartsLevelMax(), string.Empty, 0, 0);
		}
	}
	
	void SellBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		Sell();
	}
	
	void Mount()
	{
		bool full = true;
		bool same = false;
		int empty_slot = -1;
		int skill_type = partsData.GetSkillType(m_iItemIndex);
		// The number of mountable slots grows with character level: two fewer than MaxPartsMount
		// below level 15, one fewer from 15, and all of them from 30. With a maximum of 4, a
		// level-20 character gets 3 slots.
		int max_mount_parts = GlobalData.instance.MaxPartsMount - 2;
		if(saveData.GetCharacterLevel(userData.m_iCharacterIndex) >= 30)
		{
			max_mount_parts = GlobalData.instance.MaxPartsMount;
		}
		else if(saveData.GetCharacterLevel(userData.m_iCharacterIndex) >= 15)
		{
			max_mount_parts = GlobalData.instance.MaxPartsMount - 1;
		}
		
		// Scans the unlocked slots for the first empty one and for a mounted part with the same
		// skill type. A match stops the scan, and a part with a duplicate skill is refused even
		// when a slot is free.
		for(int i = 0; i < max_mount_parts; i++)
		{
			int inven_index = saveData.GetGunPartsChar(userData.m_iCharacterIndex, i);
			if(inven_index == -1)
			{
				full = false;
				if(empty_slot < 0)
				{
					empty_slot = i;
				}
			}
			else
			{
				int item_index = saveData.GetGunPartsInven(0, inven_index);
				int check_skill = partsData.GetSkillType(item_index);
				if(skill_type == check_skill)
				{
					same = true;
					break;
				}
			}
		}
		
		if(same)
		{
			userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, GlobalData.instance.stringData.GetPartsMountSame(), string.Empty, 0, 0);
		}
		else if(full)
		{
			userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, GlobalData.instance.stringData.GetPartsMountFull(), string.Empty, 0, 0);
		}
		else
		{
			// During the tutorial the tutorial manager is moved under the root, so destroying this
			// popup in PartsStateSave does not destroy it too if it sits beneath the popup.
			if(saveData.tutorial == 0)
			{
				GameObject tutoreialmanager = GameObject.Find("TutorialManager(Clone)");
				tutoreialmanager.transform.parent = transform.root;
			}
			
			QuestCheck();
			saveData.PartsEquip(userData.m_iCharacterIndex, empty_slot, m_iInvenIndex);
			PartsStateSave();
		}
	}
	
	void QuestCheck()
	{
		// The checks are not exclusive: a level 5 part reports both quests, and a level 3 part
		// reports only the level 2 one.
		int level = partsData.GetLevel(m_iItemIndex);
		if(level >= 5)
		{
			questManager.MainQuestCheck((int)eMainQuest.NormalPartsMount_Lv5);
		}
		if(level >= 2)
		{
			questManager.MainQuestCheck((int)eMainQuest.NormalPartsMount_Lv2);
		}
	}
	
	void UnMount()
	{
		// For every character, clears the first slot that holds this inventory index. The break
		// leaves only the inner loop, so all characters are still checked.
		for(int i = 0; i < GlobalData.instance.MaxCharNum; i++)
		{
			for(int j = 0; j < GlobalData.instance.MaxPartsMount; j++)
			{
				if(saveData.GetGunPartsChar(i, j) == m_iInvenIndex)
				{
					saveData.PartsEquip(i, j, -1);
					break;
				}
			}
		}
		PartsStateSave();
	}
	
	void Sell()
	{
		bool mounted = false;
		int add_coin = partsData.GetCost(m_iItemIndex);
		// A mounted part is passed to PartsSell once for each slot that holds it, with that slot's
		// coordinates; -1, -1 stands for a part that is not mounted.
		for(int i = 0; i < GlobalData.instance.MaxCharNum; i++)
		{
			for(int j = 0; j < GlobalData.instance.MaxPartsMount; j++)
			{
				if(saveData.GetGunPartsChar(i, j) == m_iInvenIndex)
				{
					mounted = true;
					saveData.PartsSell(i, j, m_iInvenIndex, add_coin);
				}
			}
		}
		if(!mounted)
		{
			saveData.PartsSell(-1, -1, m_iInvenIndex, add_coin);
		}
		PartsStateSave();
	}
	
	/// <summary>
	/// Refreshes the inventory list and mount slots, then closes the popup. Every successful mount,
	/// unmount or sell therefore ends the popup, while a refused mount leaves it open.
	/// </summary>
	void PartsStateSave() //프리팹 갱신
	{
		ui_PartsDown.ItemListCheck();
		ui_PartsUp.SlotCheck();
		Destroy(gameObject);
	}
	
	IEnumerator SynthesisScene() //합성 화면으로 이동
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("9.PartsSynthesis");
	}
}
