/*
 * Starts a hell gate run from one button. A click spends one ticket, resets stage and wave in the
 * shared user data and spawns the loading panel; with no ticket left it opens a ticket purchase
 * box instead.
 */
using UnityEngine;

public class HellGateInfo : MonoBehaviour
{
	public GameObject m_btnStartWave;
	public GameObject m_objLoading;

	private UserSaveData userData;
	private SaveData saveData;
	private SoundManager soundManager;

	bool m_bStartInit;

	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_btnStartWave).onClick += StartWaveBtnEvent;
		m_bStartInit = true;
	}
	
	void OnDestroy()
	{
		// The click handler is attached only in Start, so an object destroyed before Start has
		// nothing to detach.
		if( m_bStartInit == false )
			return;
		
		UIEventListener.Get (m_btnStartWave).onClick -= StartWaveBtnEvent;
	}
	
	void StartWaveBtnEvent(GameObject go)
	{
		soundManager.PlayOneShot(eSound.Button);
		
		if( saveData.ticket>= 1 )
		{
			userData.m_iStageIndex = 0;
			userData.m_iWaveNum = 0;
			userData.m_eGameMode = eGameMode.HellGate;

			saveData.UseTicket(1);
			// Index, wave and mode must already be set here, because the loading panel's Start
			// calls GameStart.
			GameObject obj = (GameObject)Instantiate(m_objLoading);
			GlobalData.instance.UIPositionSetting( obj, m_objLoading
			                                      , transform.root.gameObject);

		}
		else
		{
			TicketPurchaseMsgBox();
		}
	}

	void TicketPurchaseMsgBox()
	{
		string txt = GlobalData.instance.stringData.GetPurchaseTicketBox();
		userData.MsgBoxOneBtn( eOneBtnMsgBox.TicketPurchaseBox, txt
				, string.Empty, 0, 0);
	}
}
