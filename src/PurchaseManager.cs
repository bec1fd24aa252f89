using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
	// Android
	private const string m_strProductID_3 = "gfg3";
	private const string m_strProductID_5 = "gfg5";
	private const string m_strProductID_10 = "gfg10";
	private const string m_strProductID_50 = "gfg50";
	private const string m_strProductID_100 = "gfg100";

	// Play Store
	private const string m_strStoreProductID_3 = "wiz.gfg.proa_30";
	private const string m_strStoreProductID_5 = "wiz.gfg.proa_50";
	private const string m_strStoreProductID_10 = "wiz.gfg.proa_100";
	private const string m_strStoreProductID_50 = "wiz.gfg.proa_500";
	private const string m_strStoreProductID_100 = "wiz.gfg.proa_1000";
	
	public GameObject m_objDelayBoxPrefab = null;
	private GameObject m_objDelayBox = null;

	[HideInInspector]
	public string m_strItemID = string.Empty;
	
    struct JewelData
	{
		public string m_strCash;
		public int m_iJewelNum;
		public string m_strItemName;

		public JewelData(string cash, int jewel_num, string item_name)
		{
			m_strCash = cash;
			m_iJewelNum = jewel_num;
			m_strItemName = item_name;
		}
	}

	JewelData[] jewelData = new JewelData[5] {new JewelData("2.99", 30, m_strStoreProductID_3),
												new JewelData("4.99", 50, m_strStoreProductID_5),
				                                new JewelData("9.99", 100, m_strStoreProductID_10),
				                                new JewelData("49.99", 500, m_strStoreProductID_50),
				                                new JewelData("99.99", 1000, m_strStoreProductID_100)};
	
	[HideInInspector]
	public string m_strServerProductID = string.Empty;

	private string[] m_strProductId = new string[5];

	// Use this for initialization
	void Start ()
	{
		for( int i = 0; i < 5; ++i )
		{
			m_strProductId[i] = jewelData[i].m_strItemName;
		}

#if UNITY_ANDROID
		
			// 라이센스 키
			string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

		// 라이센스 키 설정
		GoogleIAB.init( base64EncodedPublicKey );
#endif
	}	
	
	public void PurchaseMsgBox( int iIndex )
	{
		// 서버 구매를 위한 상품 정보 설정
		switch( jewelData[iIndex].m_iJewelNum )
		{
		case 30:
			m_strServerProductID = m_strProductID_3;
			break;
			
		case 50:
			m_strServerProductID = m_strProductID_5;
			break;
			
		case 100:
			m_strServerProductID = m_strProductID_10;
			break;
			
		case 500:
			m_strServerProductID = m_strProductID_50;
			break;
			
		case 1000:
			m_strServerProductID = m_strProductID_100;
			break;			
		}
		
		popPurchaseDlg(jewelData[iIndex].m_strItemName);
	}


	//////////////////////////////////////////////////////////
	// Android 판매 대금 상품 결제
	//////////////////////////////////////////////////////////
	public void popPurchaseDlg(string strItemName)
	{
		Purchasing();
		GoogleIAB.purchaseProduct(strItemName);
	}
	
	public void consumeProduct(string server_product_id)
	{
		if( m_strProductID_3.Equals(server_product_id) )
		{
			GoogleIAB.consumeProduct(m_strStoreProductID_3);
		}
		else if( m_strProductID_5.Equals(server_product_id) )
		{
			GoogleIAB.consumeProduct(m_strStoreProductID_5);
		}
		else if( m_strProductID_10.Equals(server_product_id) )
		{
			GoogleIAB.consumeProduct(m_strStoreProductID_10);
		}
		else if( m_strProductID_50.Equals(server_product_id) )
		{
			GoogleIAB.consumeProduct(m_strStoreProductID_50);
		}
		else if( m_strProductID_100.Equals(server_product_id) )
		{
			GoogleIAB.consumeProduct(m_strStoreProductID_100);
		}	
		else
		{
			GoogleIAB.consumeProduct(m_strStoreProductID_3);
			GoogleIAB.consumeProduct(m_strStoreProductID_5);
			GoogleIAB.consumeProduct(m_strStoreProductID_10);
			GoogleIAB.consumeProduct(m_strStoreProductID_50);
			GoogleIAB.consumeProduct(m_strStoreProductID_100);
		}
	}	
	
	public void QueryInventory()
	{
		GoogleIAB.queryInventory(m_strProductId);
	}

	//////////////////////////////////////////////////////////
	// 공용 기능
	//////////////////////////////////////////////////////////
	public void DelayBoxDestory()
	{
		if( m_objDelayBox != null )
		{
			Destroy( m_objDelayBox );
			m_objDelayBox = null;
		}
	}
	
	public bool IsShowDelayBox()
	{
		if( m_objDelayBox != null )
			return true;
		
		return false;
	}
	
	private void Purchasing()
	{
		DelayBoxDestory();
		
		m_objDelayBox = Instantiate(m_objDelayBoxPrefab) as GameObject;
		GameObject objUIRoot = GameObject.Find("UI Root");
		m_objDelayBox.transform.parent = objUIRoot.transform;
		m_objDelayBox.transform.localScale = Vector3.one;				
	}	
	
	private void PurchaseNetFail()
	{
		DelayBoxDestory();
		
		string str_PurchaseNetFail = GlobalData.instance.stringData.GetPurchaseNetFail();
		
		GlobalData.instance.userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, str_PurchaseNetFail, string.Empty, 0, 0);
	}
	
	public void PurchaseFail()
	{
		DelayBoxDestory();
		
		string str_PurchaseFail = GlobalData.instance.stringData.GetPurchaseFail();
		GlobalData.instance.userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, str_PurchaseFail, string.Empty, 0, 0);
	}

	public void PurchaseCancel()
	{
		DelayBoxDestory();
		
		string str_PurchaseCancel = GlobalData.instance.stringData.GetPurchaseCancel();
		GlobalData.instance.userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, str_PurchaseCancel, string.Empty, 0, 0);
	}

	public void PurchaseSuccess()
	{
		DelayBoxDestory();
		
		string str_PurchaseSuccess = GlobalData.instance.stringData.GetPurchaseSuccess();
		
		GlobalData.instance.userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, str_PurchaseSuccess, string.Empty, 0, 0);
	}
	
	public string GetCost(int index)
	{
		return jewelData[index].m_strCash;
	}
	
	public string GetNum(int index)
	{
		return jewelData[index].m_iJewelNum.ToString();
	}
	
	public string GetServerProductID( string store_product_id )
	{
		string str = string.Empty;
		
		if( m_strStoreProductID_3.Equals(store_product_id) )
		{
			str = m_strProductID_3;
		}
		else if( m_strStoreProductID_5.Equals(store_product_id) )
		{
			str = m_strProductID_5;
		}
		else if( m_strStoreProductID_10.Equals(store_product_id) )
		{
			str = m_strProductID_10;
		}
		else if( m_strStoreProductID_50.Equals(store_product_id) )
		{
			str = m_strProductID_50;
		}	
		else if( m_strStoreProductID_100.Equals(store_product_id) )
		{
			str = m_strProductID_100;
		}	
		
		return str;
	}
}
