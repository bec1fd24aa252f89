/*
 * Loads the cash-item table in Start and returns cells by row: a UID, a literal name, five
 * sell/cost pairs and a type. Each getter casts its eCashItemData member to pick the column, so
 * the sheet's column order must match the enum.
 */
using UnityEngine;

public class CashItemData : MonoBehaviour {
	/// <summary>
	/// Sell and cost columns alternate: iSell1 is column 2 and iCost1 column 3, up to iSell5 at 10
	/// and iCost5 at 11, with iType last at 12.
	/// </summary>
	private enum eCashItemData
	{
		iUID	= 0,
		sName,
		iSell1,
		iCost1,
		iSell2,
		iCost2,
		iSell3,
		iCost3,
		iSell4,
		iCost4,
		iSell5,
		iCost5,
		iType,
	}
	
	private CsvParse parser = new CsvParse();
		
	public CashItemData()
	{
		
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/cashitemdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iUID);
	}
	
	public string GetName(int iIndex)
	{
		return parser.GetDataString(iIndex, (int)eCashItemData.sName);
	}
	
	public int GetSell1(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iSell1);
	}
	
	public int GetCost1(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iCost1);
	}
	
	public int GetSell2(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iSell2);
	}
	
	public int GetCost2(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iCost2);
	}
	
	public int GetSell3(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iSell3);
	}
	
	public int GetCost3(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iCost3);
	}
	
	public int GetSell4(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iSell4);
	}
	
	public int GetCost4(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iCost4);
	}
	
	public int GetSell5(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iSell5);
	}
	
	public int GetCost5(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iCost5);
	}
	
	/// <summary>
	/// This overload takes a row index and returns column 12. Calling object.GetType() with no
	/// argument still returns the runtime type.
	/// </summary>
	public int GetType(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCashItemData.iType);
	}
}
