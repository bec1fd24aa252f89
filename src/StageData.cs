/*
 * Loads the stage table in Start. Each row holds a map and stage number, wave and respawn times,
 * five monster/volume pairs and a clear bonus. Two indexed getters walk the pairs.
 */
using UnityEngine;

public class StageData : MonoBehaviour {
	private enum eStageData
	{
		iUID	= 0,
		iMap,
		iStage,
		fWaveTime,
		fRespawnTime,
		iMonster1,
		iVolume1,
		iMonster2,
		iVolume2,
		iMonster3,
		iVolume3,
		iMonster4,
		iVolume4,
		iMonster5,
		iVolume5,
		iClearBonus,
	}
	
	private CsvParse parser = new CsvParse();
	
	public StageData()
	{
		
	}

	void Start()
	{
		parser.LoadCsv("doc/stagedata");
	}

	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStageData.iUID);
	}
	
	public int GetMap(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStageData.iMap);
	}
	
	public int GetStage(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStageData.iStage);
	}
	
	public float GetWaveTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eStageData.fWaveTime);
	}
	
	public float GetRespawnTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eStageData.fRespawnTime);
	}
	
	/// <summary>
	/// Pairs are interleaved, so the column is iMonster1 plus 2 × icol: icol 0 to 4 gives columns
	/// 5, 7, 9, 11 and 13. GetNpcNum adds the same offset to iVolume1, so icol 2 reads column 10.
	/// </summary>
	public int GetNpcIndex(int iIndex, int icol)
	{
		return parser.GetDataInt(iIndex, (int)eStageData.iMonster1 + icol*2); // col = 5
	}
	
	public int GetNpcNum(int iIndex, int icol)
	{
		return parser.GetDataInt(iIndex, (int)eStageData.iVolume1 + icol*2);
	}
	
	public int GetClearBonus(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStageData.iClearBonus);
	}
}
