/*
 * Drives a ticket panel: each frame it refreshes the ticket count label and grants time-based gift
 * tickets up to a cap, showing a mm:ss countdown to the next one. Gift timing is a Unix timestamp
 * in userData that advances by whole gift periods as tickets are granted. The purchase button
 * opens a popup prefab.
 */
using System;
using UnityEngine;

public class UI_Ticket : MonoBehaviour
{
	public GameObject m_btnPurchase;
	public UILabel m_txtTicketNum;
	public UILabel m_txtTicketTime;
	public GameObject m_objTicketPurchase;

	SaveData saveData;
	UserSaveData userData;

	void Awake()
	{
		saveData = GlobalData.instance.saveData;
		userData = GlobalData.instance.userData;
	}

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(m_btnPurchase).onClick += PurchaseEvent;
		m_txtTicketTime.text = "00:00";
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_btnPurchase).onClick -= PurchaseEvent;
	}

	// Update is called once per frame
	void Update ()
	{
		TicketNumCheck();
		TicketGiftTimeCheck();
	}

	/// <summary>
	/// Starting at -1 makes the first frame differ from any non-negative count, so the label is
	/// written once.
	/// </summary>
	int m_iTicketNum = -1;
	void TicketNumCheck()
	{
		if( m_iTicketNum == saveData.ticket )
			return;

		m_iTicketNum = saveData.ticket;
		string ticketstr = m_iTicketNum.ToString();
		// Counts below 10 are zero-padded, e.g. 5 shows as "+ 05".
		if( m_iTicketNum < 10 )
		{
			ticketstr = "0" + m_iTicketNum.ToString();
		}

		m_txtTicketNum.text = "+ " + ticketstr;
	}

	void TicketGiftTimeCheck()
	{
		DateTime nowTime = DateTime.Now;

		if( saveData.ticket >= saveData.max_ticket_gift )
		{
			// At or above the cap the timestamp tracks now, so the countdown restarts at a full
			// period once a ticket is spent.
			userData.m_iTicketGiftTime = GlobalData.instance.userData.UnixTimeStampFromDateTime(nowTime);
			m_txtTicketTime.text = "00:00";
		}
		else
		{
			DateTime nowTiem = System.DateTime.Now;
			int uiTime = userData.m_iTicketGiftTime;
			DateTime giftTime = userData.DateTimeFromUnixTimeStamp(uiTime);
			TimeSpan elapsed = nowTiem - giftTime;
			if( (int)elapsed.TotalMinutes >= saveData.ticket_gift_delay )
			{
				// Whole periods elapsed become tickets, clamped to the cap. With a delay of 10, 25
				// minutes elapsed, 3 tickets and a cap of 5, 2 tickets are granted.
				int ticketNum = (int)elapsed.TotalMinutes / saveData.ticket_gift_delay;
				int nTotalTicket = saveData.ticket + ticketNum;
				if( nTotalTicket > saveData.max_ticket_gift )
				{
					ticketNum = saveData.max_ticket_gift - saveData.ticket;
				}
				saveData.GiftTicket(ticketNum);
				// Advancing by granted periods, not to now, keeps the leftover partial period; in
				// the example the timestamp moves 1200 seconds.
				userData.m_iTicketGiftTime = uiTime + ticketNum * saveData.ticket_gift_delay * 60;
				userData.SaveData();
			}

			int nMin = saveData.ticket_gift_delay - 1;
			int m = nMin - elapsed.Minutes;
			// Remaining time in the current period. With a delay of 10 and 3m20s elapsed, this
			// gives 06:40. At 3m00s, s is 60, which rolls over to 07:00.
			int s = 60 - elapsed.Seconds;
			if( s == 60 ) { s = 0; m++; }
			if( m < 0 ) m = 0;
			if( s < 0 ) s = 0;

			string mStr = m.ToString();
			string sStr = s.ToString();
			if( m < 10 )
				mStr = "0" + m.ToString();
			if( s < 10 )
				sStr = "0" + s.ToString();

			m_txtTicketTime.text = mStr + ":" + sStr;
		}
	}
	void PurchaseEvent(GameObject go)
	{
		GameObject popup = Instantiate(m_objTicketPurchase) as GameObject;
		// Parents the popup to the root; local scale is reset because reparenting with
		// transform.parent keeps world scale.
		popup.transform.parent = transform.root;
		popup.transform.localScale = Vector3.one;
	}
}
