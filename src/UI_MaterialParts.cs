/*
 * Lists the parts that can be used as synthesis materials and consumes the ones the player marked.
 * The list is rebuilt from the saved inventory: each slot holding an item becomes an icon. The
 * part being upgraded and any part mounted on a character slot are skipped. The left and right
 * buttons scroll the view. MaterialsUseCheck is called by the base-part panel during synthesis: it
 * spends every marked icon's inventory slot and then rebuilds the list.
 */
using UnityEngine;

public class UI_MaterialParts : MonoBehaviour
{
    public UIButton m_btnListLeft;          // ListLeft 버튼.
    public UIButton m_btnListRight;         // ListRight 버튼.

    public UIGrid m_Grid;                   // 그리드.
    public UIScrollView m_scrView;          // ScrollView.

    public Item_PartsIcon m_ItemPartsIcon;  // 파츠 아이템 아이콘.

    private UserSaveData userData;          // 유저데이타 제어 클래스.
    private SaveData saveData;              // 세이브데이타 제어 클래스.
    private SoundManager soundManager;      // 사운드 매니져 클래스.

    //-----------------------------------------------------------------------------------------
    // 시 작.
    //-----------------------------------------------------------------------------------------
    private void Awake()
    {
        this.userData = GlobalData.instance.userData;
        this.saveData = GlobalData.instance.saveData;
        this.soundManager = GlobalData.instance.soundManager;
    }
    
    //-----------------------------------------------------------------------------------------
    // 초기 설정.
    //-----------------------------------------------------------------------------------------
    private void Start()
    {
        UIEventListener.Get(this.m_btnListLeft.gameObject).onClick += this.ListLeftBtnEvent;
        UIEventListener.Get(this.m_btnListRight.gameObject).onClick += this.ListRightBtnEvent;
        
        this.ItemListCheck();
    }

    //-----------------------------------------------------------------------------------------
    // 파괴.
    //-----------------------------------------------------------------------------------------
    private void OnDestroy()
    {
        UIEventListener.Get(this.m_btnListLeft.gameObject).onClick -= this.ListLeftBtnEvent;
        UIEventListener.Get(this.m_btnListRight.gameObject).onClick -= this.ListRightBtnEvent;
    }

    //-----------------------------------------------------------------------------------------
    // ListLeft 버튼 이벤트.
    //-----------------------------------------------------------------------------------------
    private void ListLeftBtnEvent( GameObject go )
    {
        this.soundManager.PlayOneShot( eSound.Button );
        // The scroll amounts 1.7 and -1.7 are equal and opposite, so one press left undoes one
        // press right.
        this.m_scrView.Scroll(-1.7f);
    }

    //-----------------------------------------------------------------------------------------
    // ListRight 버튼 이벤트.
    //-----------------------------------------------------------------------------------------
    private void ListRightBtnEvent( GameObject go )
    {
        this.soundManager.PlayOneShot( eSound.Button );
        this.m_scrView.Scroll(1.7f);
    }

    //-----------------------------------------------------------------------------------------
    // 그리드 child 제거.
    //-----------------------------------------------------------------------------------------
    private void GridChildDelete()
    {
        // Delete panel.
        foreach( Transform child in this.m_Grid.transform )
        {
            // Destroy takes effect at the end of the frame, so the children are also detached at
            // once below; the grid's reposition and later loops then no longer see them.
            Destroy( child.gameObject );
        }
        m_Grid.transform.DetachChildren();
    }
    
    //-----------------------------------------------------------------------------------------
    // 아이템 리스트 확인.
    //-----------------------------------------------------------------------------------------
    private void ItemListCheck()
    {
        this.GridChildDelete();

        // An item index above 0 marks an occupied inventory slot; empty slots get no icon.
        for( int i = 0; i < GlobalData.instance.MaxPartsInven; i++ )
        {
            if( this.saveData.GetGunPartsInven(0, i) > 0 )
            {
                // UI 강화로 장착된 아이템 제외.
                if( this.userData.m_iSynthesisPartsInvenIndex == i )
                    continue;

                bool bMounted = false;
                // Checks every mount slot of every character; a match anywhere excludes the item,
                // so equipped parts can't be consumed.
                for( int j = 0; j < GlobalData.instance.MaxCharNum; j++ )
                {
                    for( int h = 0; h < GlobalData.instance.MaxPartsMount; h++ )
                    {
                        // 캐릭터 슬롯에 아이템이 있으면 제외.
                        if( this.saveData.GetGunPartsChar(j, h) == i )
                        {
                            bMounted = true;
                        }
                    }
                }

                if( bMounted == false )
                {
                    Item_PartsIcon obj = Instantiate( this.m_ItemPartsIcon ) as Item_PartsIcon;
                    // Passes the item index and inventory slot so the icon can report its slot
                    // through m_iInvenIndex when it is marked.
                    obj.Setting( this.saveData.GetGunPartsInven(0, i), i, false, 9 );
                    // Position and scale are reset after reparenting; the grid then lays the icons
                    // out when repositionNow is handled.
                    obj.transform.parent = this.m_Grid.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                }
            }
        }

        // 아이템 리스트 재 정렬.
        this.m_Grid.repositionNow = true;
    }

    //-----------------------------------------------------------------------------------------
    // 아이템 사용 확인.
    //-----------------------------------------------------------------------------------------
    public void MaterialsUseCheck()
    {
        // Reads m_bMaterialsMark on every grid child, so each child must carry an Item_PartsIcon.
        foreach( Transform child in this.m_Grid.transform )
        {
            Item_PartsIcon item = child.gameObject.GetComponent<Item_PartsIcon>();
            if( item.m_bMaterialsMark == true )
                saveData.UsePartsMaterials( item.m_iInvenIndex );
        }
        // Rebuilt from the saved inventory, so consumed slots drop out of the list.
        this.ItemListCheck();
    }
}
