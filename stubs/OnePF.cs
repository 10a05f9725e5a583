// Stand-in for the OpenIAB billing plug-in (OnePF): a plain store that answers unpaid. init raises
// billingSupportedEvent; queryInventory answers with the catalogue the host gave the store and no
// purchases; purchaseProduct raises purchaseFailedEvent. Only a test's own call to Grant may make a
// SKU purchased, after which its purchase succeeds and the inventory holds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }
	public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
		public const string STORE_YANDEX = "com.yandex.store";
	}

	public class SkuDetails
	{
		public string Price { get; internal set; }
	}

	public class Purchase
	{
		public string Sku { get; internal set; }
	}

	public class Inventory
	{
		readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();
		readonly HashSet<string> purchases = new HashSet<string>();

		internal Inventory(IEnumerable<string> skus)
		{
			foreach (string sku in skus)
			{
				string price;
				if (OpenIAB.catalogue.TryGetValue(sku, out price))
					details[sku] = new SkuDetails { Price = price };
				if (OpenIAB.granted.Contains(sku))
					purchases.Add(sku);
			}
		}

		public SkuDetails GetSkuDetails(string sku)
		{
			SkuDetails d;
			return details.TryGetValue(sku, out d) ? d : null;
		}

		public bool HasPurchase(string sku) { return purchases.Contains(sku); }
	}

	public static class OpenIABEventManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class OpenIAB
	{
		internal static Dictionary<string, string> catalogue = new Dictionary<string, string>();
		internal static HashSet<string> granted = new HashSet<string>();

		/// <summary>The store's catalogue (SKU to price), which the host gives.</summary>
		public static void SetCatalogue(IDictionary<string, string> skuPrices)
		{
			catalogue = new Dictionary<string, string>(skuPrices);
			granted = new HashSet<string>();
		}

		/// <summary>For tests only: makes the SKU purchased.</summary>
		public static void Grant(string sku)
		{
			granted.Add(sku);
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		public static void init(Options options)
		{
			if (OpenIABEventManager.billingSupportedEvent != null)
				OpenIABEventManager.billingSupportedEvent();
		}

		public static void queryInventory(string[] skus)
		{
			if (OpenIABEventManager.queryInventorySucceededEvent != null)
				OpenIABEventManager.queryInventorySucceededEvent(new Inventory(skus));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (granted.Contains(sku))
			{
				if (OpenIABEventManager.purchaseSucceededEvent != null)
					OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = sku });
			}
			else if (OpenIABEventManager.purchaseFailedEvent != null)
				OpenIABEventManager.purchaseFailedEvent(6, "Unpaid: the store refused the payment");
		}
	}
}
