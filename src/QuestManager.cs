/*
 * Records a main or sub quest as reached only once. If its stored flag is still zero, the code
 * saves user data and then sets the flag to 1. A nonzero flag returns early, so repeated calls do
 * nothing. Each also raises its new-quest mark before the save.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	private bool NotMainQuest( int index )
	{
		if( GlobalData.instance.saveData.GetMainQuest( index ) != 0 )
			return true;
		return false;		
	}
	
	private bool NotSubQuest( int index )
	{
		if( GlobalData.instance.saveData.GetSubQuest( index ) != 0 )
			return true;
		return false;		
	}	
	
	public void MainQuestCheck( int index )
	{
		if( NotMainQuest( index ) )
			return;
		
		GlobalData.instance.userData.m_iMainQuestNewMark = 1;
		
		GlobalData.instance.userData.SaveData();
		
		GlobalData.instance.saveData.MainQuestUpdate( index, 1 );
	}
	
	public void SubQuestCheck( int index )
	{
		if( NotSubQuest( index ) )
			return;
		
		GlobalData.instance.userData.m_iSubQuestNewMark = 1;
		
		GlobalData.instance.userData.SaveData();
		
		GlobalData.instance.saveData.SubQuestUpdate( index, 1 );		
	}
}
