// Stand-in for Unity IAP (billing: UnityEngine.Purchasing): a store that initialises with the configured products and declines every purchase; only a test's own FakeStore.PayNextPurchases makes it pay.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>
        /// Returns a new module on every call, whereas Unity IAP hands out one shared instance.
        /// </summary>
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    // Store name -> the product's id in that store.
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_ids[s] = id; }
        public IEnumerator GetEnumerator() => m_ids.GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The type argument is dropped, and ProductDefinition keeps no type here, whereas Unity
        /// IAP stores the type on the product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // This store is Google Play: a product's store id is its Google Play id when one is given.
            m_products.Add(new ProductDefinition { m_id = id, storeSpecificId = storeIDs != null && storeIDs.m_ids.TryGetValue(GooglePlay.Name, out var s) && !string.IsNullOrEmpty(s) ? s : id });
            return this;
        }
    }

    public class ProductDefinition
    {
        internal string m_id;
        public string storeSpecificId { get; internal set; }
    }

    // No price is configured by the code, so the placeholder price is 0 USD.
    public class ProductMetadata
    {
        public string isoCurrencyCode => "USD";
        public decimal localizedPrice => 0m;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, while Unity IAP reports whatever the store said about the
        /// product.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt => receipt != null;
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_all = new List<Product>();
        public Product WithID(string id) => m_all.Find(p => p.definition.m_id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
    }

    public static class UnityPurchasing
    {
        // Answers on a later frame, as the store's own initialisation does.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore.Store(listener);
            foreach (var d in builder.m_products) store.products.m_all.Add(new Product { definition = d });
            PlayerLoop.Post(() =>
            {
                if (store.products.m_all.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    public static class FakeStore
    {
        // Only a test sets this: while true, purchases are paid and get a Google Play receipt.
        public static bool PayNextPurchases;
        // Receipts handed to ProcessPurchase that are not confirmed yet.
        public static readonly List<string> Pending = new List<string>();
        static readonly HashSet<string> s_issued = new HashSet<string>();

        internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener m_listener;
            internal Store(IStoreListener listener) { m_listener = listener; }
            public ProductCollection products { get; } = new ProductCollection();
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            // Nothing to restore: every product is consumable.
            public void RestoreTransactions(Action<bool> callback) => PlayerLoop.Post(() => callback(true));
            public void ConfirmPendingPurchase(Product product) => Pending.Remove(product.receipt);

            public void InitiatePurchase(Product product)
            {
                if (!PayNextPurchases)
                {
                    PlayerLoop.Post(() => m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                    return;
                }
                // Unity's receipt {Store, TransactionID, Payload}; the Google Play payload {json, signature}; json is the purchase.
                var order = "GPA." + Guid.NewGuid().ToString("N");
                var json = JsonConvert.SerializeObject(new
                {
                    orderId = order, packageName = Application.bundleIdentifier, productId = product.definition.storeSpecificId,
                    purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseState = 0, purchaseToken = Guid.NewGuid().ToString("N")
                });
                var payload = JsonConvert.SerializeObject(new { json, signature = "stand-in:" + order });
                var receipt = JsonConvert.SerializeObject(new { Store = GooglePlay.Name, TransactionID = order, Payload = payload });
                lock (s_issued) { s_issued.Add(json); s_issued.Add(receipt); }
                PlayFab.PlayFabBackEnd.IsIssuedReceipt = r => { lock (s_issued) return r != null && s_issued.Contains(r); };
                // A receipt left in Pending after ProcessPurchase answers Pending stays there
                // until ConfirmPendingPurchase, and a later Initialize never hands it to
                // ProcessPurchase again, unlike Unity IAP, which delivers unfinished purchases
                // again once the store has initialised.
                PlayerLoop.Post(() =>
                {
                    product.receipt = receipt;
                    Pending.Add(receipt);
                    if (m_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) Pending.Remove(receipt);
                });
            }
        }
    }

    /// <summary>
    /// These events are never raised and the button starts no purchase, unlike Unity IAP's
    /// IAPButton, which buys its configured product when clicked and reports through these events.
    /// </summary>
    public class IAPButton : MonoBehaviour
    {
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();
    }
}
