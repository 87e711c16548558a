// Stand-in for the app store behind Unity IAP: the catalog's products with prices; every purchase is not paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Builds a product for each builder id that the InAppPurchase catalog names, priced in USD.
	/// Every purchase is declined unless answerPaid is set.
	/// </summary>
	public class StandInStore : IStoreController
	{
		// only a test's own call may set it
		public static bool answerPaid;

		[Serializable]
		class Catalog
		{
			public List<Entry> items = new List<Entry>();
		}

		[Serializable]
		class Entry
		{
			public string productName;
			public float price;
		}

		IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var catalog = JsonUtility.FromJson<Catalog>(Resources.Load<TextAsset>("InAppPurchase").text);
			var list = new List<Product>();
			foreach (var def in builder.products)
			{
				var entry = catalog.items.Find(e => e.productName == def.id);
				if (entry != null)
				{
					var price = (decimal)entry.price;
					list.Add(new Product(def, new ProductMetadata("$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), price, "USD")));
				}
			}
			if (list.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new StandInStore { listener = listener, products = new ProductCollection(list.ToArray()) };
			Debug.Log("Store: " + list.Count + " products");
			listener.OnInitialized(store, null);
		}

		public void InitiatePurchase(string productId)
		{
			var product = products.WithID(productId);
			if (product == null)
			{
				listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			Debug.Log("Store: purchase " + productId + (answerPaid ? " paid" : " not paid"));
			if (!answerPaid)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
