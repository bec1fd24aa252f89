/*
 * Loads the tip table in Start. Each row has one column, a string number that GetDes turns into
 * text through GlobalData.instance.localData.
 */
using UnityEngine;

public class TipData : MonoBehaviour
{
	private enum eTipData
	{
		iDes	= 0,
	}
	
	private CsvParse parser = new CsvParse();
			
	public TipData()
	{
		
	}
	
	void Start()
	{
		parser.LoadCsv("doc/tipdata");
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public string GetDes(int iIndex)
	{
		int iStringUID = parser.GetDataInt(iIndex, (int)eTipData.iDes) ;
		return GlobalData.instance.localData.GetString(iStringUID);
	}
}
