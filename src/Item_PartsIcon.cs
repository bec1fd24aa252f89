/*
 * Shows one inventory part as a clickable icon and routes clicks by the scene value given to
 * Setting. With value 8 a click opens a Panel_PartsPopup for the part. With value 9 a click
 * toggles the part as a synthesis material, adding or removing its upgrade cost and XP in the
 * shared totals on userData. Setting must run before Start, because Start reads the item index to
 * fill the icon, level and name; UI_PartsDown calls Setting right after Instantiate. Update copies
 * the material flag onto its marker object every frame.
 */
using UnityEngine;

public class Item_PartsIcon : MonoBehaviour {
	public UIButton m_btnSlot;
	public UISprite m_sprIcon;
	public UILabel m_txtLevel;
	public UILabel m_txtName;
	public UILabel m_txtUseCharName;
	public GameObject m_objUseMark;
	public GameObject m_objMaterialsMart;
	public GameObject m_objPopUp;
	
	[HideInInspector]
	public bool m_bMaterialsMark;
	[HideInInspector]
	public int m_iInvenIndex;
	
	private UserSaveData userData;
	private PartsData partsData;
	private SoundManager soundManager;
	
	/// <summary>
	/// Icon sprite names are looked up by the part's icon index, so that index must be 0 to 9.
	/// </summary>
	private string[] m_strIconName = {
		"out_parts_icon1", "out_parts_icon2",
		"out_parts_icon3", "out_parts_icon4",
		"out_parts_icon5", "out_parts_icon6",
		"out_parts_icon7", "out_parts_icon8",
		"out_parts_icon9", "out_parts_icon10"
	};
	
	private int m_iItemIndex;
	private bool m_bMount;
	/// <summary>
	/// Stays -1 until Setting runs, so a click before that matches neither scene and does nothing.
	/// </summary>
	private int m_iCurScene = -1;
	
	void Awake()
	{
		userData = GlobalData.instance.userData;
		partsData = GlobalData.instance.partsData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start()
	{
		UIEventListener.Get(m_btnSlot.gameObject).onClick += SlotBtnEvent;
		
		int icon_index = partsData.GetIconIndex(m_iItemIndex);
		int level = partsData.GetLevel(m_iItemIndex);
		string name = partsData.GetName(m_iItemIndex);
		
		m_sprIcon.spriteName = m_strIconName[icon_index];
		m_txtLevel.text = "Lv " + level.ToString();
		m_txtName.text = name;
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnSlot.gameObject).onClick -= SlotBtnEvent;
	}
	
	void Update ()
	{
		MaterialsMarkCheck();
	}
	
	void SlotBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		if(m_iCurScene == 8)
		{
			GunEditScene();
		}
		else if(m_iCurScene == 9)
		{
			SynthesisScene();
		}
	}
	
	public void Setting(int iItemIndex, int iInvenIndex, bool bMount, int cur_scene)
	{
		m_iItemIndex = iItemIndex;
		m_iInvenIndex = iInvenIndex;
		m_bMount = bMount;
		m_iCurScene = cur_scene;
		
		// An unmounted part shows no character name, while a mounted one keeps whatever text the
		// label had until UseCheck writes the name.
		if(!m_bMount)
		{
			m_txtUseCharName.text = string.Empty;
		}
	}
	
	void GunEditScene()
	{
		GameObject panelPopup = Instantiate(m_objPopUp) as GameObject;
		panelPopup.transform.parent = transform.root;
		panelPopup.transform.localScale = Vector3.one;
		
		Panel_PartsPopup partsPopup = panelPopup.GetComponent<Panel_PartsPopup>();
		partsPopup.Setting(m_iItemIndex, m_iInvenIndex, m_bMount);
	}
	
	void SynthesisScene()
	{
		if(m_bMaterialsMark)
		{
			MaterialsChoiceOut();
		}
		else
		{
			MaterialsChoiceIn();
		}
	}
	
	public void UseCheck(string char_name)
	{
		m_bMount = true;
		
		GameObject use = Instantiate(m_objUseMark) as GameObject;
		use.transform.parent = transform;
		
		m_txtUseCharName.text = char_name;
	}

	void MaterialsMarkCheck()
	{
		m_objMaterialsMart.SetActive(m_bMaterialsMark);
	}
	
	public void MaterialsChoiceIn()
	{
		m_bMaterialsMark = true;
		userData.m_iSynthesisCost = userData.m_iSynthesisCost + partsData.GetUpgradeCost(m_iItemIndex);
		userData.m_iSynthesisAddExp = userData.m_iSynthesisAddExp + partsData.GetUpgradeXP(m_iItemIndex);
	}
	
	public void MaterialsChoiceOut()
	{
		m_bMaterialsMark = false;
		userData.m_iSynthesisCost = userData.m_iSynthesisCost - partsData.GetUpgradeCost(m_iItemIndex);
		userData.m_iSynthesisAddExp = userData.m_iSynthesisAddExp - partsData.GetUpgradeXP(m_iItemIndex);
		// Both totals are clamped at zero, so they stay non-negative if they were reset after this
		// part was added.
		if(userData.m_iSynthesisCost < 0)
		{
			userData.m_iSynthesisCost = 0;
		}
		if(userData.m_iSynthesisAddExp < 0)
		{
			userData.m_iSynthesisAddExp = 0;
		}
	}
}
