// Stand-in for the Prime31 Google In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// There is no store here: billing binds, the products asked for are listed but nothing is owned, and every purchase
// fails (unpaid); results arrive through GoogleIABManager's events, as from the plugin.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId { get; private set; }
		public string originalJson { get; private set; }
		public string signature { get; private set; }

		public GooglePurchase (string productId, string originalJson, string signature)
		{
			this.productId = productId;
			this.originalJson = originalJson;
			this.signature = signature;
		}

		public override string ToString ()
		{
			return string.Format("<GooglePurchase> productId: {0}, originalJson: {1}, signature: {2}", productId, originalJson, signature);
		}
	}

	public class GoogleSkuInfo
	{
		public string productId { get; private set; }
		public string title { get; private set; }
		public string description { get; private set; }

		internal GoogleSkuInfo (string productId)
		{
			this.productId = productId;
			title = productId;
			description = "";
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported () { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void QueryInventoryFailed (string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
		internal static void QueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
		internal static void PurchaseFailed (string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
		internal static void ConsumePurchaseFailed (string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}

	public static class GoogleIAB
	{
		// Google Play's response code for an item that is not available for purchase.
		const int BillingResponseItemUnavailable = 4;

		static bool _bound = false;

		public static void enableLogging (bool shouldEnable) { }

		public static void setAutoVerifySignatures (bool shouldVerify) { }

		/// <summary>Binds the billing service; billingSupportedEvent follows.</summary>
		public static void init (string publicKey)
		{
			_bound = true;
			GoogleIABManager.BillingSupported();
		}

		public static void unbindService () { _bound = false; }

		/// <summary>Reports the owned purchases (none: nothing is ever bought) and a listing of each sku asked for,
		/// titled by its product ID; buying one still fails.</summary>
		public static void queryInventory (string[] skus)
		{
			if (!_bound)
			{
				GoogleIABManager.QueryInventoryFailed("billing service not bound");
				return;
			}
			List<GoogleSkuInfo> listings = new List<GoogleSkuInfo>();
			foreach (string sku in skus) listings.Add(new GoogleSkuInfo(sku));
			GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), listings);
		}

		/// <summary>Buys a product: there is no store, so it fails (item unavailable).</summary>
		public static void purchaseProduct (string sku)
		{
			GoogleIABManager.PurchaseFailed("Unable to buy item: " + sku, BillingResponseItemUnavailable);
		}

		/// <summary>Consumes an owned product: nothing is ever owned, so it fails.</summary>
		public static void consumeProduct (string sku)
		{
			GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
		}
	}
}
