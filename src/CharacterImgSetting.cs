/*
 * Shows the currently selected character's image as a prefab loaded from Resources, chosen by
 * character index and skin. Start first repairs a selection whose saved level is below 1, then
 * builds the image. After that, Update compares the cached index, level and skin with the save
 * data each frame and rebuilds the image only when one of them has changed.
 */
using UnityEngine;

public class CharacterImgSetting : MonoBehaviour
{
    private const string DATA_CHAR = "data/InGame/Character/";

    private UserSaveData userData;
    private SaveData saveData;

    private GameObject m_objImage;
    /// <summary>
    /// These hold -1 until ImgSetting first copies the current selection into them.
    /// </summary>
    private int m_iLevel = -1;
    private int m_iIndex = -1;
    private int m_iSkin = -1;

    private Vector3 m_vCharPos = new Vector3(-329, -169, -2);

    /// <summary>
    /// Rows are the character index (0 to 3) and columns the skin (0 to 4). ImgSetting reads
    /// [index, skin], so both saved values must stay in those ranges.
    /// </summary>
    private string[,] m_strChar = new string[,]
    {
        { "1.Character_Valery1",    "1.Character_Valery2",  "1.Character_Valery3",  "1.Character_Valery4",  "1.Character_Valery5"   },
        { "2.Character_Bety1",      "2.Character_Bety2",    "2.Character_Bety3",    "2.Character_Bety4",    "2.Character_Bety5"     },
        { "3.Character_Peper1",     "3.Character_Peper2",   "3.Character_Peper3",   "3.Character_Peper4",   "3.Character_Peper5"    },
        { "4.Character_Selletia1",  "4.Character_Selletia2","4.Character_Selletia3","4.Character_Selletia4","4.Character_Selletia5" }
    };

    void Awake()
    {
        userData    = GlobalData.instance.userData;
        saveData    = GlobalData.instance.saveData;
    }

    // Use this for initialization
    void Start()
    {
        // CharacterCheck must run before ImgSetting so the image is built from the corrected
        // index.
        CharacterCheck();
        ImgSetting();
    }

    // Update is called once per frame
    void Update()
    {
        // Level is compared even though it does not choose the prefab, so a level change alone
        // also rebuilds the image.
        if (m_iIndex == userData.m_iCharacterIndex && m_iLevel == saveData.GetCharacterLevel(m_iIndex) && m_iSkin == saveData.GetCharacterSkin(m_iIndex))
            return;

        ImgSetting();
    }

    /// <summary>
    /// 캐릭터 체크
    /// </summary>
    private void CharacterCheck()
    {
        //XML 크래시때문에 저장한 캐릭터 정보가 아예 삭제됬을때
        if(saveData.GetCharacterLevel(userData.m_iCharacterIndex) < 1)
        {
            userData.m_iSelectMapIndex = 1;
            // The selection falls back to Valery and map index 1, and is saved at once so the
            // repair persists.
            userData.m_iCharacterIndex = (int)eCharacterKind.Valery;

            userData.SaveData();
        }
    }

    /// <summary>
    /// 이미지 세팅
    /// </summary>
    private void ImgSetting()
    {
        int index = m_iIndex = userData.m_iCharacterIndex;
        m_iLevel = saveData.GetCharacterLevel(index);
        int skin = m_iSkin = saveData.GetCharacterSkin(index);

        // The old instance is destroyed before the new one is made, so only one image exists at a
        // time.
        if (m_objImage != null)
            Destroy(m_objImage);

        m_objImage = Instantiate(Resources.Load(DATA_CHAR + m_strChar[index, skin])) as GameObject;
        // The parent is set before localPosition, so the fixed offset is measured from the scene
        // root.
        m_objImage.transform.parent = transform.root;
        m_objImage.transform.localScale = Vector3.one;
        m_objImage.transform.localPosition = m_vCharPos;
    }
}
