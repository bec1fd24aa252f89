/*
 * Shows the part chosen for synthesis (icon, level, descriptions, experience bar, cost) and
 * performs the upgrade. Start reads the part's item and inventory indices from the shared user
 * data and fills the view. The material list elsewhere raises the shared cost and added-experience
 * totals, which Update mirrors into the cost label. Pressing Synthesis checks the level cap, the
 * materials and the coins, then walks the per-level XP thresholds to find the resulting item. It
 * has the material list consume its marked items, saves the result and records how many levels
 * were gained. EXPCheck then animates the bar through each gained level before settling on the new
 * saved experience.
 */
using UnityEngine;

public class UI_BaseParts : MonoBehaviour
{
    public UIButton m_btnSynthesis;      // 합성 버튼.
    public UISprite m_sprIcon;           // 아이템 아이콘.
    public UIProgressBar m_prgEXP;       // 아이템 경험치.
    public UILabel m_txtLevel;           // 아이템 레벨.
    public UILabel m_txtDes1;            // 아이템 설명1.
    public UILabel m_txtDes2;            // 아이템 설명2.
    public UILabel m_txtSynthesisCost;   // 아이템 합성 가격.

    /// <summary>
    /// Its MaterialsUseCheck is called during synthesis to consume the marked materials and rebuild
    /// the list.
    /// </summary>
    public UI_MaterialParts ui_MaterialParts;  // 선택 아이템 클래스.

    private UserSaveData userData;       // 유저데이타 제어 클래스.
    private SaveData saveData;           // 세이브데이타 제어 클래스.
    private PartsData partsData;         // 파츠데이타 제어 클래스.
    private SoundManager soundManager;   // 사운드 매니저 클래스.

    private int m_iItemIndex;                // 아이템 인덱스.
    /// <summary>
    /// Inventory slot of the base part; the material list skips this slot so the part can't be used
    /// to upgrade itself.
    /// </summary>
    private int m_iInvenIndex;               // 선택 아이템 중복방지 인덱스.
    private int m_iLevel;                    // 아이템 레벨.
    /// <summary>
    /// Last saved experience shown on the bar; EXPCheck compares it with the saved value to notice
    /// a finished synthesis.
    /// </summary>
    private int m_iEXP;                      // 아이템 경험치.
    private int m_iSynthesisCost;            // 아이템 합성 가격.
    /// <summary>
    /// Levels gained by the last synthesis; EXPCheck spends one for each full bar it animates.
    /// </summary>
    private int m_iAddLevel;                 // 추가 레벨.
    /// <summary>
    /// Bar fill from 0 to 1 within the current level; above 1 only briefly, while EXPCheck is
    /// animating.
    /// </summary>
    private float m_fPrgValue;               // 아이템 경험치 게이지 밸류.

    // 아이템 아이콘 인덱스.
    private string[] m_strIconName = new string[10] { 
        "out_parts_icon1", "out_parts_icon2", "out_parts_icon3", "out_parts_icon4", "out_parts_icon5",
        "out_parts_icon6", "out_parts_icon7", "out_parts_icon8", "out_parts_icon9", "out_parts_icon10" 
    };

    //-----------------------------------------------------------------------------------------
    // 시 작.
    //-----------------------------------------------------------------------------------------
    private void Awake()
    {
        this.userData = GlobalData.instance.userData;
        this.saveData = GlobalData.instance.saveData;
        this.partsData = GlobalData.instance.partsData;
        this.soundManager = GlobalData.instance.soundManager;
    }
    
    //-----------------------------------------------------------------------------------------
    // 초기 설정.
    //-----------------------------------------------------------------------------------------
    private void Start()
    {
        UIEventListener.Get(this.m_btnSynthesis.gameObject).onClick += this.SynthesisBtnEvent;

        this.BasePartsSetting();
    }

    //-----------------------------------------------------------------------------------------
    // 파괴.
    //-----------------------------------------------------------------------------------------
    private void OnDestroy()
    {
        UIEventListener.Get(this.m_btnSynthesis.gameObject).onClick -= this.SynthesisBtnEvent;
    }

    //-----------------------------------------------------------------------------------------
    // 업데이트.
    //-----------------------------------------------------------------------------------------
    private void Update()
    {
        this.EXPCheck();
        this.SynthesisCostCheck();
    }

    //-----------------------------------------------------------------------------------------
    // 해킹 체크.
    //-----------------------------------------------------------------------------------------
    private bool HackingCheck()
    {
        bool bHacking = false;
        // A cost of zero or less is treated as invalid game data, and PartsSynthesisResult then
        // shows a game-exit box instead of synthesising.
        if( this.userData.m_iSynthesisCost <= 0 )
            bHacking = true;

        return bHacking;
    }
    
