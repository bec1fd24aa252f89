/*
 * Loads the enemy table in Start and returns each enemy's stats by row. Unlike the character
 * table, the name column is literal text read with GetDataString, so it is not looked up in the
 * string table.
 */
using UnityEngine;

public class NpcData : MonoBehaviour
{
	/// <summary>
	/// Columns run 0 to 9 in order. fSpeed at 5 and fAttackTime at 8 are the float columns, and
	/// iMeshIndex is the last.
	/// </summary>
	private enum eNpcData
	{
		iUID	= 0,
		sName,
		iHP,
		iPower,
		iType,		
		fSpeed,		
		iBodyScore,		
		iHeadScore,		
		fAttackTime,
		iMeshIndex,
	}
	
	private CsvParse parser = new CsvParse();
	
	public NpcData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/npcdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iUID);
	}
	
	public string GetName(int iIndex)
	{
		return parser.GetDataString(iIndex, (int)eNpcData.sName);
	}
	
	public int GetHP(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iHP);
	}
		
	public int GetPower(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iPower);
	}
	
	/// <summary>
	/// Overloads object.GetType(); with an int argument it returns the row's type column, column 4.
	/// </summary>
	public int GetType(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iType);
	}
	
	public float GetSpeed(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eNpcData.fSpeed);
	}
	
	public int GetBodyScore(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iBodyScore);
	}
	
	public int GetHeadScore(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iHeadScore);
	}
	
	public float GetAttackTime(int iIndex)
	{
		return parser.GetDataFloat(iIndex, (int)eNpcData.fAttackTime);
	}
	
	public int GetMeshIndex(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eNpcData.iMeshIndex);
	}
}
