/*
 * Scrollable list of the parts in the inventory, rebuilt from saveData by ItemListCheck at Start
 * and whenever the parts popup changes something. Each occupied slot gets an Item_PartsIcon set up
 * for the gun edit scene and marked with the name of each character that has it mounted.
 */
using UnityEngine;

public class UI_PartsDown : MonoBehaviour {
	public UIButton m_btnListLeft;
	public UIButton m_btnListRight;
	public UIGrid m_Grid;
	public UIScrollView m_scrView;
	public Item_PartsIcon m_ItemPartsIcon;
	
	private SaveData saveData;
	private CharacterData charData;
	private SoundManager soundManager;
	
	void Awake()
	{
		saveData = GlobalData.instance.saveData;
		charData = GlobalData.instance.charData;
		soundManager = GlobalData.instance.soundManager; 
	}
	
	void Start ()
	{
		UIEventListener.Get(m_btnListLeft.gameObject).onClick += ListLeftBtnEvent;
		UIEventListener.Get(m_btnListRight.gameObject).onClick += ListRightBtnEvent;
		
		ItemListCheck();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnListLeft.gameObject).onClick -= ListLeftBtnEvent;
		UIEventListener.Get(m_btnListRight.gameObject).onClick -= ListRightBtnEvent;
	}
	
	void ListLeftBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		m_scrView.Scroll( -1.7f );
	}
	
	void ListRightBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		m_scrView.Scroll( 1.7f );
	}
	
	void GridChildDelete() //Child 삭제
	{
		foreach (Transform child in m_Grid.transform)
		{
			Destroy(child.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so the children are detached now to
		// keep the old icons out of the grid's reposition.
		m_Grid.transform.DetachChildren();
	}
	
	public void ItemListCheck() //리스트 갱신
	{
		GridChildDelete();
		for(int i = 0; i < GlobalData.instance.MaxPartsInven; i++)
		{
			if(saveData.GetGunPartsInven(0, i) > 0)
			{
				Item_PartsIcon partsIcon = Instantiate(m_ItemPartsIcon) as Item_PartsIcon;
				// Scene value 8 makes clicks open the parts popup. The mount flag starts false,
				// and UseCheck sets it when a character slot refers to inventory slot i.
				partsIcon.Setting(saveData.GetGunPartsInven(0, i), i, false, 8);
				for(int j = 0; j < GlobalData.instance.MaxCharNum; j++)
				{
					for(int ix = 0; ix < GlobalData.instance.MaxPartsMount; ix++)
					{
						if(saveData.GetGunPartsChar(j, ix) == i)
						{
							// Character data is indexed from 1, one above the save data index j.
							string char_name = charData.GetName(j + 1);
							partsIcon.UseCheck(char_name);
						}
					}
				}
				partsIcon.transform.parent = m_Grid.transform;
				partsIcon.transform.localScale = Vector3.one;
				partsIcon.transform.localPosition = Vector3.zero;
			}
		}
		m_Grid.repositionNow = true;
	}
}
