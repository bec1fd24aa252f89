/*
 * Shows the current character's mounted parts in up to five slot positions and hides the level
 * locks the character has passed. SlotCheck reads each mount slot's inventory index from the save,
 * looks up the item in that inventory entry and creates an icon at the slot's position. It
 * destroys the icon when the slot is empty. SlotCheck is public, so it can be re-run after the
 * mounts change, and it replaces the icons each time.
 */
using UnityEngine;

public class UI_PartsUp : MonoBehaviour
{
    public Transform[] m_trsSlotPos;              // 무기아이템 슬롯 포지션.
    public GameObject m_objItemPrefab;            // 무기아이템 프리팹.
    public UISprite m_img15SlotLock;              // 슬롯 15레벨 잠김 마스크.
    public UISprite m_img30SlotLock;              // 슬롯 30레벨 잠김 마스크.

    private UserSaveData userData;                // 유저데이타 제어 클래스.
    private SaveData saveData;                    // 세이브데이타 제어 클래스.

    /// <summary>
    /// The three arrays have five entries, so MaxPartsMount and the length of m_trsSlotPos must
    /// both cover the slots SlotCheck visits.
    /// </summary>
    private int[] m_iSlotIndex = new int[5];             // 실제 장착 아이템 인덱스.
    private int[] m_iItemIndex = new int[5];             // 아이템 인덱스.
    private GameObject[] m_objItem = new GameObject[5];  // 아이템 별 오브젝트.

    //-----------------------------------------------------------------------------------------
    // 시 작.
    //-----------------------------------------------------------------------------------------
    private void Awake()
    {
        this.userData = GlobalData.instance.userData;
        this.saveData = GlobalData.instance.saveData;
    }
    
    //-----------------------------------------------------------------------------------------
    // 초기 설정.
    //-----------------------------------------------------------------------------------------
    private void Start()
    {
        this.SlotCheck();
        this.SlotLockCheck();
    }
    
    //-----------------------------------------------------------------------------------------
    // 슬롯 잠김 확인.
    //-----------------------------------------------------------------------------------------
    private void SlotLockCheck()
    {
        int iLevel = this.saveData.GetCharacterLevel(this.userData.m_iCharacterIndex);
        // The two locks are independent: level 20 hides only the 15 mask, and level 30 or above
        // hides both.
        if (iLevel >= 30)
            m_img30SlotLock.gameObject.SetActive(false);

        if (iLevel >= 15)
            m_img15SlotLock.gameObject.SetActive(false);
    }
    
    //-----------------------------------------------------------------------------------------
    // 슬롯 장착 확인.
    //-----------------------------------------------------------------------------------------
    public void SlotCheck()
    {
        for( int i = 0; i < GlobalData.instance.MaxPartsMount; i++ )
        {
            this.m_iSlotIndex[i] = this.saveData.GetGunPartsChar(this.userData.m_iCharacterIndex, i);
            // An inventory index of -1 marks an empty mount slot; any icon left from an earlier
            // call is removed.
            if( this.m_iSlotIndex[i] == -1 )
            {
                if( this.m_objItem[i] != null )
                    Destroy( this.m_objItem[i] );
            }
            else
            {
                this.m_iItemIndex[i] = this.saveData.GetGunPartsInven(0, this.m_iSlotIndex[i]);
                this.SlotItemInst(i, this.m_iItemIndex[i], this.m_iSlotIndex[i]);
            }
        }
    }

    //-----------------------------------------------------------------------------------------
    // 아이템 초기 설정.
    //-----------------------------------------------------------------------------------------
    private void SlotItemInst( int iIndex, int iItemIndex, int iInvenIndex )
    {
        // Any earlier icon is destroyed first, so repeated SlotCheck calls don't stack icons in
        // the same slot.
        if( this.m_objItem[iIndex] != null )
            Destroy( this.m_objItem[iIndex] );

        // Item index 0 means the inventory entry holds no item, so the slot is left without an
        // icon.
        if( iItemIndex == 0 )
            return;
        
        this.m_objItem[iIndex] = Instantiate( this.m_objItemPrefab ) as GameObject;
        Item_PartsIcon ui_icon = this.m_objItem[iIndex].GetComponent<Item_PartsIcon>();
        ui_icon.Setting( iItemIndex, iInvenIndex, true, 8 );

        this.m_objItem[iIndex].transform.parent = this.transform;
        this.m_objItem[iIndex].transform.localScale = Vector3.one;
        // The slot's local position is used as-is, which places the icon correctly only if the
        // slot markers share this object's local space.
        this.m_objItem[iIndex].transform.localPosition = this.m_trsSlotPos[iIndex].localPosition;
    }
}
