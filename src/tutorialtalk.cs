/*
 * Loads the tutorial dialogue table only when DataLoad is called, not in Start. GetTalk reads
 * column iLine (0 to 2) of a row and returns localData's text for that number.
 */
using UnityEngine;

public class TutorialTalk : MonoBehaviour
{
	private enum eTutorialTalk
	{
		italk1			= 0,
		italk2,
		italk3,
	}
	
	private CsvParse parser = new CsvParse();
	
	public TutorialTalk()
	{
		
	}
	
	public void DataLoad( )
	{
		parser.LoadCsv("doc/tutorialtalk");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public string GetTalk( int iIndex , int iLine )
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eTutorialTalk.italk1 + iLine)  ;
		return GlobalData.instance.localData.GetString( iStringUID ) ;
	}
}
