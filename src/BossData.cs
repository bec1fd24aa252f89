/*
 * Exposes the boss table row by row. Start loads the sheet into a parser once, and each getter
 * reads one cell of the requested row, choosing the column by casting an eBossData member to int.
 * The getters return table contents only after Start has run.
 */
using UnityEngine;

public class BossData : MonoBehaviour
{
	/// <summary>
	/// Member order is the column order: iUID is column 0 and iPrefabIndex is column 8. Inserting a
	/// member shifts the column of every getter after it.
	/// </summary>
	private enum eBossData
	{
		iUID				= 0,
		sName,
		iPower,
		fTargetOpen,
		fTargetStay,
		iHP,
		iScore,
		iTargetNumber,
		iPrefabIndex,
	}
	
	private CsvParse parser = new CsvParse();
	
	public BossData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/bossdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossData.iUID);
	}
	
	public string GetName(int iIndex)
	{
		return parser.GetDataString(iIndex, (int)eBossData.sName);
	}
	
	public int GetPower(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossData.iPower);
	}
	
	public float GetTargetOpen(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eBossData.fTargetOpen);
	}
	
	public float GetTargetStay(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eBossData.fTargetStay);
	}
	
	public int GetHP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossData.iHP);
	}
	
	public int GetScore(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossData.iScore);
	}
	
	public int GetTargetNumber(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossData.iTargetNumber);
	}
	
	public int GetPrefabIndex(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossData.iPrefabIndex);
	}
}
