// Stand-in for Prime31's Google Play in-app billing plug-in: billing answers unpaid, every purchase fails unless a test approves it.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	private const string PRICE = "$0.99";

	private static string approvedProductId;

	/// <summary>
	/// For tests only: the next purchase of this product succeeds. Nothing in the game calls it.
	/// </summary>
	public static void approveNextPurchase(string productId)
	{
		approvedProductId = productId;
	}

	public static void init(string publicKey)
	{
		// Reports billing supported at once, inside this call, without asking Google Play.
		GoogleIABManager.raiseBillingSupported();
	}

	/// <summary>
	/// Every SKU gets the same fixed price and no purchases are owned; the real plug-in queries
	/// Google Play.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach(string sku in skus) {
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = sku;
			info.price = PRICE;
			skuInfos.Add(info);
		}

		GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(), skuInfos);
	}

	public static void purchaseProduct(string sku)
	{
		if(approvedProductId == null || sku != approvedProductId) {
			GoogleIABManager.raisePurchaseFailed("Purchase of " + sku + " failed: no payment on this device");
			return;
		}

		approvedProductId = null;
		Dictionary<string, object> purchase = new Dictionary<string, object>();
		purchase.Add("productId", sku);
		GoogleIABManager.raisePurchaseSucceeded(new GooglePurchase(purchase));
	}

	/// <summary>
	/// Does nothing and raises no event; the real plug-in consumes the purchase on Google Play.
	/// </summary>
	public static void consumeProduct(string sku)
	{
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void raiseBillingSupported()
	{
		if(billingSupportedEvent != null) {
			billingSupportedEvent();
		}
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if(queryInventorySucceededEvent != null) {
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void raisePurchaseSucceeded(GooglePurchase purchase)
	{
		if(purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void raisePurchaseFailed(string error)
	{
		if(purchaseFailedEvent != null) {
			purchaseFailedEvent(error);
		}
	}
}

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased
	}

	public string productId;
	public GooglePurchaseState purchaseState;

	public GooglePurchase(Dictionary<string, object> dict)
	{
		productId = dict["productId"] as string;
		purchaseState = GooglePurchaseState.Purchased;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
