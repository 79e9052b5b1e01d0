// Stand-in for the Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager). It sells
// nothing: every purchase fails as unpaid unless a test's own call has marked that product paid.
using System;
using System.Collections.Generic;
using System.Linq;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIAB
{
	static readonly HashSet<string> paid = new HashSet<string>();
	static readonly List<GooglePurchase> held = new List<GooglePurchase>();
	static readonly List<GoogleSkuInfo> skus = new List<GoogleSkuInfo>();

	/// <summary>For tests only: the store will take payment for this product.</summary>
	public static void MarkPaidForTest(string productId) { paid.Add(productId); }

	/// <summary>For tests only: the store lists this product at this price.</summary>
	public static void RegisterSkuForTest(string productId, string price) { skus.Add(new GoogleSkuInfo { productId = productId, price = price }); }

	/// <summary>Forgets purchases, prices and listeners, for a new start.</summary>
	public static void Reset()
	{
		paid.Clear(); held.Clear(); skus.Clear();
		GoogleIABManager.Reset();
	}

	public static void init(string publicKey) { GoogleIABManager.billingSupportedEvent?.Invoke(); }

	public static void unbindService() { }

	public static void queryInventory(string[] skuIds)
	{
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(held.ToList(), skus.Where(s => skuIds.Contains(s.productId)).ToList());
	}

	public static void purchaseProduct(string sku)
	{
		if (!paid.Contains(sku))
		{
			GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: " + sku);
			return;
		}
		var purchase = new GooglePurchase { productId = sku };
		held.Add(purchase);
		GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = held.FirstOrDefault(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.consumePurchaseFailedEvent?.Invoke("not owned: " + sku);
			return;
		}
		held.Remove(purchase);
		GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase);
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	internal static void Reset()
	{
		billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null; purchaseCompleteAwaitingVerificationEvent = null; purchaseSucceededEvent = null;
		purchaseFailedEvent = null; consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
	}
}
