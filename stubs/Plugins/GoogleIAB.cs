// Stand-in for the Prime31 Google IAB billing plug-in. Billing answers unpaid: every purchase fails;
// the inventory query returns the owned purchases (none unless a test put one in ownedPurchases).
#pragma warning disable 0067 // events the callers subscribe to that this stand-in never raises
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string orderId, packageName, productId, purchaseToken, signature;
	public long purchaseTime;
}

public class GoogleSkuInfo { }

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void Clear()
	{
		billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
		purchaseCompleteAwaitingVerificationEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
	}
	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void InventorySucceeded(List<GooglePurchase> p) { queryInventorySucceededEvent?.Invoke(p, new List<GoogleSkuInfo>()); }
	internal static void PurchaseFailed(string e) { purchaseFailedEvent?.Invoke(e); }
	internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
	internal static void ConsumeFailed(string e) { consumePurchaseFailedEvent?.Invoke(e); }
}

public static class GoogleIAB
{
	// Purchases the store counts as owned and not yet consumed. Empty unless a test put one in.
	public static readonly List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

	// Host/test-facing, right after Engine.Reset (which runs no OnDisable): nothing owned, no subscribers left.
	public static void Reset()
	{
		ownedPurchases.Clear();
		GoogleIABManager.Clear();
	}

	public static void init(string publicKey)
	{
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.InventorySucceeded(ownedPurchases.FindAll(p => Array.IndexOf(skus, p.productId) >= 0));
	}

	public static void purchaseProduct(string sku)
	{
		GoogleIABManager.PurchaseFailed("unpaid: " + sku);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase owned = ownedPurchases.Find(p => p.productId == sku);
		if (owned == null) { GoogleIABManager.ConsumeFailed("not owned: " + sku); return; }
		ownedPurchases.Remove(owned);
		GoogleIABManager.ConsumeSucceeded(owned);
	}
}
