using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The coin packs sold through the store. The packs and their coins are set in the scene; the prices come
/// from the store once it has initialized.
/// </summary>
public class InAppPurchase : MonoBehaviour, IStoreListener
{
	public static InAppPurchase inst { get; private set; }

	public static event Action OnInitializeSuccessEvent = () => {};

	[Serializable]
	public class Item
	{
		public string productName;
		public int value;
		/// <summary>
		/// The store's localized price, known after initialization.
		/// </summary>
		[NonSerialized]
		public string priceStr = string.Empty;
	}

	public List<Item> items = new List<Item>();

	IStoreController _storeController;

	void Awake()
	{
		if (inst != null)
			return;

		inst = this;
	}

	void Start()
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var item in items)
		{
			builder.AddProduct(item.productName, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Null for an unknown product, and for every product until the store has initialized.
	/// </summary>
	public Item GetItemByProductName(string productName)
	{
		if (_storeController == null)
			return null;

		return items.Find(it => it.productName == productName);
	}

	public void BuyItem(string productName)
	{
		GameAnalytics.SendPurchaseStart(GameSave.inst.currentLevel + 1, productName);
		if (_storeController == null)
		{
			OnBuyFail(productName);
			return;
		}
		_storeController.InitiatePurchase(productName);
	}

	void OnBuyFail(string productName)
	{
		GameAnalytics.SendPurchaseFail(GameSave.inst.currentLevel + 1, productName);
		if (UICoinsShopPanel.current)
		{
			UICoinsShopPanel.current.OnBuyFail();
		}
	}

	#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		_storeController = controller;
		foreach (var item in items)
		{
			var product = controller.products.WithID(item.productName);
			if (product != null)
			{
				item.priceStr = product.metadata.localizedPriceString;
			}
		}
		OnInitializeSuccessEvent();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogError("InAppPurchase.OnInitializeFailed " + error);
	}

	/// <summary>
	/// A paid purchase: the pack's coins are added and the player counts as a payer (no interstitials).
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		var product = e.purchasedProduct;
		var item = items.Find(it => it.productName == product.definition.id);
		float price = (float)product.metadata.localizedPrice;

		GameSave.inst.AddPrem(item.value);
		GameSave.SetData("InAppPurchase", true);

		if (Level.current)
		{
			GameAnalytics.SendBuyCoins(Level.current.index + 1, GameSave.inst.GetLevelTryCount(Level.current.index), (int)Level.current.stepsReq.val, item.value, price);
		}
		else
		{
			GameAnalytics.SendBuyCoins(-1, 0, 0, item.value, price);
		}
		GameAnalytics.d2dCurrencyAccrual(item.value, "coins", true);
		GameAnalytics.d2dRealPayment(product.definition.id, price, product.definition.id, product.metadata.isoCurrencyCode);

		if (UICoinsShopPanel.current)
		{
			UICoinsShopPanel.current.OnBuySeccess();
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("InAppPurchase.OnPurchaseFailed " + reason);
		OnBuyFail(product != null ? product.definition.id : string.Empty);
	}
	#endregion
}
