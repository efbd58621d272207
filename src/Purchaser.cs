/*
 * Wraps Unity IAP as a persistent singleton store listener: it registers the coin packs as
 * consumables and the ad removal and car unlocks as non-consumables, then caches the store
 * controller and extension provider the store hands back. Buy requests go to the store
 * asynchronously, and the outcome returns through ProcessPurchase or OnPurchaseFailed, each of
 * which forwards the product id and a success flag to GoodsManager.BuyCallBack. Price and title
 * lookups read the store's localized metadata. Every public call checks IsInitialized first, so
 * nothing reaches the store before OnInitialized has run.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public System.Action<bool, string> purchaseEvent;
    public static string kProductIDRemoveAd = "com.talnonex.rush.removeads";
    public static string kProductIDUnlockCar1 = "com.talnonex.rush.unlockcar1";
    public static string kProductIDUnlockCar2 = "com.talnonex.rush.unlockcar2";
    public static string kProductIDCoin1 = "com.talnonex.rush.coins1";
    public static string kProductIDCoin2 = "com.talnonex.rush.coins2";
    public static string kProductIDCoin3 = "com.talnonex.rush.coins3";
    public static string kProductIDSubscription = "subscription";    
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    /// <summary>
    /// Static, so the store connection outlives this component and a later instance's Start skips
    /// initialising again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public static Purchaser instance;

    /// <summary>
    /// The first instance becomes the shared one, and later copies destroy their own object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// UnityPurchasing.Initialize answers later through OnInitialized or OnInitializeFailed, so
    /// IsInitialized stays false until that callback arrives.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
            return;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDCoin1, ProductType.Consumable);
        builder.AddProduct(kProductIDCoin2, ProductType.Consumable);
        builder.AddProduct(kProductIDCoin3, ProductType.Consumable);
        builder.AddProduct(kProductIDRemoveAd, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockCar1, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockCar2, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are set together in OnInitialized, so checking both means that callback has
    /// run.
    /// </summary>
    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// This only starts the purchase. A missing or unavailable id, or a store that is not ready,
    /// just logs and calls no GoodsManager callback, so no result follows.
    /// </summary>
    public void BuyProductID(string productId)
    {
        if (IsInitialized())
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


    // Returns a localized price together with a currency sign
    public string GetProductPrice(string productId)
    {
        // Returns an empty string when the store is not ready or the product is unavailable.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {

                // Example: a string such as "US$0.99" starts with an uppercase letter, so its
                // first two characters are dropped and "$0.99" is returned, while "$0.99" itself
                // would be returned unchanged.
                string price = product.metadata.localizedPriceString;
                // Remove the first two characters if the price starts with an uppercase letter
                if(price[0]<='Z' && price[0] >= 'A')
                {
                    return price.Substring(2);
                }
                else
                {
                    return price;
                }
            }
        }
        return string.Empty;
    }

    // Returns localized product title
    public string GetProductTitle(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                return product.metadata.localizedTitle;
            }
        }
        return string.Empty;
    }


    /// <summary>
    /// Restoring is done only on iOS and macOS through the Apple extension; every other platform
    /// just logs.
    /// </summary>
    public void RestorePurchases()
    {

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Each restored product arrives separately through ProcessPurchase. This callback only
            // reports the overall result, and on failure it tells GoodsManager with an empty id.
            apple.RestoreTransactions((result) => {
                                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                                // no purchases are available to be restored.
                                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (!result)
                {
                    //恢复失败
                    GoodsManager.Instance.BuyCallBack(string.Empty, false);
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Failure is only logged. IsInitialized stays false, so every later buy or lookup is rejected.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    //购买成功回调
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Runs for new purchases and for restored ones. Returning Complete tells Unity IAP the
        // purchase has been handled, so it is not delivered again.
        Debug.Log("purchase result:" + args.purchasedProduct.definition.id);

        GoodsManager.Instance.BuyCallBack(args.purchasedProduct.definition.id, true);

        return PurchaseProcessingResult.Complete;
    }

    //购买失败回调
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        // Passes the product's id rather than the store-specific id logged above, so GoodsManager
        // sees the same id as on success.
        GoodsManager.Instance.BuyCallBack(product.definition.id, false);
    }
}
