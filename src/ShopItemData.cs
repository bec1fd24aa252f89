/*
 * Loads the shop-item table in Start and returns each item's cost, name and description. The name
 * and description are stored as string numbers and turned into text by
 * GlobalData.instance.localData.
 */
using UnityEngine;

public class ShopItemData : MonoBehaviour
{
	private enum eShopItemData
	{
		iUID	= 0,
		iName,
		iDes,
		iCost,
	}
	
	private CsvParse parser = new CsvParse();
	
	public ShopItemData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/shopitemdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eShopItemData.iUID);
	}
	
	public string GetName(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eShopItemData.iName) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public string GetDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eShopItemData.iDes) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	/// <summary>
	/// Cost is column 3, read as a plain int.
	/// </summary>
	public int GetCost(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eShopItemData.iCost);
	}
}
