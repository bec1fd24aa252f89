/*
 * Relays Google Play billing events to the game. It subscribes to the plugin's static events while
 * enabled and unsubscribes when disabled, so no handler outlives the object. Owned purchases
 * returned by an inventory query, and newly succeeded purchases, are consumed and their receipts
 * and signatures are sent to the game server through serverData. A failed purchase is reported to
 * the PurchaseManager on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleIABEventListener : MonoBehaviour
{
	private PurchaseManager purchaseManager;

    private void Start()
    {
       // Requires a PurchaseManager on the same GameObject, because every purchase handler below
       // uses this reference.
       purchaseManager = GetComponent<PurchaseManager>();
    }

	// Listens to all the events.  All event listeners MUST be removed before this object is disposed!
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	void billingSupportedEvent()
	{
	}

	void billingNotSupportedEvent( string error )
	{
	}


	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Every owned purchase the query returns is consumed and reported, with one send per item.
		// An empty list sends nothing.
		foreach( GooglePurchase purchase in purchases ){
			string responseData = GetResponseData(purchase);
			string signature	= purchase.signature;
			string pid			= purchase.productId;
			
			// 서버에 등록은 서버 상품키로 해야하는관계로 서버에 등록할 코드를 받아옵니다.
			string serverPID	= purchaseManager.GetServerProductID(pid);
		
			GoogleIAB.consumeProduct( pid );
			GlobalData.instance.serverData.Send_Pruchase( 1, serverPID, responseData, signature, "" );
		}
	}


	void queryInventoryFailedEvent( string error )
	{
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}


	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// Here the product key comes from the PurchaseManager's stored m_strServerProductID, not
		// from purchase.productId.
		purchaseManager.consumeProduct(purchaseManager.m_strServerProductID);
		string responseData = GetResponseData(purchase);
		string signature	= purchase.signature;
		
		GlobalData.instance.serverData.Send_Pruchase( 1, purchaseManager.m_strServerProductID, responseData, signature, "" );
	}


	void purchaseFailedEvent( string error )
	{
		// The stored server product ID is passed to consumeProduct before PurchaseFail is
		// reported.
		purchaseManager.consumeProduct(purchaseManager.m_strServerProductID);
		purchaseManager.PurchaseFail();
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}


	void consumePurchaseFailedEvent( string error )
	{
	}
	
	/// <summary>
	/// Rebuilds the receipt JSON from the purchase fields, with purchaseState always 0 and
	/// purchaseTime written as an unquoted number. For example:
	/// {"orderId":"A","packageName":"B","productId":"C","purchaseTime":5,"purchaseState":0,"purchaseToken":"D"}.
	/// The string starts as null, which C# concatenation treats as empty.
	/// </summary>
	string GetResponseData( GooglePurchase purchase )
	{
		long purchaseState = 0;
		string responseData = null;
		
		responseData += "{\"orderId\":\"" 			+ purchase.orderId;
		responseData += "\",\"packageName\":\""		+ purchase.packageName;
		responseData += "\",\"productId\":\""		+ purchase.productId;
		responseData += "\",\"purchaseTime\":"		+ purchase.purchaseTime;
		responseData += ",\"purchaseState\":"		+ purchaseState;
		responseData += ",\"purchaseToken\":\""		+ purchase.purchaseToken;
		responseData += "\"}";
		
		return responseData;
	}
}
