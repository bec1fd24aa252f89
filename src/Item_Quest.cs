/*
 * Displays one quest row and pays its reward. SetInfo, called from outside, stores the quest kind
 * and index, sets the title, description and state visuals, and keeps a single reward amount. The
 * reward button's click handler is registered in Start and removed in OnDestroy; it plays a sound
 * and calls CompensateRev. CompensateRev re-reads the quest step from save data, pays only when
 * the quest is still cleared but unrewarded, and then shows the finished state.
 */
using UnityEngine;

public class Item_Quest : MonoBehaviour
{
    private SaveData saveData;
    private SoundManager soundManager;

    public GameObject m_btnCompensateRev;

    public UISprite m_imgQuestState;
    public UISprite m_imgCompensateMark;

    public UILabel m_txtCompensateNum;
    public UILabel m_txtQuestTitle;
    public UILabel m_txtQuestDes;
    
    /// <summary>
    /// CompensateRev compares this with eQUEST.Main and treats any other value as a sub quest.
    /// </summary>
    private int m_iQuestKind;
    private int m_iQuestIndex;
        
    /// <summary>
    /// SetInfo sets at most one of these eight. On the first SetInfo call the rest keep their
    /// default of 0, so QuestCompensate gets a single non-zero amount.
    /// </summary>
    private int m_iJewel;
    private int m_iCoin;
    private int m_iTicket;
    private int m_iBomb;
    private int m_iPowerUp;
    private int m_iArmor;
    private int m_iHeal;
    private int m_iBullet;

    /// <summary>
    /// Indexed by the eQUEST_REV_STATE values END and CAN_USE.
    /// </summary>
    private string[] m_strQuestStateName = 
    {
        "pop_jj_list_btn02", "pop_jj_list_btn01"
    };

    /// <summary>
    /// Indexed directly by compensate_mark, so valid marks run from 0 to 8.
    /// </summary>
    private string[] m_strCompensateMarkName = 
    {
        "out_Mission_IconJewel", "out_Mission_IconStone", "out_Mission_Iconcoin", "out_Mission_Icontiket", "bomb_icon", "power_up_icon", "armor_icon", "heal_icon", "bullet_icon"
    };
	
    void Awake()
    {
        saveData    = GlobalData.instance.saveData;
        soundManager= GlobalData.instance.soundManager;
    }

	// Use this for initialization
	void Start ()
    {
        UIEventListener.Get(m_btnCompensateRev).onClick += CompensateRevEvent;
	}

    void OnDestroy()
    {
        UIEventListener.Get(m_btnCompensateRev).onClick -= CompensateRevEvent;
    }

    /// <summary>
    /// 퀘스트 정보 불러오기
    /// </summary>
    public void SetInfo(int quest_kind, int quest_index, int quest_state, int compensate_mark, int jewel, int coin, int ticket, int bomb, int power_up, int armor, int heal, int bullet, string title, string des)
    {
        m_iQuestKind    = quest_kind;
        m_iQuestIndex   = quest_index;

        m_txtQuestTitle.text    = title;
        m_txtQuestDes.text      = des;

        // NoClear hides both the button and the state image. ClearNoCompensate hides only the
        // image and leaves the button clickable. Complete and Fail hide the button and set the
        // state sprite. Any other value changes neither.
        switch(quest_state)
        {
            case (int)eQuestStep.NoClear:
                m_btnCompensateRev.SetActive(false);
                m_imgQuestState.gameObject.SetActive(false);
            break;

            case (int)eQuestStep.ClearNoCompensate:
                m_imgQuestState.gameObject.SetActive(false);
            break;

            case (int)eQuestStep.Complete:
                m_btnCompensateRev.SetActive(false);
                m_imgQuestState.spriteName = m_strQuestStateName[(int)eQUEST_REV_STATE.END];
            break;

            case (int)eQuestStep.Fail:
                m_btnCompensateRev.SetActive(false);
                m_imgQuestState.spriteName = m_strQuestStateName[(int)eQUEST_REV_STATE.CAN_USE];
            break;
        }

        m_imgCompensateMark.spriteName = m_strCompensateMarkName[compensate_mark];

        // The first positive amount wins, in the order jewel, coin, ticket, bomb, power-up, armor,
        // heal, bullet. For example, jewel 0, coin 300 and ticket 2 give "x 300", and only m_iCoin
        // is stored. If every amount is 0 or less, the label is left as it was.
        if(jewel > 0)
        {
            m_iJewel = jewel;
            m_txtCompensateNum.text = "x " + jewel.ToString();
        }
        else if(coin > 0)
        {
            m_iCoin = coin;
            m_txtCompensateNum.text = "x " + coin.ToString();
        }
        else if(ticket > 0)
        {
            m_iTicket = ticket;
            m_txtCompensateNum.text = "x " + ticket.ToString();
        }
        else if(bomb > 0)
        {
            m_iBomb = bomb;
            m_txtCompensateNum.text = "x " + bomb.ToString();
        }
        else if(power_up > 0)
        {
            m_iPowerUp = power_up;
            m_txtCompensateNum.text = "x " + power_up.ToString();
        }
        else if(armor > 0)
        {
            m_iArmor = armor;
            m_txtCompensateNum.text = "x " + armor.ToString();
        }
        else if(heal > 0)
        {
            m_iHeal = heal;
            m_txtCompensateNum.text = "x " + heal.ToString();
        }
        else if(bullet > 0)
        {
            m_iBullet = bullet;
            m_txtCompensateNum.text = "x " + bullet.ToString();
        }
    }

    /// <summary>
    /// 보상받기 버튼 이벤트
    /// </summary>
    private void CompensateRevEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);

        CompensateRev();
    }

    /// <summary>
    /// 보상 지급
    /// </summary>
    private void CompensateRev()
    {
        byte Mission_Achieve;

        // This reads the saved step rather than the state passed to SetInfo, so a reward already
        // taken is not paid again.
        if (m_iQuestKind == (int)eQUEST.Main)     Mission_Achieve = saveData.GetMainQuest(m_iQuestIndex);
        else                                      Mission_Achieve = saveData.GetSubQuest(m_iQuestIndex);

        if (Mission_Achieve == (int)eQuestStep.ClearNoCompensate)
        {
            saveData.QuestCompensate(m_iQuestKind, m_iQuestIndex, m_iJewel, m_iCoin, m_iTicket,
                                     m_iBomb, m_iPowerUp, m_iArmor, m_iHeal, m_iBullet);
        }

        // The row switches to the END look whether or not a payment was made.
        m_btnCompensateRev.SetActive(false);
        m_imgQuestState.gameObject.SetActive(true);
        m_imgQuestState.spriteName = m_strQuestStateName[(int)eQUEST_REV_STATE.END];
    }
}
