/*
 * Holds one persistent object that every scene reaches through instance. It gives access to the
 * data tables, sound, saving, purchase and effect services, and to shared settings such as pause,
 * recording and tutorial step. Awake keeps the object across scene loads, picks the language and
 * font from the device language, and loads the localized strings. Start then records the device ID
 * and language and only after that loads the "2.Intro" scene. On quit, the user save data is
 * written.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {
    private const string KOREAN     = "Korean";
    private const string ENGLISH    = "English";
    private const string JAPANESE   = "Japanese";
    private const string CHINESE    = "Chinese";
    private const string VIETNAMESE = "Vietnamese";
    private const string THAI       = "Thai";

    public aLocalizing localData;    
    public StringData  stringData;    
    public BossData  bossData;
    public CashItemData  cashitemData;
    public CharacterData  charData;
    public HellGateData  hellgateData;
    public NpcData  npcData;
    public RandomItemData  randomitemData;
    public RankingData  rankingData;
    public ShopItemData  shopitemData;
    public StageData  stageData;
    public BossStageData  bossstageData;
    public PartsData partsData;
    public PartsRandomData partsrandomData;
    public TipData tipData;
    public CharacterLevelData levelData;
    public MainQuest mainquestData;
    public SubQuest subquestData;
    public StetData stetData;
    public GameEffect gameEffect;
    public UserSaveData userData;
    public BGMManager bgmManager;
    public SoundManager soundManager;
    public ServerData serverData;
    public SaveData saveData;
    public QuestManager questManager;
    public PurchaseManager purchaseManager;
    public FBManager fbManager;

    #region SET - RESOURCE
    // 언어 폰트 리소스
    public UIFont m_Font_ko;
    public UIFont m_Font_tha;
    #endregion

    #region PRIVATE - AREA
    private string      m_strUserID;
    private string      m_strNation;
    /// <summary>
    /// Default used until LocaliziongSetting runs in Awake.
    /// </summary>
    private eLanguage   m_eLanguage = eLanguage.english;
    private int         m_iTutIndex = 1;
    private UIFont      m_ftLocalFont;
    private bool        m_bREC = false;
    private bool        m_bPause = false;
    private int         m_iMaxLevel = 50;
    private int         m_iMaxCharNum = 10;
    private int         m_iMaxPartsInven = 20;
    private int         m_iMaxPartsMount = 5;
    private int         m_iMaxPartsLevel = 10;
    private GameObject  m_objUIRoot;
    #endregion

    #region GET - SET FUNCTION

    /// <summary>
    /// Finds the object in the scene on first use and caches it. If none exists, it logs an error
    /// and returns null, and the next call searches again.
    /// </summary>
    public static GlobalData instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(GlobalData)) as GlobalData;                
                if (null == s_instance)
                {
                    Debug.LogError("Error!");
                }
    
                return s_instance;
            }
    
            return s_instance;
        }
    }

    /// <summary>
    /// Reads the device ID set in Start, so Start must have run first. An ID of 50 or more
    /// characters is replaced by the fixed string "lenght_50".
    /// </summary>
    public string user_id {
		get
		{
			if( m_strUserID.Length >= 50 )
			{
				return "lenght_50";
			}
			return m_strUserID;
		}
	}
	
	/// <summary>
	/// Same rule as user_id with a limit of 20 characters. For example, "Vietnamese" (10
	/// characters) is returned unchanged.
	/// </summary>
	public string user_nation {
		get
		{
			if( m_strNation.Length >= 20 )
			{
				return "lenght_20";
			}
			return m_strNation;
		}

	}
	
    public UIFont LocalFont {
		get { return m_ftLocalFont; }
	}

	public bool REC {
        get 
        { 
            return m_bREC; 
        }
        set { m_bREC = value;  }
    }
    
    public bool Pause {
        get { return m_bPause; }    
        set {   m_bPause = value;   }
    }
    
    public GameObject UIRoot {
        get { return m_objUIRoot; }
        set { m_objUIRoot = value; }
    }
   
    #region Tutorial
    public int TutIndex {
        get { return m_iTutIndex; }
        set { m_iTutIndex = value; }
    }
    #endregion

	public int MaxLevel {
		get { return m_iMaxLevel; }
	}

	public int MaxCharNum {
		get { return m_iMaxCharNum; }
	}

	public int MaxPartsInven {
		get { return m_iMaxPartsInven; }
	}

	public int MaxPartsMount {
		get { return m_iMaxPartsMount;	}
	}

	public int MaxPartsLevel {
		get { return m_iMaxPartsLevel;	}
	}
    #endregion

    private static GlobalData s_instance = null;

    private void Awake()
    {
    	// A value of -1 leaves the frame rate to the platform default.
    	Application.targetFrameRate = -1;
    	
		// 멀티 터치를 해주자~
		Input.multiTouchEnabled = true;
		
        // Keeps this object, and every reference it holds, alive across the scene load started in
        // Start.
        DontDestroyOnLoad(this);
        // Runs in Awake so the language, font and strings are ready before the Intro scene loaded
        // in Start can use them.
        LocaliziongSetting();
    }

    // Use this for initialization
    private void Start()
    {
        m_strUserID = SystemInfo.deviceUniqueIdentifier;
        m_strNation = Application.systemLanguage.ToString();

        // 자동으로 꺼지지 않도록..
        Screen.sleepTimeout = -1;
       
        // Loaded last, after the ID and language fields are set, so the next scene can read
        // user_id and user_nation.
        Application.LoadLevel("2.Intro");
    }

    // 게임 종료시 저장
    void OnApplicationQuit()
    {
        // 유저세이브 파일 저장
        userData.SaveData();
    }

    // UISetting( GameObject( 적용할  ) ) 게임 오브젝트. prefab ( 적용할 0,0,0 위치 게임 오브젝트) 
    public void UIPositionSetting( GameObject obj, GameObject prefab, GameObject parent )
    {
        // The object takes the prefab's world position as its local position under parent, with
        // unit scale. For example, a prefab at (0,0,0) lands at the parent's origin.
        obj.transform.parent = parent.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = prefab.transform.position;
    }

    // 언어별 폰트 및 세팅 
    private void LocaliziongSetting()
    {       
        string strLan = Application.systemLanguage.ToString();
        
        // Only Thai gets its own font. Every other language, including the English fallback for
        // any language not listed, uses m_Font_ko.
        if( strLan.Equals(KOREAN) ) {
			m_eLanguage = eLanguage.korean;
			m_ftLocalFont = m_Font_ko;
		}
		else if( strLan.Equals(JAPANESE) ) {
			m_eLanguage = eLanguage.japan;
			m_ftLocalFont = m_Font_ko;
		}
		else if( strLan.Equals(CHINESE) ) {
			m_eLanguage = eLanguage.china;
			m_ftLocalFont = m_Font_ko;
		}
		else if( strLan.Equals(VIETNAMESE) ) {
			m_eLanguage = eLanguage.vietnam;
			m_ftLocalFont = m_Font_ko;
		}
		else if( strLan.Equals(THAI) ) {
			m_eLanguage = eLanguage.thailand;
			m_ftLocalFont = m_Font_tha;
		}
		else {
			m_eLanguage = eLanguage.english;
			m_ftLocalFont = m_Font_ko;
		}
     
		// 랭귀지 라벨 가져오기 설정
		localData.LoadData(m_eLanguage);
    }
    
    public void TutorialLoad()
    {        
        // Tutorial 매니져 생성
        GameObject tutorial = Instantiate(Resources.Load("data/TutorialManager") as GameObject) as GameObject;
        // Finds the UI root by its scene name "UI Root" rather than through the UIRoot property,
        // then places the tutorial manager at its origin with unit scale.
        GameObject kRootGo = GameObject.Find("UI Root");
        tutorial.transform.parent = kRootGo.transform;
        tutorial.transform.localScale = Vector3.one;
        tutorial.transform.localPosition = Vector3.zero;
    }

    // 서버에서 딜레이 메세지 가져오기
    public bool GetServerDelayBox() {
        return purchaseManager.IsShowDelayBox();
    }
}
