/*
 * Drives the end-of-run result screen. Start sums percentage bonuses from the character level,
 * mounted parts and the random item, then sets up the buttons for the game mode, slides the
 * character and board in, and computes the score, coins and rank once. Update then counts the
 * total score up on screen and, outside HellGate, reveals the rank when the count finishes.
 * ScoreCalc picks one of three formulas by game mode and death flag, and each one writes the
 * target total and count speed that TotalScoreCheck reads afterwards. The buttons and the Escape
 * key leave for stage select or the shop, or spend one ticket on another run.
 */
using UnityEngine;

public class Panel_Result : MonoBehaviour
{
    /// <summary>
    /// Resources path prefix joined with an entry of m_strChar to load the character prefab in
    /// CharacterSetting.
    /// </summary>
    private const string DATA_CHAR = "data/InGame/Character/";

    public UIButton m_btnBack;
    public UIButton m_btnReGame;
    public UIButton m_btnNextGame;
    public UIButton m_btnShop;
    public UIButton m_btnTicketPurchase;
    public UISprite m_sprRank;
    public UISprite m_sprName;
    public UISprite m_imgBoard;                     // 결과 판
    public UISprite m_imgNewBestScore;              // 최고점수 갱신
    public UISprite m_sprjResultBeam;               // 랭크 나오기전 빔

    public UILabel m_txtScore;
    public UILabel m_txtPlayTime;
    public UILabel m_txtBonus;
    public UILabel m_txtGold;
    public UILabel m_txtTicketNum;
    public UILabel m_txtGameStage;
    public UILabel m_txtTotalScore;

    public GameObject m_objTicketPurchase;
    public GameObject m_objLoading;
    /// <summary>
    /// Must hold its final value before Start runs, because ButtonSetting, ScoreCalc and
    /// RankSetting read it only there; true selects the failed-stage buttons, the halved score
    /// formula and rank F.
    /// </summary>
    [HideInInspector]
    public bool m_bDeath = false;

    private UserSaveData userData;
    private SaveData saveData;
    private CharacterLevelData levelData;
    private QuestManager questManager;
    private BGMManager bgmManager;
    private SoundManager soundManager;

    private Camera m_UICamera;

    /// <summary>
    /// Bonus percentages built up in Start; 40 here means plus 40 percent of the base score or base
    /// gold.
    /// </summary>
    private int m_iAddScorePer = 0;
    private int m_iAddCoinPer = 0;
    /// <summary>
    /// m_iTotalScore is the target the counter stops at, and m_fTotalScore is the float accumulator
    /// that climbs toward it so fractional per-frame steps are not lost.
    /// </summary>
    private int m_iTotalScore = 0;
    private float m_fTotalScore = 0;
    /// <summary>
    /// Set once the counter reaches its target; after that TotalScoreCheck does nothing.
    /// </summary>
    private bool m_bScoreAniEnd = false;
    /// <summary>
    /// Guards the Escape handler so a second press during the scene load does not start another
    /// load.
    /// </summary>
    private bool m_bAndroidBackBtn = false;

    private int m_iRandomItem = -1;

    /// <summary>
    /// Seconds the counter waits before it starts. m_fScoreSpeed is points per second, and every
    /// score formula replaces it with half the total, so the count takes about two seconds.
    /// </summary>
    private float m_fDelayTime = 0.7f;
    private float m_fScoreSpeed = 1000;

    /// <summary>
    /// Indexed by the eRANK value cast to int, so eRANK's numbers must follow this S, A, B, C, F
    /// order. m_strName is indexed by the mode number from ButtonSetting, and m_strChar by
    /// character index, then skin index.
    /// </summary>
    private string[] m_strRank = { "result_rank_s", "result_rank_a", "result_rank_b", "result_rank_c", "result_rank_f" };
    private string[] m_strName = { "pop_mc_ttl", "pop_mc_ttl02", "pop_mc_ttl03" };
    private string[,] m_strChar = {
                                      {"1.Character_Valery1",   "1.Character_Valery2",  "1.Character_Valery3",  "1.Character_Valery4",  "1.Character_Valery5"},
                                      {"2.Character_Bety1",     "2.Character_Bety2",    "2.Character_Bety3",    "2.Character_Bety4",    "2.Character_Bety5"},
                                      {"3.Character_Peper1",    "3.Character_Peper2",   "3.Character_Peper3",   "3.Character_Peper4",   "3.Character_Peper5"},
                                      {"4.Character_Selletia1", "4.Character_Selletia2","4.Character_Selletia3","4.Character_Selletia4","4.Character_Selletia5"},
                                  };

