/*
 * Loads the parts table in Start and returns each part's row. A row holds a name and two
 * descriptions resolved through GlobalData.instance.localData, then level, XP, skill and upgrade
 * numbers and an icon index. Only fTime is read as a float; every other getter reads an int.
 */
using UnityEngine;

public class PartsData : MonoBehaviour
{
	/// <summary>
	/// Member order is the sheet's column order, from iUID at 0 through iIconIndex at 13. iName,
	/// iDes1 and iDes2 at columns 1 to 3 hold string numbers.
	/// </summary>
	private enum ePartsData
	{
		iUID	= 0,
		iName,
		iDes1,
		iDes2,
		iLevel,
		iXP,
		iSkillType,
		iChance,		
		fTime,		
		iPower,		
		iCost,		
		iUpgradeCost,
		iUpgradeXP,
		iIconIndex,
	}
	
	private CsvParse parser = new CsvParse();
	
	public PartsData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/partsdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iUID);
	}
	
	public string GetName(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)ePartsData.iName) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	/// <summary>
	/// GetDes1 and GetDes2 differ only in the column they read, 2 or 3. Both return text in the
	/// language localData holds.
	/// </summary>
	public string GetDes1(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)ePartsData.iDes1) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
		
	public string GetDes2(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)ePartsData.iDes2) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public int GetLevel(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iLevel);
	}
	
	public int GetXP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iXP);
	}
	
	public int GetSkillType(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iSkillType);
	}
	
	public int GetChance(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iChance);
	}
	
	public float GetTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)ePartsData.fTime);
	}
	
	public int GetPower(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iPower);
	}
	
	public int GetCost(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iCost);
	}
	
	/// <summary>
	/// iUpgradeCost and iUpgradeXP sit at columns 11 and 12, apart from iCost at 10 and iXP at 5.
	/// </summary>
	public int GetUpgradeCost(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iUpgradeCost);
	}
	
	public int GetUpgradeXP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iUpgradeXP);
	}
	
	public int GetIconIndex(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsData.iIconIndex);
	}
}
