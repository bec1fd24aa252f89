/*
 * Shows the result of a parts draw. The spawner calls Setting with a parts table index right after
 * instantiating this popup. Start then runs PopUpSetting, which reads that index to fill the icon,
 * level, name and two description labels from the parts table. Start also sets the tutorial step
 * to 1, and the confirm button loads the gun edit scene.
 */
using UnityEngine;

/// <summary>
///  -팝업
/// </summary>
public class Panel_RandomPopUp : MonoBehaviour
{
    public UIButton m_btnSave;              // 확인 버튼

    public UILabel m_txtLevel;              // 레벨 텍스트

    public UILabel m_txtName;               // 이름 텍스트

    public UILabel m_txtDes1;               // 아이템 설명 텍스트1

    public UILabel m_txtDes2;               // 아이템 설명 텍스트2

    public UISprite m_sprPartsIcon;         // 부품 아이콘

    private UserSaveData userData;
    private PartsData partsData;
    private SoundManager soundManager;

    private int m_iItemIndex;                               // 아이템 테이블 인덱스
    /// <summary>
    /// Indexed by the parts table's icon index, so that index must be 0 to 9 or the lookup in
    /// PopUpSetting throws.
    /// </summary>
    private string[] m_strIconName =                        // 아이콘 이름
    {
        "out_parts_icon1",
        "out_parts_icon2",
        "out_parts_icon3",
        "out_parts_icon4",
        "out_parts_icon5",
        "out_parts_icon6",
        "out_parts_icon7",
        "out_parts_icon8",
        "out_parts_icon9",
        "out_parts_icon10"
    };

    private void Awake()
    {
        userData = GlobalData.instance.userData;
        partsData = GlobalData.instance.partsData;
        soundManager = GlobalData.instance.soundManager;
    }

    private void Start()
    {
        UIEventListener.Get(m_btnSave.gameObject).onClick += SaveBtnEvent;
        userData.m_bytutorialstep = 1;
        PopUpSetting();
    }

    private void OnDestroy()
    {
        // Removes the handler added in Start so the listener on the button no longer calls into
        // this destroyed component.
        UIEventListener.Get(m_btnSave.gameObject).onClick -= SaveBtnEvent;
    }

    private void SaveBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
        Application.LoadLevel("8.GunEdit");
    }

    /// <summary>
    /// 부품 아이템 테이블 인덱스 설정
    /// </summary>
    /// <param name="iIndex"></param>
    public void Setting(int iIndex)
    {
        // Only stores the index. PopUpSetting reads it once from Start, so a call made after Start
        // changes nothing on screen.
        m_iItemIndex = iIndex;
    }

    /// <summary>
    /// 팝업 설정
    /// </summary>
    private void PopUpSetting()
    {
        int iIconIndex = partsData.GetIconIndex(m_iItemIndex);
        int iLevel = partsData.GetLevel(m_iItemIndex);

        // The same item index drives every lookup, so the icon, level, name and descriptions
        // always describe one table row.
        m_sprPartsIcon.spriteName = m_strIconName[iIconIndex];
        m_txtLevel.text = "Lv " + iLevel;
        m_txtName.text = partsData.GetName(m_iItemIndex);
        m_txtDes1.text = partsData.GetDes1(m_iItemIndex);
        m_txtDes2.text = partsData.GetDes2(m_iItemIndex);
    }
}
