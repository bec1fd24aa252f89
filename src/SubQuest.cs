/*
 * Loads the sub-quest table in Start and returns one quest per row. A row holds a UID, a title and
 * a description resolved through GlobalData.instance.localData, then ten reward amounts. The enum
 * repeats eMainQuestData member for member, but each class reads its own sheet.
 */
using UnityEngine;

public class SubQuest : MonoBehaviour
{
	/// <summary>
	/// iTitle and iDes at columns 1 and 2 hold string numbers. iJewel at 3 through iCompensateMark
	/// at 12 are plain int rewards.
	/// </summary>
	private enum eSubQuestData
	{
		iUID= 0,
		iTitle,
		iDes,
		iJewel,
		iRedStone,
		iCoin,
		iTicket,
		iGrenade,
		iAtkUp,
		iArmor,
		iRevival,
		iMagazine,
		iCompensateMark,
		
	}
	
	private CsvParse parser = new CsvParse();
	
	public SubQuest()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/subquest");
		
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iUID);
	}
	
	public string GetTitle(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eSubQuestData.iTitle) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	/// <summary>
	/// Looks up the number in column 2; the text returned depends on which language localData has
	/// loaded.
	/// </summary>
	public string GetDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eSubQuestData.iDes) ;
		return  GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public int GetJewel(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iJewel);
	}
	
	public int GetRedStone(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iRedStone);
	}
	
	public int GetCoin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iCoin);
	}
	
	public int GetTicket(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iTicket);
	}
	
	public int GetGrenade(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iGrenade);
	}
	
	public int GetAtkUp(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iAtkUp);
	}
	
	public int GetArmor(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iArmor);
	}
	
	public int GetRevival(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iRevival);
	}
	
	public int GetMagazine(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iMagazine);
	}
	
	public int GetCompensateMark(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eSubQuestData.iCompensateMark);
	}
	
}
