using System;
using System.Collections.Generic;
using Battleships.Shops;
using UnityEngine;
using UnityEngine.Purchasing;
using static Battleships.Shops.Shop;

namespace Assets.Scripts
{
    /// <summary>
    /// In-app purchases through Unity IAP. A paid product is first saved on the game's server with its receipt; only
    /// when the server accepts it is the purchase completed and confirmed to the store.
    /// </summary>
    public class Purchaser : MonoBehaviour, IAP, IStoreListener
    {
        private IStoreController controller;
        private Action<string, string, Action<bool>> onSaveProductServer;
        private Action<string> onComplete;
        private Action<string> onFail;

        public Dictionary<string, Price> Prices { get; } = new Dictionary<string, Price>();
        public bool IsProcessing { get; private set; }

        public void InitializePurchasing(List<string> idProducts, Action<string, string, Action<bool>> onSaveProductServer)
        {
            this.onSaveProductServer = onSaveProductServer;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            idProducts.ForEach(id => builder.AddProduct(id, ProductType.Consumable));
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// onComplete gets the product id, onFail the reason.
        /// </summary>
        public void BuyProductID(string idProduct, Action<string> onComplete, Action<string> onFail)
        {
            Product product = controller?.products.WithID(idProduct);
            if (product == null || !product.availableToPurchase)
            {
                onFail?.Invoke("ProductUnavailable");
                return;
            }
            this.onComplete = onComplete;
            this.onFail = onFail;
            IsProcessing = true;
            controller.InitiatePurchase(product);
        }

        /// <summary>
        /// Prices are kept for the products the store has priced.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            foreach (var p in controller.products.all)
                if (!string.IsNullOrEmpty(p.metadata.isoCurrencyCode))
                    Prices[p.definition.id] = new Price { amount = p.metadata.localizedPrice, currency = p.metadata.isoCurrencyCode };
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchasing initialize failed: " + error);
        }

        /// <summary>
        /// Stays pending until the server has saved the receipt; the store hands an unconfirmed purchase over again at
        /// the next start.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Product product = e.purchasedProduct;
            onSaveProductServer(product.definition.id, product.receipt, saved =>
            {
                IsProcessing = false;
                if (saved)
                {
                    controller.ConfirmPendingPurchase(product);
                    onComplete?.Invoke(product.definition.id);
                }
                else
                    onFail?.Invoke("NotSaved");
            });
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            IsProcessing = false;
            onFail?.Invoke(reason.ToString());
        }
    }
}
