/*
 * Shows the daily gift panel and credits the gift as soon as the panel opens. Start runs
 * GiftSetting, which picks the gift kind from save data and highlights that day's slot, and then
 * GiftRev, which pays the amount for that kind. The order matters because GiftRev reads
 * m_iGiftKind. Any Fire1 press closes the panel.
 */
using UnityEngine;

public class Panel_DayGift : MonoBehaviour
{
    public UISprite[] m_sprRevDay;
    public UILabel m_txtDes;
    public UILabel[] m_txtRevNum;
    public GameObject[] m_objRevBack;

    private SaveData saveData;

    private int m_iGiftKind;
    /// <summary>
    /// The row is the gift kind index. Column 1 holds the highlighted sprite and column 0 the plain
    /// one.
    /// </summary>
    private string[,] m_str1DayName =
    {
        {"out_Suple1day2" , "out_Suple1day"},
        {"out_Suple2day2" , "out_Suple2day"},
        {"out_Suple3day2" , "out_Suple3day"},
        {"out_Suple4day2" , "out_Suple4day"},
        {"out_Suple5day2" , "out_Suple5day"}
    };
    /// <summary>
    /// Amounts by gift kind index are 100, 200, 500, 1000 and 1. This table and the sprite table
    /// both have five rows, so gift kinds must map to 0 through 4.
    /// </summary>
    private GiftData[] giftData = new GiftData[]
    {
        new GiftData(string.Empty, 100),
        new GiftData(string.Empty, 200),
        new GiftData(string.Empty, 500),
        new GiftData(string.Empty, 1000),
        new GiftData(string.Empty, 1)
    };

    private struct GiftData
    {
        public string m_strName;
        public int m_iNum;

        public GiftData(string strName, int iNum)
        {
            this.m_strName = strName;
            this.m_iNum = iNum;
        }
    }

    void Awake()
    {
        saveData    = GlobalData.instance.saveData;
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Destroy(gameObject);
        }
    }

	// Use this for initialization
	void Start ()
    {
        GiftSetting();
        GiftRev();
    }

    /// <summary>
    /// 선물 세팅
    /// </summary>
    private void GiftSetting()
    {
        giftData[0].m_strName = string.Empty;
        giftData[1].m_strName = string.Empty;
        giftData[2].m_strName = string.Empty;
        giftData[3].m_strName = string.Empty;
        giftData[4].m_strName = string.Empty;

        // The first day maps to the Bullet kind. Otherwise the saved value is used directly as the
        // index.
        if(saveData.day_gift_kind == (int)eGiftDay.First)
        {
            m_iGiftKind = (int)eGiftKind.Bullet;
        }
        else
        {
            m_iGiftKind = saveData.day_gift_kind;
        }

        for(int i = 0; i < (int)eGiftKind.Jewel + 1; i++)
        {
            m_txtRevNum[i].text = giftData[i].m_iNum.ToString();

            if(m_iGiftKind == i)
            {
                m_sprRevDay[i].spriteName = m_str1DayName[i, 1];
                m_objRevBack[i].SetActive(true);
            }
            else
            {
                m_sprRevDay[i].spriteName = m_str1DayName[i, 0];
                m_objRevBack[i].SetActive(false);
            }
        }

        m_txtDes.text = GlobalData.instance.stringData.GetDayGiftDes1() + " " + GlobalData.instance.stringData.GetDayGiftDes2();
    }

    /// <summary>
    /// 선물 지급
    /// </summary>
    private void GiftRev()
    {
        // The jewel amount goes in the second argument and every other kind in the first. For
        // example, kind 2 pays DayGift(500, 0).
        if (m_iGiftKind == (int)eGiftKind.Jewel)            saveData.DayGift(0, giftData[m_iGiftKind].m_iNum);
        else                                                saveData.DayGift(giftData[m_iGiftKind].m_iNum, 0);
    }
}
