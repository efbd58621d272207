// Stand-in for Unity's in-app purchasing store. It initializes with the products added to the
// builder and answers unpaid, on a later frame than the purchase: a purchase fails unless a test's
// own call set PaysForPurchases.
// Restoring reports false. Prices and titles are set by whoever sets the store up.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>
    /// These types are plain records that UnityPurchasing.Initialize fills. Its Store answers each
    /// purchase through a short-lived Answer object.
    /// </summary>
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition { public string id { get; internal set; } public string storeSpecificId => id; public ProductType type { get; internal set; } }
    public class ProductMetadata { public string localizedPriceString { get; internal set; } = ""; public string localizedTitle { get; internal set; } = ""; }
    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Always true here, unlike a real store, which can mark a product unavailable.
        /// </summary>
        public bool availableToPurchase => true;
    }
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }
    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        internal static readonly Dictionary<string, (string price, string title)> metadata = new Dictionary<string, (string, string)>();
        /// <summary>False: the store answers unpaid. Only a test sets it.</summary>
        public static bool PaysForPurchases;
        /// <summary>Set-up call: the price string and title the store shows for a product.</summary>
        public static void SetProductMetadata(string id, string localizedPriceString, string localizedTitle) => metadata[id] = (localizedPriceString, localizedTitle);
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition { id = id, type = type }); return this; }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product)
            {
                var answer = new GameObject("[StoreAnswer]").AddComponent<Answer>();
                answer.listener = listener; answer.product = product;
                Object.DontDestroyOnLoad(answer.gameObject);
            }
            /// <summary>
            /// Only extension types that Store implements will cast; any other T throws
            /// InvalidCastException.
            /// </summary>
            public T GetExtension<T>() => (T)(object)this;
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }

        /// <summary>Answers a purchase on the second frame after it began, as a store's dialog takes a moment.</summary>
        class Answer : MonoBehaviour
        {
            internal IStoreListener listener;
            internal Product product;
            bool waited;

            void Update()
            {
                if (!waited) { waited = true; return; }
                if (StandardPurchasingModule.PaysForPurchases) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                Destroy(gameObject);
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            foreach (var d in builder.products)
            {
                StandardPurchasingModule.metadata.TryGetValue(d.id, out var m);
                store.products.all.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = m.price ?? "", localizedTitle = m.title ?? "" } });
            }
            // OnInitialized runs before Initialize returns, whereas Unity finishes initialization
            // asynchronously.
            listener.OnInitialized(store, store);
        }
    }
}
