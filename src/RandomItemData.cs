/*
 * Loads the random-item table in Start and returns each row's chance value, name and description.
 * The name and description are looked up as string numbers through GlobalData.instance.localData.
 */
using UnityEngine;

public class RandomItemData : MonoBehaviour
{
	/// <summary>
	/// The columns, 0 to 3, are the UID, name number, description number and chance.
	/// </summary>
	private enum eRandomIteData
	{
		iUID	= 0,
		iName,
		iDes,
		iChance,
	}
	
	private CsvParse parser = new CsvParse();
	
	public RandomItemData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/randomitemdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRandomIteData.iUID);
	}
	
	public string GetName(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eRandomIteData.iName) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
		
	public string GetDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eRandomIteData.iDes) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public int GetChance(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRandomIteData.iChance);
	}
}
