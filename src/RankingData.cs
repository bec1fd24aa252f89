/*
 * Loads the ranking table in Start. Each row names a stage and gives a minimum and maximum for
 * each grade S, A, B, C and F. Every getter reads one int cell, choosing the column from
 * eRankingData.
 */
using UnityEngine;

public class RankingData : MonoBehaviour
{
	/// <summary>
	/// Bounds come in pairs after iStage: S at columns 2 and 3, A at 4 and 5, B at 6 and 7, C at 8
	/// and 9, and F at 10 and 11.
	/// </summary>
	private enum eRankingData
	{
		iUID	= 0,
		iStage,
		iSRankMin,
		iSRankMax,
		iARankMin,
		iARankMax,
		iBRankMin,
		iBRankMax,
		iCRankMin,
		iCRankMax,
		iFRankMin,
		iFRankMax,
	}
	
	private CsvParse parser = new CsvParse();
			
	public RankingData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/rankingdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iUID);
	}
	
	/// <summary>
	/// Rows are found by index; GetStage returns the stage number stored in column 1 of that row.
	/// </summary>
	public int GetStage(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iStage);
	}
	
	public int GetSRankMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iSRankMin);
	}
	
	public int GetSRankMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iSRankMax);
	}
	
	
		public int GetARankMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iARankMin);
	}
	
	public int GetARankMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iARankMax);
	}
	
	
		public int GetBRankMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iBRankMin);
	}
	
	public int GetBRankMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iBRankMax);
	}
	
	
		public int GetCRankMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iCRankMin);
	}
	
	public int GetCRankMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iCRankMax);
	}
	
	
	public int GetFRankMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iFRankMin);
	}
	
	public int GetFRankMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eRankingData.iFRankMax);
	}
}