    /// <summary>
    /// Caches the shared managers from the GlobalData singleton so the rest of the panel uses them
    /// without further lookups.
    /// </summary>
    private void Awake()
    {
        userData = GlobalData.instance.userData;
        saveData = GlobalData.instance.saveData;
        levelData = GlobalData.instance.levelData;
        questManager = GlobalData.instance.questManager;
        bgmManager = GlobalData.instance.bgmManager;
        soundManager = GlobalData.instance.soundManager;
    }

    private void Start()
    {
        m_UICamera = GameObject.Find("UI Camera").GetComponent<Camera>();

        // Level bonuses add up over every level from 1 through the current one, so a level-3
        // character gets GetScore(1)+GetScore(2)+GetScore(3); a level of 0 adds nothing.
        int iCharacterLevel = saveData.GetCharacterLevel(userData.m_iCharacterIndex);
        for (int i = 1; i < iCharacterLevel + 1; ++i)
        {
            m_iAddScorePer += levelData.GetScore(i);
            m_iAddCoinPer += levelData.GetCoin(i);
        }

        // Only parts whose ability type is ScoreBouns or CoinBouns contribute, and their iPower
        // counts as percentage points.
        for (int i = 0; i < GlobalData.instance.MaxPartsMount; ++i)
        {
            if (userData.m_stPartsMountAbility[i].iType == (int)eGunPartsAbility.ScoreBouns)
            {
                m_iAddScorePer += userData.m_stPartsMountAbility[i].iPower;
            }
            else if (userData.m_stPartsMountAbility[i].iType == (int)eGunPartsAbility.CoinBouns)
            {
                m_iAddCoinPer += userData.m_stPartsMountAbility[i].iPower;
            }
        }

        m_iRandomItem = saveData.random_item;
        // Score and coin bonus items each add a flat 30 percentage points on top of the level and
        // parts bonuses.
        if (m_iRandomItem == (int)eRandomItem.ScoreBonus)
        {
            m_iAddScorePer += 30;
        }
        if (m_iRandomItem == (int)eRandomItem.CoinBonus)
        {
            m_iAddCoinPer += 30;
        }

        m_txtTicketNum.text = "+" + saveData.ticket.ToString();

        // The rank sprite, stage caption, best-score badge and beam start hidden or empty;
        // RankSetting, ShowRank and HellGateScoreCalc fill or reveal them later.
        m_sprRank.gameObject.SetActive(false);
        m_txtGameStage.text = string.Empty;

        m_imgNewBestScore.gameObject.SetActive(false);
        m_sprjResultBeam.gameObject.SetActive(false);

        // The same method references are removed again in OnDestroy.
        UIEventListener.Get(m_btnBack.gameObject).onClick += BackBtnEven;
        UIEventListener.Get(m_btnReGame.gameObject).onClick += ReGameBtnEvent;
        UIEventListener.Get(m_btnNextGame.gameObject).onClick += NextGameBtnEvent;
        UIEventListener.Get(m_btnShop.gameObject).onClick += ShopBtnEvent;
        UIEventListener.Get(m_btnTicketPurchase.gameObject).onClick += TicketPurchaseBtnEvent;

        // Order matters: the bonus fields must be complete before ScoreCalc, and ScoreCalc sets
        // m_iTotalScore and m_fScoreSpeed before the first Update starts counting.
        ButtonSetting();
        CharacterSetting();
        BoardSetting();
        ScoreCalc();
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnBack.gameObject).onClick -= BackBtnEven;
        UIEventListener.Get(m_btnReGame.gameObject).onClick -= ReGameBtnEvent;
        UIEventListener.Get(m_btnNextGame.gameObject).onClick -= NextGameBtnEvent;
        UIEventListener.Get(m_btnShop.gameObject).onClick -= ShopBtnEvent;
        UIEventListener.Get(m_btnTicketPurchase.gameObject).onClick -= TicketPurchaseBtnEvent;
    }

    /// <summary>
    /// Runs the score count-up every frame and polls the Escape key regardless of the count.
    /// </summary>
    private void Update()
    {
        TotalScoreCheck();

        BackButton();
    }

    /// <summary>
    /// Returns to stage select. It stops background music 1, plays 0, stops sound effects and
    /// clears the global pause before loading the scene.
    /// </summary>
    private void BackBtnEven(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        bgmManager.Stop(1);
        bgmManager.Play(0);
        soundManager.AllStop();

        GlobalData.instance.Pause = false;

        Application.LoadLevel("6.StageSelect");
    }

    private void ReGameBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        // A replay costs one ticket; with none left, a purchase message box is shown instead and
        // nothing else changes.
        if (saveData.ticket >= 1)
        {
            soundManager.AllStop();

            saveData.UseTicket(1);

            // No scene is loaded here; only the loading prefab is spawned and positioned under the
            // UI root.
            GameObject objLoading = Instantiate(m_objLoading) as GameObject;
            GlobalData.instance.UIPositionSetting(objLoading, m_objLoading, GlobalData.instance.UIRoot);
        }
        else
        {
            string strMsg = GlobalData.instance.stringData.GetPurchaseTicketBox();
            userData.MsgBoxOneBtn(eOneBtnMsgBox.TicketPurchaseBox, strMsg, string.Empty, 0, 0);
        }
    }

    private void NextGameBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        if (saveData.ticket >= 1)
        {
            soundManager.AllStop();

            // Advances the shared stage index before the ticket is spent and the loading prefab is
            // spawned; ButtonSetting hides this button at stage 16 and above.
            ++userData.m_iStageIndex;

            saveData.UseTicket(1);

            GameObject objLoading = Instantiate(m_objLoading) as GameObject;
            GlobalData.instance.UIPositionSetting(objLoading, m_objLoading, GlobalData.instance.UIRoot);
        }
        else
        {
            string strMsg = GlobalData.instance.stringData.GetPurchaseTicketBox();
            userData.MsgBoxOneBtn(eOneBtnMsgBox.TicketPurchaseBox, strMsg, string.Empty, 0, 0);
        }
    }

    private void ShopBtnEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        bgmManager.Stop(1);
        bgmManager.Play(0);
        soundManager.AllStop();

        GlobalData.instance.Pause = false;

        Application.LoadLevel("5.Shop");
    }

    /// <summary>
    /// Opens the ticket purchase popup under the UI root without the button sound the other
    /// handlers play.
    /// </summary>
    private void TicketPurchaseBtnEvent(GameObject go)
    {
        GameObject objTicketPurchase = Instantiate(m_objTicketPurchase) as GameObject;
        GlobalData.instance.UIPositionSetting(objTicketPurchase, m_objTicketPurchase, GlobalData.instance.UIRoot);
    }

    // 버튼 없데이트 처리
    private void ButtonSetting()
    {
        // The mode number picks the title sprite. A cleared stage uses 0 and hides retry and shop,
        // a failed stage uses 1 and hides next, and HellGate uses 2 and hides retry and next. Any
        // other mode keeps 0 and every button.
        int iNameMode = 0;
        switch (userData.m_eGameMode)
        {
            case eGameMode.Stage:
                if (m_bDeath)
                {
                    iNameMode = 1;
                    m_btnNextGame.gameObject.SetActive(false);
                }
                else
                {
                    iNameMode = 0;
                    m_btnReGame.gameObject.SetActive(false);
                    m_btnShop.gameObject.SetActive(false);
                }
                break;
            case eGameMode.HellGate:
                iNameMode = 2;
                m_btnReGame.gameObject.SetActive(false);
                m_btnNextGame.gameObject.SetActive(false);
                break;
        }

        // 스테이지 16은 다음 스테이지가 없음
        if (userData.m_iStageIndex >= 16)
        {
            // Runs after the mode switch, so it also hides the button for a cleared stage 16.
            m_btnNextGame.gameObject.SetActive(false);
        }

        m_sprName.spriteName = m_strName[iNameMode];
    }

    // 캐릭터 세이브 핸들로 비교해 대기, EX 스킨 정하기
    private void CharacterSetting()
    {
        // The skin picks the column of m_strChar, so it must be 0 to 4 and the character index 0
        // to 3, or the array lookup throws.
        int iSkin = saveData.GetCharacterSkin(userData.m_iCharacterIndex);

        GameObject objChar = Instantiate(Resources.Load(DATA_CHAR + m_strChar[userData.m_iCharacterIndex, iSkin])) as GameObject;
        objChar.transform.parent = transform;
        objChar.transform.localScale = Vector3.one;
        // 좌표는 고정값 사용
        objChar.transform.localPosition = new Vector3(-329f, -169f, -2f);

        // Depth 13 fixes where the character sprite draws relative to the panel's other sprites.
        UISprite sprite = objChar.GetComponent<UISprite>();
        sprite.depth = 13;

        // tween
        Vector3 vStartPos = objChar.transform.position;
        // Keeps the placed world position as the tween end and moves only x to the world x of
        // screen point -800, left of the screen. The character then eases back over 0.5 seconds
        // while y and z stay put.
        Vector3 vOffScreen = m_UICamera.ScreenToWorldPoint(new Vector3(-800f, 0f, 0f));
        Vector3 vEndPos = objChar.transform.position;
        vStartPos.x = vOffScreen.x;
        objChar.transform.position = vStartPos;
        iTween.MoveTo(objChar, iTween.Hash("x", vEndPos.x, "easeType", "easeOutQuint", "loopType", "none", "time", 0.5f, "delay", 0));
    }

    // 결과 판 Tween
    private void BoardSetting()
    {
        // Same slide as the character but starting 500 pixels past the right screen edge, so the
        // board enters from the right while the character enters from the left.
        Vector3 vStartPos = m_imgBoard.transform.position;
        Vector3 vOffScreen = m_UICamera.ScreenToWorldPoint(new Vector3(Screen.width + 500f, 0f, 0f));
        Vector3 vEndPos = m_imgBoard.transform.position;
        vStartPos.x = vOffScreen.x;
        m_imgBoard.transform.position = vStartPos;
        iTween.MoveTo(m_imgBoard.gameObject, iTween.Hash("x", vEndPos.x, "easeType", "easeOutQuint", "loopType", "none", "time", 0.5f, "delay", 0));
    }

    private void TotalScoreCheck()
    {
        if (m_bScoreAniEnd)
        {
            return;
        }

        m_fDelayTime -= Time.deltaTime;
        if (m_fDelayTime > 0)
        {
            return;
        }

        // After the 0.7-second delay, each frame adds m_fScoreSpeed points per second. A total of
        // 1000 gives a speed of 500, so the label reaches 1000 about two seconds after the delay.
        m_fTotalScore += Time.deltaTime * m_fScoreSpeed;
        int iScore = (int)m_fTotalScore;

        // Holding the Fire1 input skips the rest of the count.
        if (Input.GetButton("Fire1"))
        {
            iScore = m_iTotalScore;
        }

        // Clamps the last step so the label never overshoots; a total of 0 ends on the first
        // counted frame. HellGate never shows the beam or rank, since RankSetting does not run for
        // it.
        if (iScore >= m_iTotalScore)
        {
            iScore = m_iTotalScore;
            m_bScoreAniEnd = true;

            if (userData.m_eGameMode != eGameMode.HellGate)
            {
                m_sprjResultBeam.gameObject.SetActive(true);
                StartCoroutine(ShowRank());
            }
        }

        m_txtTotalScore.text = iScore.ToString();
    }

    // 랭크 나오기
    private System.Collections.IEnumerator ShowRank()
    {
        // The beam shows for 0.2 seconds, then the rank sprite chosen in RankSetting replaces it
        // with a short horizontal shake.
        yield return new WaitForSeconds(0.2f);

        m_sprjResultBeam.gameObject.SetActive(false);
        m_sprRank.gameObject.SetActive(true);
        iTween.ShakePosition(m_sprRank.gameObject, new Vector3(0.05f, 0f, 0f), 0.1f);
    }

    // 점수 계산
    private void ScoreCalc()
    {
        // Each formula sets m_iTotalScore, m_fScoreSpeed, the labels and the saved result; a mode
        // other than Stage or HellGate sets none of them and leaves the total at 0.
        switch (userData.m_eGameMode)
        {
            case eGameMode.Stage:
                if (m_bDeath)
                {
                    DeathScoreCalc();
                }
                else
                {
                    SuccessScoreCalc();
                }
                break;
            case eGameMode.HellGate:
                HellGateScoreCalc();
                break;
        }
    }

    private void DeathScoreCalc()
    {
        // 100 % 의 50%   
        int iDefalutScore = userData.m_iScore / 2;
        // A failed run keeps half the raw score, rounded down by integer division, and the bonus
        // percentage applies to that half: score 1000 with 40 percent gives 500 + 200 = 700. No
        // play-time bonus is added.
        int iAddScore = (int)(iDefalutScore * (m_iAddScorePer / 100f));
        int iTotalScore = iDefalutScore + iAddScore;
        m_iTotalScore = iTotalScore;

        m_fScoreSpeed = m_iTotalScore / 2.0f;

        System.DateTime dNowDate = System.DateTime.Now;
        // Play time runs from the start time stored in userData to now and shows as zero-padded
        // hours, minutes and seconds.
        System.TimeSpan dCalTime = dNowDate - userData.m_GameStartTime;
        string strHourTime = GetNumberString(dCalTime.Hours);
        string strMinTime = GetNumberString(dCalTime.Minutes);
        string strSecTime = GetNumberString(dCalTime.Seconds);

        m_txtScore.text = iDefalutScore.ToString();
        m_txtPlayTime.text = strHourTime + " : " + strMinTime + " : " + strSecTime;
        m_txtBonus.text = "+ " + iAddScore.ToString();

        // 100 % 의 10%   
        int iGoldDefalut = (int)(iTotalScore * 0.1f);
        // Gold is 10 percent of the total, then raised by the coin percentage, with each step
        // truncated: total 700 with 30 percent gives 70 + 21 = 91. A failure pays no clear bonus.
        int iGoldAdd = (int)(iGoldDefalut * (m_iAddCoinPer / 100f));
        int iCoinTotal = iGoldDefalut + iGoldAdd;

        m_txtGold.text = iCoinTotal.ToString();

        // With m_bDeath set, RankSetting saves rank F for this stage and skips the quest checks.
        RankSetting(iCoinTotal);

        // post (Google Analytics)
        string strName = "Stage : Fail (" + userData.m_iSelectMapIndex.ToString() + " - " + userData.m_iStageIndex.ToString() + ")";
        // Sends an analytics event naming the failed map and stage, with the character index as
        // description.
        string strDescription = "Character - " + userData.m_iCharacterIndex.ToString();
        Analytics.gua.sendEventHit(strName, strDescription, null, -1);
    }

    private void SuccessScoreCalc()
    {
        int iDefaultScore = userData.m_iScore;

        System.DateTime dNowDate = System.DateTime.Now;
        System.TimeSpan dCalTime = dNowDate - userData.m_GameStartTime;
        string strHourTime = GetNumberString(dCalTime.Hours);
        string strMinTime = GetNumberString(dCalTime.Minutes);
        string strSecTime = GetNumberString(dCalTime.Seconds);
        // The speed bonus is ten times the points per second of play: 1000 points in 100 seconds
        // gives 100.
        int iTimeCalRank = (int)((iDefaultScore / (float)dCalTime.TotalSeconds) * 10);

        // The bonus label shows the speed and percentage bonuses together: with 40 percent, 1000 +
        // (100 + 400) = 1500.
        int iAddScore = (int)(iDefaultScore * (m_iAddScorePer / 100f));
        int iBonusScore = iTimeCalRank + iAddScore;

        int iTotalScore = iDefaultScore + iBonusScore;

        m_iTotalScore = iTotalScore;

        m_fScoreSpeed = m_iTotalScore / 2.0f;

        m_txtScore.text = iDefaultScore.ToString();
        m_txtPlayTime.text = strHourTime + " : " + strMinTime + " : " + strSecTime;
        m_txtBonus.text = "+ " + iBonusScore.ToString();

        // 100 % 의 10%   
        int iGoldDefalut = (int)(iTotalScore * 0.1f);
        int iGoldAdd = (int)(iGoldDefalut * (m_iAddCoinPer / 100f));
        // Gold for a total of 1500 with 30 percent is 150 + 45, plus the stage clear bonus added
        // unscaled.
        int iCoinTotal = iGoldDefalut + iGoldAdd + userData.m_iClearBonus;

        m_txtGold.text = iCoinTotal.ToString();

        RankSetting(iCoinTotal);

        // post (Google Analytics)
        string strName = "Stage : Success (" + userData.m_iSelectMapIndex.ToString() + " - " + userData.m_iStageIndex.ToString() + ")";
        string strDescription = "Character - " + userData.m_iCharacterIndex.ToString();
        Analytics.gua.sendEventHit(strName, strDescription, null, -1);
    }

    private void HellGateScoreCalc()
    {
        int iDefaultScore = userData.m_iScore;

        System.DateTime dNowDate = System.DateTime.Now;
        System.TimeSpan dCalTime = dNowDate - userData.m_GameStartTime;
        string strHourTime = GetNumberString(dCalTime.Hours);
        string strMinTime = GetNumberString(dCalTime.Minutes);
        string strSecTime = GetNumberString(dCalTime.Seconds);
        // HellGate uses points per second without the factor of ten: 1000 points in 100 seconds
        // gives 10.
        int iTimeCalRank = (int)(iDefaultScore / (float)dCalTime.TotalSeconds);

        int iAddScore = (int)(iDefaultScore * (m_iAddScorePer / 100f));
        int iBonusScore = iTimeCalRank + iAddScore;

        int iTotalScore = iDefaultScore + iBonusScore;

        m_iTotalScore = iTotalScore;

        m_fScoreSpeed = m_iTotalScore / 2.0f;

        m_txtScore.text = iDefaultScore.ToString();
        m_txtPlayTime.text = strHourTime + " : " + strMinTime + " : " + strSecTime;
        m_txtBonus.text = "+ " + iBonusScore.ToString();

        // 100 % 의 4%   
        int iGoldDefalut = (int)(iTotalScore * 0.04f);
        // Here the coin percentage also scales the clear bonus: base gold 60, clear bonus 40 and
        // 50 percent give 60 + 50 + 40 = 150.
        int iGoldAdd = (int)((iGoldDefalut + userData.m_iClearBonus) * (m_iAddCoinPer / 100f));
        int iCoinTotal = iGoldDefalut + iGoldAdd + userData.m_iClearBonus;

        m_txtGold.text = iCoinTotal.ToString();

        // Only a strictly higher total saves a new best score and shows the badge; a tie changes
        // nothing.
        if (m_iTotalScore > saveData.best_score)
        {
            m_imgNewBestScore.gameObject.SetActive(true);
            saveData.SetBestScore(m_iTotalScore);
        }

        HellGateModeQuest();

        // Saves the HellGate result with its coins and wave count, passing map 0, stage 0 and rank
        // -1.
        saveData.StageClear(0, 0, -1, iCoinTotal, userData.m_iWaveNum);

        // post (Google Analytics)
        string strName = "HellGate (" + userData.m_iWaveNum.ToString() + ")";
        string strDescription = "Character - " + userData.m_iCharacterIndex.ToString();
        Analytics.gua.sendEventHit(strName, strDescription, null, -1);
    }

    // 헬게이트 퀘스트
    private void HellGateModeQuest()
    {
        // The thresholds are strict: wave 6 is the first to complete the 5-wave quest, and wave 12
        // completes both the 5- and 10-wave quests.
        if (userData.m_iWaveNum > 5)
        {
            questManager.MainQuestCheck((int)eMainQuest.HellGateWave_5);
        }
        if (userData.m_iWaveNum > 10)
        {
            questManager.MainQuestCheck((int)eMainQuest.HellGateWave_10);
        }
        if (userData.m_iWaveNum > 15)
        {
            questManager.MainQuestCheck((int)eMainQuest.HellGateWave_15);
        }
    }

    /// <summary>
    /// Pads single digits with a leading zero, so 7 becomes 07 and 12 stays 12.
    /// </summary>
    private string GetNumberString(int iNumber)
    {
        string strNumber = iNumber.ToString();

        if (iNumber < 10)
        {
            strNumber = "0" + iNumber.ToString();
        }

        return strNumber;
    }

    private void RankSetting(int iCoin)
    {
        // A failed stage keeps F; a cleared stage is ranked by its total against
        // userData.m_iRankTotalScore.
        int iRank = (int)eRANK.F;
        int iStageIndex = userData.m_iStageIndex;     // 스테이지 번호
        int iMapIndex = userData.m_iSelectMapIndex;       // 맵 번호

        if (!m_bDeath)
        {
            float fRankTotalScore = userData.m_iRankTotalScore;
            float fTotalScore = m_iTotalScore;
            // Percent of the reference total: 1050 against 1000 is 105, which is above 104 and at
            // most 109, so rank A. 100 or less gives C, and above 109 gives S.
            float fPer = (fTotalScore / fRankTotalScore) * 100f;

            if (fPer <= 100f)
            {
                iRank = (int)eRANK.C;
            }
            else if (fPer <= 104f)
            {
                iRank = (int)eRANK.B;
            }
            else if (fPer <= 109f)
            {
                iRank = (int)eRANK.A;
            }
            else
            {
                iRank = (int)eRANK.S;
            }

            // 최종 점수에 대한 랭크 표시
            if (iStageIndex == 16)
            {
                // Stage 16 always shows S and sets the next selection to the world map.
                iRank = (int)eRANK.S;
                userData.m_iSelectStage = (int)eChoiceKind.WorldMap;
            }

            // 스토리 미션 체크
            StoryModeQuest();
        }

        // Save indices are zero-based, so map 1 stage 3 is stored at 0, 2. This runs after the
        // quest check, so StageQuestCheck still sees the save from before this result.
        saveData.StageClear(iMapIndex - 1, iStageIndex - 1, iRank, iCoin, 0);

        m_sprRank.spriteName = m_strRank[iRank];
        m_txtGameStage.text = "STAGE " + iMapIndex + "-" + iStageIndex;
    }

    // 스토리 모드 첫 오픈일 때
    private void StoryModeQuest()
    {
        // Maps 1 through 6 each pass their own three sub quests and boss main quest; any other map
        // number checks nothing.
        switch (userData.m_iSelectMapIndex)
        {
            case 1:
                StageQuestCheck((int)eSubQuest.Story1Clear_5, (int)eSubQuest.Story1Clear_10, (int)eSubQuest.Story1Clear_15, (int)eMainQuest.Story1Clear_Boss);            
                break;
            case 2:
                StageQuestCheck((int)eSubQuest.Story2Clear_5, (int)eSubQuest.Story2Clear_10, (int)eSubQuest.Story2Clear_15, (int)eMainQuest.Story2Clear_Boss);
                break;
            case 3:
                StageQuestCheck((int)eSubQuest.Story3Clear_5, (int)eSubQuest.Story3Clear_10, (int)eSubQuest.Story3Clear_15, (int)eMainQuest.Story3Clear_Boss);
                break;
            case 4:
                StageQuestCheck((int)eSubQuest.Story4Clear_5, (int)eSubQuest.Story4Clear_10, (int)eSubQuest.Story4Clear_15, (int)eMainQuest.Story4Clear_Boss);
                break;
            case 5:
                StageQuestCheck((int)eSubQuest.Story5Clear_5, (int)eSubQuest.Story5Clear_10, (int)eSubQuest.Story5Clear_15, (int)eMainQuest.Story5Clear_Boss);
                break;
            case 6:
                StageQuestCheck((int)eSubQuest.Story6Clear_5, (int)eSubQuest.Story6Clear_10, (int)eSubQuest.Story6Clear_15, (int)eMainQuest.Story6Clear_Boss);
                break;
        }
    }

    private void StageQuestCheck(int quest_index1, int quest_index2, int quest_index3, int quest_index4)
    {
        // Zero-based index of the stage just finished; the loop treats it as cleared, because its
        // save entry is only written after this check returns.
        int iStageIndex = userData.m_iStageIndex - 1;

        // Walks the map's 16 stages from the first and stops at the first one that is unplayed
        // (-1) or rated F, so only an unbroken run counts. Index 4 completes the first sub quest,
        // 9 the second, 14 the third and 15 the boss quest. With stages 1 to 9 cleared and stage
        // 10 just won, the loop stops at index 10 after triggering the first two.
        for (int i = 0; i < 16; ++i)
        {
            if ((saveData.GetClearStage(userData.m_iSelectMapIndex - 1, i) == -1 || saveData.GetClearStage(userData.m_iSelectMapIndex - 1, i) == (int)eRANK.F)
                && iStageIndex != i)
            {
                break;
            }
            
            switch (i)
            {
                case 4:
                    questManager.SubQuestCheck(quest_index1);
                    break;
                case 9:
                    questManager.SubQuestCheck(quest_index2);
                    break;
                case 14:
                    questManager.SubQuestCheck(quest_index3);
                    break;
                case 15:
                    questManager.MainQuestCheck(quest_index4);
                    break;
            }
        }
    }

    private void BackButton()
    {
        // Escape is ignored while the server delay box is open and after the first accepted press;
        // otherwise it leaves for stage select like the back button, but without the button sound.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (GlobalData.instance.GetServerDelayBox())
            {
                return;
            }

            if (m_bAndroidBackBtn)
            {
                return;
            }
            m_bAndroidBackBtn = true;

            // 결과를 저장하고 게임 끝내기
            bgmManager.Stop(1);
            bgmManager.Play(0);
            soundManager.AllStop();

            GlobalData.instance.Pause = false;

            Application.LoadLevel("6.StageSelect");
        }
    }
}
