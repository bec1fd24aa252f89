/*
 * Reads a CSV text asset from Resources into rows of cells. Row 0 is the header, so RowNum counts
 * it too. A quoted cell may hold commas, line breaks and doubled quotes. A cell past the end of a
 * row or table reads as empty, and an empty or non-numeric cell reads as 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class CsvParse
{
	private List<string[]> m_listRow = new List<string[]>();
	
	public int RowNum
	{
		get { return m_listRow.Count; }
	}
	
	public void LoadCsv(string strPath)
	{
		m_listRow.Clear();
		string strText = (Resources.Load(strPath) as TextAsset).text;
		
		List<string> listCell = new List<string>();
		StringBuilder sbCell = new StringBuilder();
		bool bQuote = false;
		for(int i=0; i<strText.Length; i++)
		{
			char c = strText[i];
			if( bQuote )
			{
				if( c != '"' )
					sbCell.Append(c);
				else if( i+1 < strText.Length && strText[i+1] == '"' )
					sbCell.Append(strText[++i]);
				else
					bQuote = false;
			}
			else if( c == '"' )
				bQuote = true;
			else if( c == ',' || c == '\n' )
			{
				listCell.Add(sbCell.ToString());
				sbCell.Length = 0;
				if( c == '\n' )
				{
					m_listRow.Add(listCell.ToArray());
					listCell.Clear();
				}
			}
			else if( c != '\r' )
				sbCell.Append(c);
		}
		
		if( listCell.Count > 0 || sbCell.Length > 0 )
		{
			listCell.Add(sbCell.ToString());
			m_listRow.Add(listCell.ToArray());
		}
	}
	
	public string GetDataString(int iRow, int iCol)
	{
		if( iRow < 0 || iRow >= m_listRow.Count || iCol < 0 || iCol >= m_listRow[iRow].Length )
			return string.Empty;
		return m_listRow[iRow][iCol];
	}
	
	public int GetDataInt(int iRow, int iCol)
	{
		int iValue;
		int.TryParse(GetDataString(iRow, iCol), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
		return iValue;
	}
	
	public float GetDataFloat(int iRow, int iCol)
	{
		float fValue;
		float.TryParse(GetDataString(iRow, iCol), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
		return fValue;
	}
}
