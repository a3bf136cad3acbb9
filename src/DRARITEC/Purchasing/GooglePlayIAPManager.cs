/*
 * Init stores the listeners and product infos, creates the Java billing object with a wrapper
 * around this instance and starts the connection. When setup finishes, the infos are sent to load
 * store details; those details become the product list, owned purchases are marked, and init
 * succeeds. Purchases reported later either complete the launched purchase or are held as promo
 * purchases. FinishPurchase consumes or acknowledges by token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// Google Play store backend over the Java billing plugin. The plugin answers through the
    /// listener wrappers; a purchase that arrives while no purchase of that product was launched is a
    /// store-initiated (promo) purchase and waits for the game to continue or cancel it.
    /// </summary>
    internal class GooglePlayIAPManager : INativeIAPManager, IBillingFlowListener, ISkuDetailsResponseListener
    {
        private const string BillingClassName = "com.example.billing.GooglePlayBilling";

        public event Action ServiceUnavailable;

        /// <summary>
        /// Promo purchases that have been reported but not yet continued or cancelled by the game.
        /// </summary>
        private readonly List<IProduct> _startedPromoPurchases = new List<IProduct>();
        private AndroidJavaObject _billing;
        private IInitializationListener _initListener;
        private IPurchaseListener _purchaseListener;
        private ProductInfo[] _productInfos;
        /// <summary>
        /// Null until store details load; until then GetProducts returns an empty sequence and
        /// MarkPurchased skips every purchase as unknown.
        /// </summary>
        private List<EditorProduct> _products;
        /// <summary>
        /// The one purchase launched by the game; a new launch replaces it, and a cancel, a failure
        /// or a matching update clears it.
        /// </summary>
        private IProduct _productInProgress;

        public void Init(ITimeProvider timeProvider, IInitializationListener initListener, IPurchaseListener purchaseListener,
            IEnumerable<ProductInfo> productInfos)
        {
            _initListener = initListener;
            _purchaseListener = purchaseListener;
            _productInfos = productInfos.ToArray();
            _billing = new AndroidJavaObject(BillingClassName, new BillingFlowListenerUnityWrapper(this));
            _billing.Call("startConnection");
        }

        public IEnumerable<IProduct> GetProducts()
        {
            return _products ?? Enumerable.Empty<IProduct>();
        }

        public void LaunchPurchase(IProduct product)
        {
            _productInProgress = product;
            _billing.Call("launchBillingFlow", product.Id, GetSkuType(product.ProductType));
        }

        public void RestorePurchases(IRestoreListener listener)
        {
            // Restore runs queryPurchases again, so products are marked owned before the listener
            // hears about them.
            var purchases = QueryPurchases();
            if (purchases == null)
            {
                listener.RestoreFailed();
                return;
            }

            foreach (var product in purchases)
            {
                listener.PurchaseRestored(product);
            }

            listener.RestoreSucceeded();
        }

        public IEnumerable<IProduct> GetStartedPromoPurchases()
        {
            return _startedPromoPurchases.ToArray();
        }

        public void ContinuePromoPurchase(IProduct product)
        {
            // Continuing hands the held product to the purchase listener as an ordinary success.
            // Cancelling only drops it, and the product stays marked purchased with its token.
            _startedPromoPurchases.Remove(product);
            _purchaseListener.PurchaseSucceeded(product);
        }

        public void CancelPromoPurchase(IProduct product)
        {
            _startedPromoPurchases.Remove(product);
        }

        public void FinishPurchase(IProduct product)
        {
            // Consumables are consumed, and OnConsumeFinished then clears their ownership; other
            // types are acknowledged and stay owned.
            _billing.Call(product.ProductType == ProductType.Consumable ? "consumeAsync" : "acknowledgePurchase", product.PurchaseToken);
        }

        public void OnServiceUnavailable()
        {
            ServiceUnavailable?.Invoke();
            // Unavailability before the products load fails initialization; after that it only
            // raises ServiceUnavailable.
            if (_products == null)
            {
                _initListener.InitFailed();
            }
        }

        public void OnUserCanceledPurchase()
        {
            // The in-progress product is handed back and cleared; it is null when no purchase was
            // launched.
            _purchaseListener.PurchaseCancelled(TakeProductInProgress());
        }

        public void OnPurchaseFailed()
        {
            _purchaseListener.PurchaseFailed(TakeProductInProgress());
        }

        public void OnConsumeFailed()
        {
            Debug.LogWarning("[IAP] Consume failed");
        }

        public void OnBillingClientSetupFinished()
        {
            // string.Join uses each ProductInfo's ToString, so two infos a and b give "[a,b]".
            var productsJson = "[" + string.Join(",", _productInfos) + "]";
            _billing.Call("querySkuDetails", productsJson, new SkuDetailsResponseListenerUnityWrapper(this));
        }

        public void OnUserCanceledConsume()
        {
            Debug.LogWarning("[IAP] Consume cancelled");
        }

        public void OnConsumeFinished(string token)
        {
            // Every product holding the consumed token is reset to not purchased with no token.
            foreach (var product in _products.Where(p => p.PurchaseToken == token))
            {
                product.IsPurchased = false;
                product.PurchaseToken = null;
            }
        }

        public void OnPurchasesUpdated(List<Purchase> purchases)
        {
            // Example: with product A launched, an update listing A and B completes A's purchase
            // and clears the launch, while B is held and reported as a promo purchase.
            foreach (var product in MarkPurchased(purchases))
            {
                if (_productInProgress != null && _productInProgress.Id == product.Id)
                {
                    _productInProgress = null;
                    _purchaseListener.PurchaseSucceeded(product);
                    continue;
                }

                _startedPromoPurchases.Add(product);
                _purchaseListener.PromoPurchaseStarted(product);
            }
        }

        public void OnSkuDetailsSuccessfullyLoaded(List<SkuDetails> skuDetailsList)
        {
            // Only details whose id is among the configured infos become products, taking the type
            // from the first info with that id; e.g. PriceAmountMicros 1990000 gives a Price of
            // 1.99.
            _products = skuDetailsList
                .Where(d => _productInfos.Any(i => i.Id == d.ProductId))
                .Select(d => new EditorProduct(d.ProductId, _productInfos.First(i => i.Id == d.ProductId).ProductType)
                {
                    CanBePurchased = true,
                    LocalizedTitle = d.Title,
                    LocalizedDescription = d.Description,
                    LocalizedPrice = d.Price,
                    Currency = d.PriceCurrencyCode,
                    Price = d.PriceAmountMicros / 1000000f,
                })
                .ToList();

            // Ownership is marked before init is reported, so listeners see products already
            // bought as purchased.
            QueryPurchases();
            _initListener.InitSucceeded();
        }

        public void OnSkuDetailsRequestFailed()
        {
            _initListener.InitFailed();
        }

        /// <summary>
        /// Marks the products the store lists as owned; null when the store can't be asked.
        /// </summary>
        private List<EditorProduct> QueryPurchases()
        {
            var json = _billing.Call<string>("queryPurchases");
            return json == null ? null : MarkPurchased(JsonConvert.DeserializeObject<List<Purchase>>(json));
        }

        private List<EditorProduct> MarkPurchased(List<Purchase> purchases)
        {
            var owned = new List<EditorProduct>();
            foreach (var purchase in purchases)
            {
                var product = _products?.FirstOrDefault(p => p.Id == purchase.ProductId);
                if (product == null)
                {
                    Debug.LogWarning($"[IAP] Purchase of an unknown product: {purchase.ProductId}");
                    continue;
                }

                product.IsPurchased = true;
                product.PurchaseToken = purchase.PurchaseToken;
                owned.Add(product);
            }

            return owned;
        }

        private IProduct TakeProductInProgress()
        {
            var product = _productInProgress;
            _productInProgress = null;
            return product;
        }

        private static string GetSkuType(ProductType productType)
        {
            // Any type other than a subscription, consumables included, is launched as an in-app
            // type; the string passed to Java is the Description attribute on the chosen SkuType
            // field.
            var skuType = productType == ProductType.Subscription ? SkuType.Subscription : SkuType.Inap;
            var field = typeof(SkuType).GetField(skuType.ToString());
            return ((DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute))).Description;
        }
    }
}
