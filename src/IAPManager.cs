/*
 * Sells gold packs through Unity IAP and credits them to the saved player data. StartIAP registers
 * four consumable products. The store then hands back a controller through OnInitialized, and
 * until that happens buy calls only log. ProcessPurchase adds gold for the product bought, plays a
 * coin effect from that pack's button and refreshes garage prices. One pack also grants car 3 if
 * it is not yet owned.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener
{
	#region Ten Product
	/// <summary>
	/// Store product IDs; the gold each one credits is set in ProcessPurchase, not read from these
	/// strings.
	/// </summary>
	private const string PURCHASE_500_GOLD = "500gold";
	private const string PURCHASE_2000_GOLD = "2000gold";
	private const string PURCHASE_7500_GOLD = "7500gold";
	private const string PURCHASE_1000_GOLD_SUV = "1000gold";
    #endregion
    #region Garage
    [SerializeField]
	private GarageUI _ui;
	[SerializeField]
	private CoinEffect _coin;
	[SerializeField]
	private Button[] _ipaButtons;
	#endregion
	private IStoreController m_StoreController;
	private IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// Initialisation starts only while no controller exists, but the button check runs on every
	/// call.
	/// </summary>
	public void StartIAP()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
		if (IsBoughtSuv())
		{
			_ipaButtons[3].gameObject.SetActive(false);
		}
	}
	private void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
		// The empty module array adds nothing beyond the standard module. The result arrives later
		// through OnInitialized or OnInitializeFailed.
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
		configurationBuilder.AddProduct(PURCHASE_500_GOLD, ProductType.Consumable);
		configurationBuilder.AddProduct(PURCHASE_2000_GOLD, ProductType.Consumable);
		configurationBuilder.AddProduct(PURCHASE_7500_GOLD, ProductType.Consumable);
		configurationBuilder.AddProduct(PURCHASE_1000_GOLD_SUV, ProductType.Consumable);
		UnityPurchasing.Initialize(this, configurationBuilder);
	}
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	/// <summary>
	/// Starts an asynchronous purchase that completes in ProcessPurchase or OnPurchaseFailed. A
	/// missing or unavailable product, or a call before initialisation, is only logged.
	/// </summary>
	private void BuyProductID(string productId)
	{
		if (this.IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	public void Buy500Gold()
	{
		BuyProductID(PURCHASE_500_GOLD);
	}
	public void Buy2000Gold()
	{
		BuyProductID(PURCHASE_2000_GOLD);
	}
	public void Buy7500Gold()
	{
		BuyProductID(PURCHASE_7500_GOLD);
	}
	public void Buy1000GoldSuv()
	{
		BuyProductID(PURCHASE_1000_GOLD_SUV);
	}
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}
	public void OnInitializeFailed(InitializationFailureReason error)
	{
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
	/// <summary>
	/// Returning Complete tells Unity IAP this consumable is handled and need not be delivered
	/// again; unrecognised IDs are completed too, after logging.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (string.Equals(args.purchasedProduct.definition.id, PURCHASE_500_GOLD, System.StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameSettings.Instance.PlayerInfo.resouce.gold += 4000;
			GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
			// Collect receives the button the coins start from and, as its last argument, the
			// garage refresh to call back.
			_coin.Collect(_ipaButtons[0].transform, 0.2f, 2, 0.1f, _ui.RefreshUpgradePrices);
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PURCHASE_2000_GOLD, System.StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameSettings.Instance.PlayerInfo.resouce.gold += 14000;
			GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
			_coin.Collect(_ipaButtons[1].transform, 0.175f, 8, 0.075f, _ui.RefreshUpgradePrices);
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PURCHASE_7500_GOLD, System.StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameSettings.Instance.PlayerInfo.resouce.gold += 22000;
			GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
			_coin.Collect(_ipaButtons[2].transform, 0.15f, 16, 0.05f, _ui.RefreshUpgradePrices);
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PURCHASE_1000_GOLD_SUV, System.StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameSettings.Instance.PlayerInfo.resouce.gold += 48000;
			_coin.Collect(_ipaButtons[3].transform, 0.2f, 4, 0.1f, _ui.RefreshUpgradePrices);
			// Car 3 is added only once. Unlock gets the new entry's position, Count - 1, so the
			// garage reads its fresh upgrade record.
			if (!IsBoughtSuv())
			{
				GameSettings.CarUpgrade upgrade = new GameSettings.CarUpgrade();
				upgrade.carIndex = 3;
				GameSettings.Instance.PlayerInfo.boughtCar.Add(upgrade);
				GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
				_ui.Unlock(3, GameSettings.Instance.PlayerInfo.boughtCar.Count - 1);
			}
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		return PurchaseProcessingResult.Complete;
	}
	private bool IsBoughtSuv()
	{
		var data = GameSettings.Instance.PlayerInfo.boughtCar;
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i].carIndex == 3)
			{
				return true;
			}
		}
		return false;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
