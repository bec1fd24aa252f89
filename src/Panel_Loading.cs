/*
 * Shows a random tip, then starts the game from the settings already stored in user data.
 */
using UnityEngine;

public class Panel_Loading : MonoBehaviour
{
	public UILabel m_txtTip;

	UserSaveData userData;
	TipData tipData;

	void Awake()
	{
		userData = GlobalData.instance.userData;
		tipData = GlobalData.instance.tipData;
	}

	// Use this for initialization
	void Start ()
	{
		int tip_num = tipData.GetLength() ;
		// Integer Range excludes its upper bound, so tip 0 is never shown.
		int ran_idx = Random.Range(1, tip_num) ;
		m_txtTip.text = tipData.GetDes(ran_idx) ;
		
		userData.GameStart();
	}
}
