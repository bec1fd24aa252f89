/*
 * Loads the random-parts table in Start. Each row links a type and a parts index with a chance
 * value, all read as ints.
 */
using UnityEngine;

public class PartsRandomData : MonoBehaviour
{
	private enum ePartsRandomData
	{
		iUID	= 0,
		iType,
		iPartsIndex,
		iChance,
	}
	
	private CsvParse parser = new CsvParse();
		
	public PartsRandomData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/partsrandomdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsRandomData.iUID);
	}
	
	/// <summary>
	/// Overloads object.GetType(); the int argument selects a row, and the method returns its
	/// column 1.
	/// </summary>
	public int GetType(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsRandomData.iType);
	}
	
	public int GetPartsIndex(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsRandomData.iPartsIndex);
	}
	
	public int GetChance(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)ePartsRandomData.iChance);
	}
}
