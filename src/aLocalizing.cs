/*
 * Defines the supported languages and a table that loads one language's string sheet on demand.
 * LoadData picks the sheet by language and falls back to the English sheet for invalid or any
 * unlisted value. GetString then returns column 1 of a row.
 */
using UnityEngine;

[System.Serializable]
public enum eLanguage
{
	korean,		// uid: 0,
	english,	// uid: 1,
	japan,		// uid: 2,
	thailand,	// uid: 3,
	china,		// uid: 4,
	vietnam,	// uid: 5,
	invalid,	// uid: 6,	
}


public class aLocalizing : MonoBehaviour
{
	private enum eLanguageData
	{
		iUID	= 0,
		strString,
	}
	
	private CsvParse parser = new CsvParse();
	
	public aLocalizing()
	{
		
	}
	
	public void LoadData(eLanguage lanauage )
	{
		switch(lanauage)
		{
		case eLanguage.korean:
			parser.LoadCsv("doc/1.localizing/string_ko");
			break;
			
		case eLanguage.english:
			parser.LoadCsv("doc/1.localizing/string_en");
			break;
			
		case eLanguage.japan:
			parser.LoadCsv("doc/1.localizing/string_jp");
			break;
			
		case eLanguage.thailand:
			parser.LoadCsv("doc/1.localizing/string_tha");
			break;
			
		case eLanguage.china:
			parser.LoadCsv("doc/1.localizing/string_ch");
			break;  

		case eLanguage.vietnam:
			parser.LoadCsv("doc/1.localizing/string_vie");
			break;              

            //invalid
		default:         
			parser.LoadCsv("doc/1.localizing/string_en");
			break;   
		}		
	}
	
	public int GetLength()
	{
		return parser.RowNum;
	}
	
	public int GetUID(int iIndex)
	{
		return parser.GetDataInt(iIndex, (int)eLanguageData.iUID);
	}
	
	/// <summary>
	/// The argument is a row index, not a UID. Callers passing a UID get the right text only when
	/// the sheet's rows are ordered by UID from zero.
	/// </summary>
	public string GetString(int iIndex)
	{
		return parser.GetDataString(iIndex, (int)eLanguageData.strString);
	}
}
