// Stand-in for Prime31's Amazon in-app purchasing plug-in: billing answers unpaid, every purchase fails.
using System;
using System.Collections;
using System.Collections.Generic;

public static class AmazonIAP
{
	private const string PRICE = "$0.99";
	private const string USER_ID = "local-user";

	public static void initiateItemDataRequest(string[] skus)
	{
		List<AmazonItem> items = new List<AmazonItem>();
		foreach(string sku in skus) {
			AmazonItem item = new AmazonItem();
			item.price = PRICE;
			items.Add(item);
		}

		// Answers inside the call, with no unavailable skus and only the fixed price on each item;
		// the plug-in answers later from the store.
		AmazonIAPManager.raiseItemDataRequestFinished(new List<string>(), items);
	}

	public static void initiateGetUserIdRequest()
	{
		// A fixed id, not the store user's.
		AmazonIAPManager.raiseGetUserIdResponse(USER_ID);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager.raisePurchaseFailed("FAILED");
	}
}

public static class AmazonIAPManager
{
	public static event Action<string> onGetUserIdResponseEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	internal static void raiseGetUserIdResponse(string userId)
	{
		if(onGetUserIdResponseEvent != null) {
			onGetUserIdResponseEvent(userId);
		}
	}

	internal static void raiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
	{
		if(itemDataRequestFinishedEvent != null) {
			itemDataRequestFinishedEvent(unavailableSkus, items);
		}
	}

	internal static void raisePurchaseFailed(string reason)
	{
		if(purchaseFailedEvent != null) {
			purchaseFailedEvent(reason);
		}
	}
}

public class AmazonItem
{
	public string price;
}

public class AmazonReceipt
{
	public string sku;

	public AmazonReceipt(Hashtable dict)
	{
		sku = dict["sku"] as string;
	}
}
