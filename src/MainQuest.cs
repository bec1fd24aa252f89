/*
 * Loads the main-quest table in Start and returns one quest per row. A row holds a UID, a title
 * and a description looked up through GlobalData.instance.localData, then reward amounts in
 * columns 3 to 12. The layout matches the sub-quest table column for column.
 */
using UnityEngine;

public class MainQuest : MonoBehaviour
{
	/// <summary>
	/// iTitle and iDes hold string numbers rather than text. The reward columns run from iJewel at
	/// 3 through iCompensateMark at 12.
	/// </summary>
	private enum eMainQuestData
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
	
	public MainQuest()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/mainquest");
		
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iUID);
	}
	
	/// <summary>
	/// Reads the string number from column 1 and returns localData's text for it, so the title
	/// changes with the loaded language.
	/// </summary>
	public string GetTitle(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eMainQuestData.iTitle) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public string GetDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eMainQuestData.iDes) ;
		return  GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public int GetJewel(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iJewel);
	}
	
	public int GetRedStone(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iRedStone);
	}
	
	public int GetCoin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iCoin);
	}
	
	public int GetTicket(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iTicket);
	}
	
	public int GetGrenade(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iGrenade);
	}
	
	public int GetAtkUp(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iAtkUp);
	}
	
	public int GetArmor(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iArmor);
	}
	
	public int GetRevival(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iRevival);
	}
	
	public int GetMagazine(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iMagazine);
	}
	
	public int GetCompensateMark(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eMainQuestData.iCompensateMark);
	}
	
}
