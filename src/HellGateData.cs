/*
 * Loads the hell-gate wave table in Start and returns cells by row. A row holds timings, four
 * monster columns read through one indexed getter, a count, a bonus and an item.
 */
using UnityEngine;

public class HellGateData : MonoBehaviour
{
	private enum eHellGateData
	{
		iUID	= 0,
		fWaveTime,
		fRespawnTime,
		iMonster1,
		iMonster2,
		iMonster3,
		iMonster4,
		iNumber,
		iBouns,
		iItem,
	}
	
	private CsvParse parser = new CsvParse();
			
	public HellGateData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/hellgatedata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eHellGateData.iUID);
	}
	
	public float GetWaveTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eHellGateData.fWaveTime);
	}
	
	public float GetRespawnTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eHellGateData.fRespawnTime);
	}
	
	/// <summary>
	/// The column is iMonster1 plus iCol, so iCol 0 to 3 selects columns 3 to 6. For example,
	/// GetMonster(r, 2) reads column 5, iMonster3, and iCol 4 would land on iNumber.
	/// </summary>
	public int GetMonster(int iIndex, int iCol)
	{
		return parser.GetDataInt(iIndex, (int)eHellGateData.iMonster1 + iCol);
	}
		
	public int GetNumber(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eHellGateData.iNumber);
	}
	
	public int GetBouns(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eHellGateData.iBouns);
	}
	
	public int GetItem(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eHellGateData.iItem);
	}
}
