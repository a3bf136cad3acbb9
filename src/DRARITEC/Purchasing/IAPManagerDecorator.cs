/*
 * Sits between IAPManager and the platform manager, mapping store products onto a fixed set of
 * CachedProduct objects and adding server validation and saving. Init builds one CachedProduct per
 * ProductInfo, marks those listed in PlayerPrefs as purchased, then starts the inner manager with
 * itself as listener. Purchases must pass a ping before reaching the store. Each reported purchase
 * is validated before the outer listener hears of success, and validated non-consumables are saved
 * as a semicolon-separated id list. Restore completion is withheld until the inner restore has
 * ended and every pending validation has returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


namespace DRARITEC.Purchasing
{
    internal class IAPManagerDecorator : INativeIAPManager, IPurchaseListener, IRestoreListener, IInitializationListener
    {
        /// <summary>
        /// Ключ для сохранения покупок в PlayerPrefs
        /// </summary>
        private const string Key = "InAppPurchases";

        /// <summary>
        /// Records how the inner restore ended, so completion can be reported once both it and the
        /// pending validations are done.
        /// </summary>
        private enum RestoreState
        {
            NotStarted,
            InProgress,
            Succeeded,
            Failed,
        }

        public event Action ServiceUnavailable;

        private readonly PurchaseValidator _validator;
        /// <summary>
        /// Holds native products from a restore whose validation has not returned yet. While the
        /// list is non-empty, restore completion is held back and a new restore is refused.
        /// </summary>
        private readonly List<IProduct> _purchasesToValidate = new List<IProduct>();

        private readonly INativeIAPManager _iapManager;
        private IPurchaseListener _purchaseListener;
        private IRestoreListener _restoreListener;
        private IInitializationListener _initListener;
        private RestoreState _restoreState;
        /// <summary>
        /// Fixed at Init, one entry per ProductInfo. Lookups by id take the first match, so with a
        /// duplicated id the later entries are never found.
        /// </summary>
        private CachedProduct[] _products;

        public IAPManagerDecorator(string validationAppId, INativeIAPManager manager)
        {
            _validator = new PurchaseValidator(validationAppId);
            _iapManager = manager;
        }

        /// <summary>
        /// Products are created and loaded from PlayerPrefs before the inner manager starts, so
        /// saved non-consumables already report purchased. The inner manager gets this decorator as
        /// listener, not the caller's listeners.
        /// </summary>
        void INativeIAPManager.Init(ITimeProvider timeProvider, IInitializationListener initListener, IPurchaseListener purchaseListener, IEnumerable<ProductInfo> productInfos)
        {
            _purchaseListener = purchaseListener;
            _initListener = initListener;
            CreateProducts(productInfos.ToArray());
            LoadPurchases();
            _iapManager.Init(timeProvider, this, this, productInfos);
        }

        IEnumerable<IProduct> INativeIAPManager.GetProducts()
        {
            return _products;
        }

        /// <summary>
        /// The product must be a CachedProduct, because it is cast before its NativeProduct is
        /// handed to the store. If the ping fails, the purchase is reported as failed without
        /// reaching the store.
        /// </summary>
        void INativeIAPManager.LaunchPurchase(IProduct product)
        {
            _validator.Ping((success) =>
            {
                if (!success)
                {
                    Debug.Log($"Purchase failed during validation {product.Id}");

                    _purchaseListener?.PurchaseFailed(product);
                    return;
                }

                CachedProduct cachedProduct = (CachedProduct)product;
                _iapManager.LaunchPurchase(cachedProduct.NativeProduct);
            });
        }
        
        void INativeIAPManager.RestorePurchases(IRestoreListener listener)
        {
            // Also refuses while restored purchases from an earlier run are still awaiting
            // validation.
            if (_restoreState == RestoreState.InProgress || _purchasesToValidate.Any())
            {
                throw new IAPException("Restore already started");
            }

            _restoreState = RestoreState.InProgress;
            _restoreListener = listener;
            _iapManager.RestorePurchases(this);
        }

        /// <summary>
        /// Maps each native product to the cached one with the same id; an id that is not
        /// configured comes through as null.
        /// </summary>
        IEnumerable<IProduct> INativeIAPManager.GetStartedPromoPurchases()
        {
            return _iapManager.GetStartedPromoPurchases()
                .Select((p) => p.Id)
                .Select((id) => GetProductById(id))
                .Cast<IProduct>();
        }

        void INativeIAPManager.ContinuePromoPurchase(IProduct product)
        {
            CachedProduct cachedProduct = (CachedProduct)product;
            _iapManager.ContinuePromoPurchase(cachedProduct.NativeProduct);
        }

        void INativeIAPManager.CancelPromoPurchase(IProduct product)
        {
            CachedProduct cachedProduct = (CachedProduct)product;
            _iapManager.CancelPromoPurchase(cachedProduct.NativeProduct);
        }

        /// <summary>
        /// Only consumables are reset, and only in memory. Nothing is saved here, and SavePurchases
        /// skips consumables anyway.
        /// </summary>
        void INativeIAPManager.FinishPurchase(IProduct product)
        {
            CachedProduct cachedProduct = (CachedProduct)product;
            _iapManager.FinishPurchase(cachedProduct.NativeProduct);

            if (cachedProduct.ProductType == ProductType.Consumable)
            {
                cachedProduct.IsPurchased = false;
            }
        }

        /// <summary>
        /// Attaches each store product to its cached product by id and skips store products that
        /// are not configured. A purchase the store reports but the cache lacks is validated
        /// asynchronously, so its result arrives after InitSucceeded has already been passed on.
        /// </summary>
        void IInitializationListener.InitSucceeded()
        {
            var nativeProducts = _iapManager.GetProducts();
            foreach (var nativeProduct in nativeProducts)
            {
                var product = GetProductById(nativeProduct.Id);
                if (product == null)
                {
                    Debug.LogWarning($"[IAP] Product not found: {nativeProduct.Id}");
                    continue;
                }

                product.NativeProduct = nativeProduct;

                if (!product.IsPurchased && nativeProduct.IsPurchased)
                {
                    ValidatePurchase(nativeProduct);
                }
            }

            // Saves at once using the combined flag. For example, a saved non-consumable whose
            // store product now reports not purchased reads false and is dropped from the saved
            // list.
            SavePurchases();
            _initListener.InitSucceeded();
        }

        void IInitializationListener.InitFailed()
        {
            _initListener.InitFailed();
        }

        /// <summary>
        /// Each native product is swapped for the cached one with the same id before it reaches the
        /// outer listener.
        /// </summary>
        void IPurchaseListener.PurchaseCancelled(IProduct product)
        {
            _purchaseListener.PurchaseCancelled(GetProductById(product.Id));
        }

        void IPurchaseListener.PurchaseFailed(IProduct product)
        {
            _purchaseListener.PurchaseFailed(GetProductById(product.Id));
        }

        /// <summary>
        /// Success is not passed on directly. The outer listener hears of it only after validation,
        /// through SaveCashedPurchase, or as a failure if validation fails.
        /// </summary>
        void IPurchaseListener.PurchaseSucceeded(IProduct nativeProduct)
        {
            ValidatePurchase(nativeProduct);
        }

        void IPurchaseListener.PromoPurchaseStarted(IProduct product)
        {
            _purchaseListener.PromoPurchaseStarted(GetProductById(product.Id));
        }

        /// <summary>
        /// Products the store reports as not purchased are ignored and don't hold back completion.
        /// Each purchased one stays pending until its validation returns. A failed validation is
        /// dropped with no callback for that product.
        /// </summary>
        void IRestoreListener.PurchaseRestored(IProduct nativeProduct)
        {
            Debug.Log("Decorator: purchase restored: " + nativeProduct);
            if (!nativeProduct.IsPurchased)
            {
                return;
            }

            _purchasesToValidate.Add(nativeProduct);
            _validator.ValidatePurchase(nativeProduct, (success) =>
            {
                _purchasesToValidate.Remove(nativeProduct);

                if (success)
                {
                    var cachedProduct = GetProductById(nativeProduct.Id);
                    cachedProduct.IsPurchased = true;
                    SavePurchases();
                    _restoreListener.PurchaseRestored(cachedProduct);
                }

                // Runs after every validation, so the last one to return can report completion if
                // the inner restore has already ended.
                TryToNotifyRestoreFinished();
            });
        }

        void IRestoreListener.RestoreSucceeded()
        {
            _restoreState = RestoreState.Succeeded;
            TryToNotifyRestoreFinished();
        }

        void IRestoreListener.RestoreFailed()
        {
            _restoreState = RestoreState.Failed;
            TryToNotifyRestoreFinished();
        }

        /// <summary>
        /// Does nothing while validations are pending or the state is NotStarted or InProgress. For
        /// example, if the inner restore ends with two validations pending, RestoreSucceeded only
        /// records the state. The first validation to return still sees one pending, and the second
        /// one triggers the report.
        /// </summary>
        private void TryToNotifyRestoreFinished()
        {
            if (_purchasesToValidate.Any())
            {
                return;
            }

            if (_restoreState == RestoreState.Succeeded)
            {
                _restoreListener.RestoreSucceeded();
                return;
            }

            if (_restoreState == RestoreState.Failed)
            {
                _restoreListener.RestoreFailed();
                return;
            }
        }

        private void CreateProducts(ProductInfo[] productInfos)
        {
            _products = new CachedProduct[productInfos.Length];
            for (int i = 0; i < productInfos.Length; i++)
            {
                _products[i] = new CachedProduct(productInfos[i].Id, productInfos[i].ProductType);
            }
        }
        
        /// <summary>
        /// Used both for new purchases and for purchases found at init, so a purchase found at init
        /// also reaches the outer listener as a success. On failure, the cached product is reported
        /// as failed.
        /// </summary>
        private void ValidatePurchase(IProduct nativeProduct)
        {
            _validator.ValidatePurchase(nativeProduct, (success) =>
            {
                CachedProduct product = GetProductById(nativeProduct.Id);
                if (success)
                {
                    Debug.Log($"[IAP] Validation is passed for product {nativeProduct.Id}");
                    SaveCashedPurchase(product);
                }
                else
                {
                    Debug.Log($"[IAP] Validation is failed for product {nativeProduct.Id}");
                    _purchaseListener.PurchaseFailed(product);
                }
            });
        }

        /// <summary>
        /// The flag is set before notifying, so listeners see the product as purchased. For a
        /// consumable, the outer listener finishes the purchase and clears the flag before the save
        /// runs, and the save skips consumables either way.
        /// </summary>
        private void SaveCashedPurchase(CachedProduct product)
        {
            product.IsPurchased = true;
            _purchaseListener.PurchaseSucceeded(product);
            SavePurchases();
        }

        private CachedProduct GetProductById(string productId)
        {
            return _products.FirstOrDefault((p) => p.Id == productId);
        }

        /// <summary>
        /// Rewrites the full set each time and replaces whatever was stored. For example, purchased
        /// non-consumables A and B give "A;B;".
        /// </summary>
        private void SavePurchases()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CachedProduct product in _products)
            {
                if (product.ProductType == ProductType.Consumable || !product.IsPurchased)
                {
                    continue;
                }
                
                sb.Append(product.Id).Append(";");
            }

            PlayerPrefs.SetString(Key, sb.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Splitting drops the empty entry after the trailing semicolon. Saved ids that are no
        /// longer configured are logged and ignored.
        /// </summary>
        private void LoadPurchases()
        {
            string purchasedProducts = PlayerPrefs.GetString(Key, string.Empty);
            if (string.IsNullOrEmpty(purchasedProducts))
            {
                return;
            }

            var purchasedList = purchasedProducts.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < purchasedList.Length; i++)
            {
                var id = purchasedList[i];
                var product = _products.FirstOrDefault((p) => p.Id == id);
                if (product == null)
                {
                    Debug.Log($"[IAP] Product \"{id}\" not found");
                    continue;
                }

                product.IsPurchased = true;
            }
        }
    }
}
