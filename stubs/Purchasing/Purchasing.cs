// Stand-in for Unity IAP (the app store's billing) in the headless build. It initialises with the products it
// is given; every purchase answers unpaid, as a failure. Only a test's own call (Store.PayNextPurchase) may make
// a purchase go through, and then the receipt still has to pass the app's own check.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        /// <summary>
        /// Metadata here stays fixed at empty title, description and price string, a price of zero
        /// and USD; Unity IAP fills these from the store's product listing.
        /// </summary>
        public string isoCurrencyCode { get; internal set; } = "USD";
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; } = true;
        public string transactionID { get; internal set; } = "";
        public string receipt { get; internal set; } = "";
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers on the next frame, with the products it was given.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.definitions)
                store.products.list.Add(new Product { definition = d });
            Engine.RunOnMainThread(() =>
            {
                if (store.products.list.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>The store: it knows no payment, so a purchase fails as declined unless a test has paid for it.</summary>
    public class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static string paidReceipt;
        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();
        internal Store(IStoreListener listener) { this.listener = listener; }

        /// <summary>A test's own call: the next purchase goes through with this receipt.</summary>
        public static void PayNextPurchase(string receipt) { paidReceipt = receipt; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            string receipt = paidReceipt;
            paidReceipt = null;
            Engine.RunOnMainThread(() =>
            {
                if (product == null) return;
                if (receipt == null) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.receipt = receipt;
                product.transactionID = Guid.NewGuid().ToString("N");
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            });
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        /// <summary>
        /// The callback is ignored and never called in this stub; on Apple's store Unity IAP calls
        /// it when a purchase is deferred, as with Ask to Buy.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
    }
}


namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    /// <summary>Checks a receipt's signature against the app's store keys; with no key nothing can be verified.</summary>
    public class CrossPlatformValidator
    {
        readonly byte[] googleKey, appleKey;
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            googleKey = googlePublicKey ?? new byte[0];
            appleKey = appleRootCert ?? new byte[0];
        }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            // Every receipt throws here, even when keys are given; Unity IAP's validator checks
            // the signature and, when it matches, returns the receipts it parsed instead of
            // throwing.
            if (googleKey.Length == 0 && appleKey.Length == 0) throw new IAPSecurityException("no store key to verify the receipt");
            throw new IAPSecurityException("the receipt's signature is not the store's");
        }
    }
}
