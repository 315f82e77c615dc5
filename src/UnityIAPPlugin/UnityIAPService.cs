/*
 * Wraps Unity IAP. InitializePurchasing records products in the shared settings model and, if the
 * store is not yet initialized, starts store initialization with this object as listener.
 * OnInitialized then stores the controller and extension provider, which IsInitialized checks
 * before a purchase or restore. Purchases complete asynchronously in ProcessPurchase, which
 * notifies subscribers and returns Pending, leaving the transaction open until
 * ConfirmPendingPurchase finishes it. BindComponents must run first, since it fetches the model
 * that InitializePurchasing uses.
 */
using System;
using System.Collections.Generic;
using Zalvelix.Extensions.Events;
using Zalvelix.Seed.Context;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityIAPPlugin
{
    public class UnityIAPService : MonoBehaviour, IStoreListener
    {
        private UnityIAPSettingsModel UnityIAPSettingsModel;
        /// <summary>
        /// Multicast delegate: each added callback runs once per forwarded purchase, and removal
        /// drops one matching subscription.
        /// </summary>
        private Action<PurchaseEventArgs> _processPurchase;

        public void ProcessPurchaseAddListener(Action<PurchaseEventArgs> callback)
        {
            _processPurchase += callback;
        }

        public void ProcessPurchaseRemoveListener(Action<PurchaseEventArgs> callback)
        {
            _processPurchase -= callback;
        }

        public void BindComponents(StandardContext ctx)
        {
            UnityIAPSettingsModel = ctx.InjectionBinder.GetInstance<UnityIAPSettingsModel>();
            // Each binding starts with an empty product list in the shared model.
            UnityIAPSettingsModel.Products.Clear();
        }

        public void InitializePurchasing(List<UnityIAPProduct> products)
        {
            if (UnityIAPSettingsModel.Products == null)
            {
                UnityIAPSettingsModel.Products = new List<UnityIAPProduct>();
            }

            foreach (var product in products)
            {
                // Products already in the model, matched by ProductId, are not added again.
                var existing = UnityIAPSettingsModel.Products.Find(x => x.ProductId == product.ProductId);

                if (existing == null)
                {
                    UnityIAPSettingsModel.Products.Add(product);
                }
            }

            // The model is updated even when the store is already initialized, but only a call
            // made before initialization registers products with the store; later products are
            // recorded in the model only.
            if (IsInitialized())
            {
                Debug.Log("Already initialized");
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


            foreach (var product in products)
            {
                // Each general ProductId maps to its Apple and Google store identifiers;
                // BuyProduct looks products up by the general id.
                builder.AddProduct(product.ProductId, product.ProductType, new IDs
                {
                    { product.AppleStoreIdentifier, AppleAppStore.Name },
                    { product.GoogleStoreIdentifier, GooglePlay.Name }
                });
            }


            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// These are static, so they are shared by every instance and outlive this object; any
        /// instance reports initialized once one has been.
        /// </summary>
        private static IStoreController _StoreController; // The Unity Purchasing system.
        private static IExtensionProvider _StoreExtensionProvider; // The store-specific Purchasing subsystems.

        static Action<bool> agh;

        /// <summary>
        /// Purchased products waiting for confirmation, keyed as ProcessPurchase adds them.
        /// </summary>
        private Dictionary<string, Product> _recepts = new Dictionary<string, Product>();

        public void BuyProduct(UnityIAPProduct iapProduct)
        {
            Debug.Log("OnBuyProductSignal");

            // A missing initialization or an unknown or unavailable product is thrown and caught
            // here, so the caller sees only a log line. On success, only the purchase starts; the
            // outcome arrives later in ProcessPurchase or OnPurchaseFailed.
            try
            {
                if (IsInitialized())
                {
                    Debug.Log("IsInitialized");

                    // ... look up the Product reference with the general product identifier and the Purchasing 
                    // system's products collection.
                    Product product = _StoreController.products.WithID(iapProduct.ProductId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log("product != null && product.availableToPurchase");
                        // Asynchronously purchase the product, which will trigger processPurchase if 
                        // this execution isn't caught and cut short by another OnInitialized.
                        _StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        throw new Exception("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    throw new Exception("Buy Product Failure. Not Initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        private void RestorePurchase()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring goes through the Apple extension, so it runs only on iPhone and macOS
            // players; other platforms only log.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = _StoreExtensionProvider.GetExtension<IAppleExtensions>();

                apple.RestoreTransactions((result) => { Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        private bool IsInitialized()
        {
            return _StoreController != null && _StoreExtensionProvider != null;
        }

        #region IStoreListener implementation

        /// <summary>
        /// On failure the controller stays null, so IsInitialized stays false and later buys only
        /// log.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _StoreController = controller;
            _StoreExtensionProvider = extensions;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        public void ConfirmPendingPurchase(string productId)
        {
            // A key not in the dictionary does nothing. A found key is confirmed and removed, so a
            // repeated call does nothing.
            if (_recepts.ContainsKey(productId))
            {
                Debug.Log("Purchase confirmed");
                _StoreController.ConfirmPendingPurchase(_recepts[productId]);
                _recepts.Remove(productId);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("ProcessPurchase");

            Product p = args.purchasedProduct;
            // A product without a receipt is neither stored nor forwarded to subscribers, yet it
            // is still reported as Pending.
            if (p.hasReceipt)
            {
                // Dictionary.Add throws ArgumentException if this key is already present.
                _recepts.Add(args.purchasedProduct.receipt, args.purchasedProduct);
                _processPurchase?.Invoke(args);
            }
            else
            {
                Debug.LogWarning("Product has no receipt");
            }
            // Pending tells the store to keep the transaction unfinished until the controller's
            // ConfirmPendingPurchase is called with this product.
            return PurchaseProcessingResult.Pending;
        }

        #endregion
    }
}
