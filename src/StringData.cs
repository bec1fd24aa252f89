/*
 * Maps each UI message to a fixed index in the localized string table and returns
 * localData.GetString for that index, so the text follows the loaded language. Callers such as the
 * purchase flow ask for a message by name instead of by number. Some getters join two entries with
 * a newline to make a two-line message. Indices do not follow getter order, so any change must
 * match the table.
 */
using UnityEngine;

public class StringData : MonoBehaviour
{
	/// <summary>
	/// The numbered pairs are not adjacent in the table: Dollar1 reads 971 while Dollar2 reads
	/// 1013, and the same split holds for Consume, Bonus and Employ.
	/// </summary>
	public string GetJewelPurchaseDollar1()
	{
		return GlobalData.instance.localData.GetString( 971 );
	}
	
	public string GetJewelPurchaseDollar2()
	{
		return GlobalData.instance.localData.GetString( 1013 );
	}
	
	public string GetConsume1()
	{
		return GlobalData.instance.localData.GetString( 987 );
	}	
	
	public string GetConsume2()
	{
		return GlobalData.instance.localData.GetString( 1014 );
	}
	
	public string GetPurchaseCoin()
	{
		return GlobalData.instance.localData.GetString( 972 );
	}
	
	public string GetPurchaseTicket()
	{
		return GlobalData.instance.localData.GetString( 973 );
	}

	public string GetPurchaseJewelBox()
	{
		return GlobalData.instance.localData.GetString( 974 );
	}	
	
	public string GetPurchaseCoinBox()
	{
		return GlobalData.instance.localData.GetString( 975 );
	}
	
	public string GetPurchaseTicketBox()
	{
		return GlobalData.instance.localData.GetString( 976 );
	}	
	
	/// <summary>
	/// Indices 977 to 980 hold the texts that the purchase flow shows in a NormalMessage popup
	/// after billing fails, succeeds or is cancelled.
	/// </summary>
	public string GetPurchaseNetFail()
	{
		return GlobalData.instance.localData.GetString( 977 );
	}
	
	public string GetPurchaseFail()
	{
		return GlobalData.instance.localData.GetString( 978 );
	}	
	
	public string GetPurchaseSuccess()
	{
		return GlobalData.instance.localData.GetString( 979 );
	}	
	
	public string GetPurchaseCancel()
	{
		return GlobalData.instance.localData.GetString( 980 );
	}

	public string GetDayGiftDes1()
	{
		return GlobalData.instance.localData.GetString( 981 );
	}

	public string GetDayGiftDes2()
	{
		return GlobalData.instance.localData.GetString( 982 );
	}	
	
	public string GetPartsMountFull()
	{
		return GlobalData.instance.localData.GetString( 983 );
	}
	
	public string GetPartsInvenFulll()
	{
		return GlobalData.instance.localData.GetString( 984 );
	}
	
	public string GetPartsLevelMax()
	{
		return GlobalData.instance.localData.GetString( 985 );
	}	
	
	public string GetPartsNotMaterials()
	{
		return GlobalData.instance.localData.GetString( 986 );
	}	
	
	public string GetNewVersion()
	{
		return GlobalData.instance.localData.GetString( 988 );
	}		
	
	public string GetGameExit()
	{
		return GlobalData.instance.localData.GetString( 989 );
	}
	
	public string GetRandomPartsLow()
	{
		return GlobalData.instance.localData.GetString( 990 );
	}
	
	public string GetRandomPartsHight()
	{
		return GlobalData.instance.localData.GetString( 991 );
	}
	
	public string GetBonus1()
	{
		return GlobalData.instance.localData.GetString( 992 );
	}

	public string GetBonus2()
	{
		return GlobalData.instance.localData.GetString( 1015 );
	}
	
	/// <summary>
	/// The lock messages read 993, 995, 996 and 997 in that order.
	/// </summary>
	public string GetLock1()
	{
		return GlobalData.instance.localData.GetString( 993 );
	}	
	
	public string GetLock2()
	{
		return GlobalData.instance.localData.GetString( 995 );
	}
	
	public string GetLock3()
	{
		return GlobalData.instance.localData.GetString( 996 );
	}
	
	public string GetLock4()
	{
		return GlobalData.instance.localData.GetString( 997 );
	}		
	
	public string GetEmploy1()
	{
		return GlobalData.instance.localData.GetString( 998 );
	}
	
	public string GetEmploy2()
	{
		return GlobalData.instance.localData.GetString( 1016 );
	}
	
	public string GetGunUpgradeHelpLine1()
	{
		return GlobalData.instance.localData.GetString( 999 );
	}

	public string GetReviewEvent()
	{
		// The newline makes the label show the two entries on separate lines.
		return GlobalData.instance.localData.GetString( 1000 ) + "\n" + GlobalData.instance.localData.GetString( 1001 );
	}
	
	public string GetPartsMountSame()
	{
		return GlobalData.instance.localData.GetString( 1003 );
	}
	
	public string GetGunUpgradeHelpLine2()
	{
		return GlobalData.instance.localData.GetString( 1004 );
	}
	
	public string GetGunUpgradeHelpLine3()
	{
		return GlobalData.instance.localData.GetString( 1005 );
	}

	public string GetGunUpgradeHelpLine4()
	{
		return GlobalData.instance.localData.GetString( 1006 );
	}
	
	public string GetCharSkinChoice()
	{
		return GlobalData.instance.localData.GetString( 1007 );
	}

	public string GetItemGift()
	{
		// Same two-line join as the review text, using 1008 and 1009.
		return GlobalData.instance.localData.GetString( 1008 ) + "\n" + GlobalData.instance.localData.GetString( 1009 );
	}	
	
	public string GetErrorServerDefault()
	{
		return GlobalData.instance.localData.GetString( 1010 );
	}

	public string GetErrorGameData()
	{
		// Same two-line join, using 1011 and 1012 for the game-data error.
		return GlobalData.instance.localData.GetString( 1011 ) + "\n" + GlobalData.instance.localData.GetString( 1012 );
	}
}
