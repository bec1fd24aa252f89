/*
 * Loads the stet table in Start and returns a UID, a min, a max and a cost for each row, each as
 * an int from columns 0 to 3.
 */
using UnityEngine;

public class StetData : MonoBehaviour
{
	private enum eStetData
	{
		iUID	= 0,
		iMin,
		iMax,
		iCost,
	}
	
	private CsvParse parser = new CsvParse();
	
	public StetData()
	{
		
	}
		
	void Start()
	{
		parser.LoadCsv("doc/stetdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStetData.iUID);
	}
	
	public int GetMin(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStetData.iMin);
	}
	
	public int GetMax(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStetData.iMax);
	}
	
	public int GetCost(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eStetData.iCost);
	}

}