    //-----------------------------------------------------------------------------------------
    // 기본 설정.
    //-----------------------------------------------------------------------------------------
    private void BasePartsSetting()
    {
        this.m_iItemIndex = this.userData.m_iSynthesisPartsItemIndex;
        this.m_iInvenIndex = this.userData.m_iSynthesisPartsInvenIndex;
        // Field 1 of an inventory slot holds experience and field 0 holds the item index, as in
        // the other GetGunPartsInven calls.
        this.m_iLevel = this.partsData.GetLevel(this.m_iItemIndex);
        this.m_iEXP = this.saveData.GetGunPartsInven(1, this.m_iInvenIndex);

        int iIconIndex = this.partsData.GetIconIndex(this.m_iItemIndex);
        // The icon index from PartsData must be 0 to 9 to fit m_strIconName.
        this.m_sprIcon.spriteName = this.m_strIconName[iIconIndex];
        this.m_txtLevel.text = "Lv "+this.m_iLevel;
        this.m_txtDes1.text = this.partsData.GetDes1(this.m_iItemIndex);
        this.m_txtDes2.text = this.partsData.GetDes2(this.m_iItemIndex);
        this.m_txtSynthesisCost.text = this.userData.m_iSynthesisCost.ToString();

        float fValue = 0f;
        // At the level cap the bar stays empty. Otherwise the fill is the share of the current
        // level's XP span already earned. For example, thresholds 100 and 300 with 150 XP give
        // (150-100)/(300-100) = 0.25.
        if( this.m_iLevel < GlobalData.instance.MaxPartsLevel )
        {
            int iMinXp = this.partsData.GetXP(this.m_iItemIndex);
            // Item indices of consecutive levels of one part are assumed to be adjacent, so
            // index+1 gives the next level's threshold.
            int iMaxXp = this.partsData.GetXP(this.m_iItemIndex+1);
            this.m_iEXP = this.saveData.GetGunPartsInven(1, this.m_iInvenIndex);
            int iSpanXP = iMaxXp - iMinXp;
            int iGainXP = this.m_iEXP - iMinXp;
            fValue = (float)iGainXP / iSpanXP;
        }
        this.m_prgEXP.value = fValue;
        this.m_fPrgValue = fValue;
    }

    //-----------------------------------------------------------------------------------------
    // 합성 가격 체크.
    //-----------------------------------------------------------------------------------------
    private void SynthesisCostCheck()
    {
        if( this.m_iSynthesisCost == this.userData.m_iSynthesisCost )
            return;

        this.m_iSynthesisCost = this.userData.m_iSynthesisCost;
        this.m_txtSynthesisCost.text = this.userData.m_iSynthesisCost.ToString();
    }
    
    //-----------------------------------------------------------------------------------------
    // 합성 버튼 이벤트.
    //-----------------------------------------------------------------------------------------
    private void SynthesisBtnEvent( GameObject go )
    {
        this.soundManager.PlayOneShot( eSound.Button );

        // Checks run in this order: the level cap, then whether any material is selected, then
        // coins. Only the last decides between synthesis and the coin-purchase prompt.
        if( this.m_iLevel >= GlobalData.instance.MaxPartsLevel )
        {
            this.NormalMsgBox( GlobalData.instance.stringData.GetPartsLevelMax() ); // 최대 레벨입니다.
            return;
        }

        if( this.userData.m_iSynthesisAddExp <= 0 )
        {
            this.NormalMsgBox( GlobalData.instance.stringData.GetPartsNotMaterials() ); // 파츠 아이템이 없습니다.\n경험치를 up 할 파츠 아이템을\n선택해 주세요.
            return;
        }

        if( this.saveData.coin >= this.userData.m_iSynthesisCost )
            this.PartsSynthesisResult();
        else
            this.CoinPurchase();
    }

