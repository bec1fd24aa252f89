/*
 * Loads the character table in Start and serves each row's stats and text. Numeric getters return
 * the cell directly. Text getters read an integer from the row and pass it to
 * GlobalData.instance.localData.GetString, so names and descriptions follow whichever language
 * that object has loaded. Both the table and localData must be ready before a text getter is
 * called.
 */
using UnityEngine;

public class CharacterData : MonoBehaviour {
	/// <summary>
	/// Text columns carry an i prefix because the sheet stores string numbers there, not text.
	/// Member order is column order, from iUID at 0 through iCostCoin at 19; fSpeed at 10,
	/// fReloadTime at 13 and fESPTime at 15 are read as floats.
	/// </summary>
	private enum eCharacterData
	{
		iUID	= 0,
		iName,
		iDes,
		iEspDes,
		iBuyDes1,		
		iBuyDes2,		
		iBuyDes3,		
		iXPBonus,
		iHP,
		iPower,
		fSpeed,
		iMagazine,
		iMagazineAll,
		fReloadTime,
		iESPCharge,
		fESPTime,
		iCost,
		iUnlock,
		iUnlockValue,
		iCostCoin,
	}
	
	private CsvParse parser = new CsvParse();
			
	public CharacterData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/characterdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iUID);
	}
	
	/// <summary>
	/// Two lookups happen here: column 1 of this row gives a string number, and localData receives
	/// that number, not the row index.
	/// </summary>
	public string GetName(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eCharacterData.iName) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public string GetDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eCharacterData.iDes) ;
		return  GlobalData.instance.localData.GetString(iStringUID);
	}
		
	public string GetEspDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eCharacterData.iEspDes) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public string GetBuyDes1(int iIndex)
	{
		
		int iStringUID = parser.GetDataInt(iIndex, (int)eCharacterData.iBuyDes1) ;
		return GlobalData.instance.localData.GetString(iStringUID);
		
	}
	
	public string GetBuyDes2(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eCharacterData.iBuyDes2) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public string GetBuyDes3(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eCharacterData.iBuyDes3) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
	
	public int GetXPBonus(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iXPBonus);
	}
	
	public int GetHP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iHP);
	}
	
	public int GetPower(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iPower);
	}
	
	public float GetSpeed(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eCharacterData.fSpeed);
	}
	
	public int GetMagazine(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iMagazine);
	}
	
	public int GetMagazineAll(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iMagazineAll);
	}
	
	public float GetReloadTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eCharacterData.fReloadTime);
	}
	
	public int GetESPCharge(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iESPCharge);
	}
	
	public float GetESPTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eCharacterData.fESPTime);
	}
	
	public int GetCost(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iCost);
	}
	
		/// <summary>
		/// GetUnlock reads column 17 and GetUnlockValue reads column 18 of the same row.
		/// </summary>
		public int GetUnlock(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iUnlock);
	}
	
		public int GetUnlockValue(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iUnlockValue);
	}
	
	/// <summary>
	/// iCostCoin is the last column (19) and is separate from iCost at column 16.
	/// </summary>
	public int GetCostCoin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eCharacterData.iCostCoin);
	}
}
