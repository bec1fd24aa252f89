/*
 * Loads the boss-stage table in Start and returns cells by row, each getter reading the column
 * named by its eBossStageData member. Each row pairs two boss indices with a stage range and a
 * clear bonus.
 */
using UnityEngine;

public class BossStageData : MonoBehaviour
{
	/// <summary>
	/// Columns run 0 to 5 in this order, so iStageMin is column 3 and iStageMax is column 4.
	/// </summary>
	private enum eBossStageData
	{
		iUID	= 0,
		iBossIndex1,
		iBossIndex2,
		iStageMin,
		iStageMax,
		iClearBonus,
	}
	
	private CsvParse parser = new CsvParse();
	
	public BossStageData()
	{
		
	}

	void Start()
	{
		parser.LoadCsv("doc/bossstagedata");
	}

	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossStageData.iUID);
	}
	
	public int GetBossIndex1(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossStageData.iBossIndex1);
	}
	
	public int GetBossIndex2(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossStageData.iBossIndex2);
	}
	
	public int GetStageMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossStageData.iStageMin);
	}
	
	public int GetStageMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossStageData.iStageMax);
	}
		
	public int GetClearBonus(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eBossStageData.iClearBonus);
	}
}