    //-----------------------------------------------------------------------------------------
    // 파츠 합성 결과.
    //-----------------------------------------------------------------------------------------
    private void PartsSynthesisResult()
    {
        if( this.HackingCheck() )
        {
            GlobalData.instance.userData.MsgBoxExitNoBtn( eOneBtnMsgBox.GameExit, GlobalData.instance.stringData.GetErrorGameData(), string.Empty, 0, 0 ); // 잘못된 게임 데이타 입니다. 게임을 중지합니다.
            return;
        }

        // The item index is re-read from the save instead of taken from m_iItemIndex, and it is
        // the start of the level walk.
        int iItemIndex = this.saveData.GetGunPartsInven(0, this.m_iInvenIndex);          // 결과 아이템.
        int iAddExp = this.saveData.GetGunPartsInven(1, this.m_iInvenIndex) + this.userData.m_iSynthesisAddExp; // 결과 경험치.

        int iLevel = this.partsData.GetLevel(this.m_iItemIndex);                      // 합성 전 레벨.
        int iLevelXP = this.partsData.GetXP(iItemIndex);                              // 합성 결과 레벨.
        // If saved XP is below the current level's threshold, the new total is counted from that
        // threshold. For example, threshold 100, saved 80 and added 50 give 150 instead of 130.
        if( this.saveData.GetGunPartsInven(1, this.m_iInvenIndex) < iLevelXP ) 
            iAddExp = iLevelXP + this.userData.m_iSynthesisAddExp;                    // 합성 전 레벨보다 작으면 합성 결과 레벨로 설정한다.

        int iXP = 0;
        int iBaseIndex = iItemIndex;
        // Walks the levels from the current one up to the cap. Each step reads the threshold of
        // the next adjacent item index. The last item whose threshold doesn't exceed the total
        // becomes the result. For example, starting at item 20 with thresholds 100, 250 and 450
        // and a total of 320, it accepts 20 and 21 and stops at 22, giving item 21 with 320 XP.
        for( int i = iLevel; i < GlobalData.instance.MaxPartsLevel+1; i++ )
        {
            int iCheckIndex = iBaseIndex + ( i - iLevel ); // 경험치 찾기용.
            iXP = this.partsData.GetXP( iCheckIndex );     // 합성 결과 경험치.
            if( iXP > iAddExp )
                break;

            // 경험치의 결과가 사용할 경험치보다 크면 합성 결과 경험치가 추가할 경험치와 틀림으로 맥스전에 걸림. 그러므로 합성 결과 경험치를 추가 해준다.
            iItemIndex = iCheckIndex;
            // Reaching the cap sets the stored XP to that level's threshold, so surplus experience
            // is dropped.
            if( i == GlobalData.instance.MaxPartsLevel )
                iAddExp = iXP;
        }

        // Materials are consumed before the result is saved; MaterialsUseCheck also rebuilds the
        // list, so the used icons disappear.
        this.ui_MaterialParts.MaterialsUseCheck();                           // 합성에 사용한 아이템 제거.
        this.saveData.PartsSynthesis( this.m_iInvenIndex, iItemIndex, iAddExp, this.userData.m_iSynthesisCost );
        this.userData.m_iSynthesisCost = 0;
        this.userData.m_iSynthesisAddExp = 0;
        // The number of levels gained, taken from the index difference; in the example above, 21 -
        // 20 = 1, so EXPCheck animates one full bar before settling.
        this.m_iAddLevel = iItemIndex - this.m_iItemIndex;
        this.m_iItemIndex = iItemIndex;
        // The level updates immediately, so the label shows the new level while the bar is still
        // animating.
        this.m_iLevel = this.partsData.GetLevel(this.m_iItemIndex);
    }

    //-----------------------------------------------------------------------------------------
    // 경험치 체크.
    //-----------------------------------------------------------------------------------------
    private void EXPCheck()
    {
        // Nothing happens until the saved experience differs from the shown value, which after
        // start-up happens only through a synthesis.
        if( this.m_iEXP == this.saveData.GetGunPartsInven(1, this.m_iInvenIndex) )
            return;

        if( this.m_iAddLevel > 0 )
        {
            // Fills at 2 bars per second; each time it passes 1 it wraps, keeping the remainder,
            // and uses up one gained level.
            this.m_fPrgValue += Time.deltaTime * 2.0f;
            if( this.m_fPrgValue >= 1.0f )
            {
                this.m_fPrgValue -= 1.0f;
                this.m_iAddLevel -= 1;
            }
        }
        else
        {
            // Once no gained levels are left, the real saved XP is read and the bar jumps to its
            // share of the new level's span, using the same formula as BasePartsSetting.
            this.m_iEXP = this.saveData.GetGunPartsInven(1, this.m_iInvenIndex);

            if( this.m_iLevel < GlobalData.instance.MaxPartsLevel )
            {
                int iMinXp = this.partsData.GetXP(this.m_iItemIndex);
                int iMaxXp = this.partsData.GetXP(this.m_iItemIndex+1);
                int iSpanXP = iMaxXp - iMinXp;
                int iGainXP = this.m_iEXP - iMinXp;
                this.m_fPrgValue = (float)iGainXP / iSpanXP;
            }
            else
            {
                this.m_fPrgValue = 0f;
            }
        }

        this.m_txtLevel.text = "Lv "+this.m_iLevel;
        this.m_prgEXP.value = this.m_fPrgValue;
    }

    //-----------------------------------------------------------------------------------------
    // 코인 구입 메시지 박스.
    //-----------------------------------------------------------------------------------------
    private void CoinPurchase()
    {
        string strMsg = GlobalData.instance.stringData.GetPurchaseCoinBox();
        this.userData.MsgBoxOneBtn( eOneBtnMsgBox.CoinPurchaseBox, strMsg, string.Empty, 0, 0 );
    }

    //-----------------------------------------------------------------------------------------
    // 일반 메시지 박스.
    //-----------------------------------------------------------------------------------------
    private void NormalMsgBox( string strMsg )
    {
        this.userData.MsgBoxOneBtn( eOneBtnMsgBox.NormalMessage, strMsg, string.Empty, 0, 0 );
    }
}
