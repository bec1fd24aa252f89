// The save file (base64 + CRC checker, anti-tamper shadows) and the CSV reader.
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	static int GetPrivate(object o, string field)
	{
		return (int)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	[Fact]
	public void SaveRoundTripsThroughPlayerPrefs()
	{
		Start();
		int jewel = Save.jewel;
		Save.TutorialComplete(true);
		Save.Purchase_Jewel(30);

		Start();
		Assert.Equal(1, Save.tutorial);
		Assert.Equal(jewel + 32, Save.jewel);
		Assert.Null(MsgBox());
	}

	[Fact]
	public void AChangeMadeBehindTheSavesBackEndsInTheGameDataErrorBox()
	{
		Start();
		Save.TutorialComplete(false);
		int jewel = Save.jewel;

		// The CRC checker: a value changed in memory without the checker.
		SetSaveField("m_iJewel", jewel + 500);
		Save.Purchase_Jewel(1);
		S.Frames(0.2f);
		Assert.Equal(S.Global.stringData.GetErrorGameData(), MsgBox());

		// The shadow value: the checker agrees but the shadow does not.
		Start();
		Assert.Equal(jewel, Save.jewel);
		SetSaveField("m_iTC", GetPrivate(Save, "m_iTC") + 7);
		Save.Purchase_Jewel(1);
		S.Frames(0.2f);
		Assert.Equal(S.Global.stringData.GetErrorGameData(), MsgBox());
		Start();
		Assert.Equal(jewel, Save.jewel);
	}

	[Fact]
	public void CsvParseReadsHeaderRowsQuotedCellsAndMissingCells()
	{
		CsvParse csv = new CsvParse();
		csv.LoadCsv("doc/characterdata");
		Assert.Equal(5, csv.RowNum);
		Assert.Equal(4, csv.GetDataInt(4, 0));
		csv.LoadCsv("doc/1.localizing/string_en");
		Assert.Equal("Welcome, commander!", csv.GetDataString(601, 1));
		Assert.Equal(string.Empty, csv.GetDataString(5000, 1));
		Assert.Equal(0, csv.GetDataInt(5000, 1));
	}
}
