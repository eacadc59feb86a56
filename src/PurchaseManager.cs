/*
 * Drives Unity IAP. InitIap registers every product id from a GiftIAPConfig as a consumable and
 * starts UnityPurchasing, which later calls back OnInitialized or OnInitializeFailed.
 * OnPurchaseClicked needs the stored controller, so any click before initialization succeeds only
 * logs and returns. ProcessPurchase checks completed receipts with CrossPlatformValidator. Each
 * outcome goes to the single IAPCallBack set through SetIapResult, together with the coin count
 * from the last click.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections.Generic;
using GiftClient;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
	private IStoreController controller;
	private IExtensionProvider extensions;

	public delegate void IAPCallBack(eIapResult result, Product product, int diamond);
	public delegate void IAPResult(eIapResult result, string Id, int diamond);
	private const string Text = "NetWork Error, Please retry Later!";

	private IAPCallBack iapCallBack;

	public enum eIapResult
	{
		cancel,
		ok,
		validPurchaseError
	};

	public void SetIapResult( IAPCallBack iap ) {
		iapCallBack = iap;
	}

	/// <summary>
	/// Set by OnPurchaseClicked and echoed back in every callback; if purchases overlap, the
	/// callback gets the value from the latest click.
	/// </summary>
	private int CoinNumber;
    /// <summary>
    /// A null config yields an empty array. Any exception during iteration is swallowed, and the
    /// ids collected up to that point are kept.
    /// </summary>
    private string[] InitIapList(GiftIAPConfig iapConfig)
    {
        List<string> list = new List<string>();
        if (iapConfig == null)
        {
            return list.ToArray();
        }
        try
        {
            foreach (GiftIAPInfo iAPInfo in iapConfig.iap_list)
            {
                list.Add(iAPInfo.product_id);
            }
        }
        catch (Exception)
        {
        }

		Debug.Log("iapcount"+list.Count);
		return list.ToArray();
    }

    public void InitIap(GiftIAPConfig iapConfig)
    {
        string[] ids = InitIapList(iapConfig);
        
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        foreach (string id_name in ids)
        {
            builder.AddProduct(id_name, ProductType.Consumable);
        }

        // Returns before the store is ready; the results arrive later through the IStoreListener
        // methods below.
        UnityPurchasing.Initialize(this, builder);
    }


	//初始化成功
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Keeps the controller that OnPurchaseClicked depends on; the extensions supply the Apple
		// extension that registers the deferred-purchase listener.
		this.controller = controller;
		this.extensions = extensions;

		Debug.Log("iaplog PurchaseManager   initialize!");

		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        Debug.Log("iaplog Available items:");

		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				Debug.Log("iaplog " + string.Join(" - ",
							new[]{
								item.definition.id,
								item.transactionID,
                                item.metadata.localizedTitle,
								item.metadata.localizedDescription,
								item.metadata.isoCurrencyCode,
								item.metadata.localizedPrice.ToString(),
								item.metadata.localizedPriceString,
								item.transactionID,
								item.receipt
							}));
				Debug.Log("\r\n");
			}

		}
	}

	//初始化失败
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("iaplog Billing failed to initialize!");
		switch (error)
		{
			case InitializationFailureReason.AppNotKnown:
				Debug.LogError("iaplog Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				// Ask the user if billing is disabled in device settings.
				Debug.Log("iaplog Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				// Developer configuration error; check product metadata.
				Debug.Log("iaplog No products available for purchase!");
				break;
		}
	}

    //购买产品成功的回调
	//如果要知道是哪个产品，通过 e.purchasedProduct.definition.id判断
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
		Debug.Log("iaplog Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("iaplog Receipt: " + e.purchasedProduct.receipt);

		// Starts true and flips only when Validate throws IAPSecurityException; other exceptions
		// from validation are not caught here.
		bool validPurchase = true; // Presume valid for platforms with no R.V.

		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
			AppleTangle.Data(), Application.identifier);
		// On Google Play, result has a single product ID.
		// On Apple stores, receipts contain multiple products.
		try
		{
			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			var result = validator.Validate(e.purchasedProduct.receipt);
			// For informational purposes, we list the receipt(s)
			Debug.Log("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result)
			{
				Debug.Log(productReceipt.productID);
				Debug.Log(productReceipt.purchaseDate);
				Debug.Log(productReceipt.transactionID);
			}
		}
		catch (IAPSecurityException)
		{
			validPurchase = false;
		}

		// Every path returns Complete. When no callback is registered, the outcome only appears in
		// the log.
		if (iapCallBack != null)
		{
			if (validPurchase)
			{
				iapCallBack(eIapResult.ok, e.purchasedProduct, CoinNumber);
			}
			else
			{
				iapCallBack(eIapResult.validPurchaseError, e.purchasedProduct, CoinNumber);
				return PurchaseProcessingResult.Complete;
			}
		}

		return PurchaseProcessingResult.Complete;
	}

	//购买产品失败的回调
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("iaplog Purchase failed: " + item.definition.id);
        Debug.Log("iaplog  "+r);

		if (iapCallBack != null)
		{
			// Every failure reason, including user cancellation, is reported as cancel; the reason
			// itself goes only to the log.
			iapCallBack(PurchaseManager.eIapResult.cancel, item, CoinNumber);
		}
	}

	public void OnPurchaseClicked(string productId,int coinsNumber)
	{
		Debug.Log("iaplog OnPurchaseClicked : " + productId +" diamond : "+coinsNumber);

		if (controller == null)
		{
			Debug.Log("iaplog OnPurchaseClicked : controller is null");
			return;
		}

		// If the id is unknown, the first registered product's id is used instead when any
		// products exist; if there are none, the unknown id goes to InitiatePurchase unchanged.
		Product product = controller.products.WithID(productId);
		if (product == null)
		{
			Debug.LogError("iaplog No product has id " + productId);
			Product[] products = controller.products.all;
			if (products.Length > 0)
			{
				productId = products[0].definition.id;
			}
		}

		CoinNumber = coinsNumber;

		controller.InitiatePurchase(productId);
	}
	private IAppleExtensions m_AppleExtensions;

	//Apple专用（sk1）
	//未决交易（处于未决状态的购买，比如set up accounts或者家长认证）希望app把它存入到队列中
	private void OnDeferred(Product item)
	{
		// Only logs the deferred product id; nothing is sent to iapCallBack here.
		Debug.Log("Purchase deferred: " + item.definition.id);
	}
}
