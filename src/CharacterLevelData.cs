/*
 * Loads the per-level table in Start and returns each level's row: XP, HP, power, magazine sizes,
 * an ESP float, score and coin. Rows are addressed by index, not by the iLevel value, so
 * GetLevel(i) reports which level row i holds.
 */
using UnityEngine;

public class CharacterLevelData : MonoBehaviour
{
	/// <summary>
	/// Column 0 holds the level number, and fESP at column 6 is the only float column.
	/// </summary>
	private enum eLevelData
	{
		iLevel	= 0,
		iXP,
		iHP,
		iPower,
		iMagazine,
		iMagazineAll,
		fESP,
		iScore,
		iCoin,
	}
	
	private CsvParse parser = new CsvParse();
	
	public CharacterLevelData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/characterleveldata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetLevel(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iLevel);
	}
	
	public int GetXP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iXP);
	}
	
	public int GetHP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iHP);
	}
	
	public int GetPower(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iPower);
	}
	
	public int GetMagazine(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iMagazine);
	}
	
	public int GetMagazineAll(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iMagazineAll);
	}
	
	public float GetESP(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eLevelData.fESP);
	}
	
	public int GetScore(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iScore);
	}
	
	public int GetCoin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLevelData.iCoin);
	}
}
