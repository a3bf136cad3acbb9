/*
 * A Unity singleton component that is the public entry point for in-app purchases. Instance lazily
 * creates it on a persistent GameObject. Init checks the required handlers and builds a Google
 * Play manager wrapped in IAPManagerDecorator, and purchase or restore calls go down through that
 * decorator. Results come back through the explicit listener implementations, which clear the
 * in-progress flags and raise the matching public events. PurchaseInProgress and RestoreInProgress
 * allow one purchase and one restore at a time, and Inited gates both. After a failed
 * initialization, each failure schedules another attempt two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;


namespace DRARITEC.Purchasing
{
    public class IAPManager : MonoBehaviour, IIAPManager, IInitializationListener, IPurchaseListener, IRestoreListener
    {
        public event Action InitSucceeded;

        public event Action<IProduct> PurchaseCancelled;
        public event Action<IProduct> PurchaseFailed;
        public event Action<IProduct> PurchaseSucceeded;
        public event Action<IProduct> PromoPurchaseStarted;
        public event Action<IProduct> PurchaseRestored;

        public event Action RestoreSucceeded;
        public event Action RestoreFailed;
        public event Action ServiceUnavailable;

        private static IAPManager _instance;
        /// <summary>
        /// Creates the GameObject and component on first access; later calls return the same one.
        /// PurchaseValidator also reaches the manager this way to host its coroutines, so a first
        /// use from there creates it too.
        /// </summary>
        public static IIAPManager Instance
        {
            get
            {
                // Unity's overloaded equality treats a destroyed component as null, so a destroyed
                // instance is replaced by a fresh one here.
                if (_instance == null)
                {
                    GameObject go = new GameObject("IAPManager");
                    _instance = go.AddComponent<IAPManager>();
                }

                return _instance;
            }
        }

        public bool Inited { get; private set; }
        public bool PurchaseInProgress { get; private set; }
        public bool RestoreInProgress { get; private set; }

        private INativeIAPManager _nativeIapManager;
        private ITimeProvider _timeProvider;
        private string _validationAppId;
        private IProduct _productInProgress;
        private ProductInfo[] _productInfos;

        /// <summary>
        /// Unlike Instance, this checks for an existing manager without creating one.
        /// </summary>
        public static bool IsInstanceAlive()
        {
            return _instance != null;
        }
        
        public void Awake()
        {
            // Keeps the manager's GameObject, and the coroutines it hosts, alive across scene
            // loads.
            DontDestroyOnLoad(this);
        }

        public void Init(string validationAppId, params ProductInfo[] productInfos)
        {
            Init(validationAppId, new DefaultTimeProvider(), productInfos);
        }
        
        /// <summary>
        /// The three purchase handlers must be subscribed before calling. Restore handlers are
        /// checked later, in RestorePurchases, and PromoPurchaseStarted only when that callback
        /// arrives. Init returns before initialization completes; Inited becomes true in the
        /// InitSucceeded listener callback.
        /// </summary>
        public void Init(string validationAppId, ITimeProvider timeProvider, params ProductInfo[] productInfos)
        {
            if (PurchaseSucceeded == null)
            {
                throw new IAPException("PurchaseSucceeded event can not be null");
            }

            if (PurchaseCancelled == null)
            {
                throw new IAPException("PurchaseCancelled event can not be null");
            }

            if (PurchaseFailed == null)
            {
                throw new IAPException("PurchaseFailed event can not be null");
            }

            _validationAppId = validationAppId;
            _timeProvider = timeProvider;
            // Kept in fields so that a retry after a failed initialization rebuilds the native
            // managers with the same inputs.
            _productInfos = productInfos;
            PerformInitialization();
        }

        /// <summary>
        /// Each call creates a new Google Play manager and decorator and replaces the previous
        /// ones. The service-unavailable subscription is made on the new inner manager each time.
        /// </summary>
        private void PerformInitialization()
        {
            var googlePlayIapManager = new GooglePlayIAPManager();
            googlePlayIapManager.ServiceUnavailable += OnServiceUnavailable;

            _nativeIapManager = new IAPManagerDecorator(_validationAppId, googlePlayIapManager);
            // This component is passed as both initialization and purchase listener, and the
            // decorator reports back through those interfaces.
            _nativeIapManager.Init(_timeProvider, this, this, _productInfos);
        }

        /// <summary>
        /// Throws rather than queuing, so callers must wait for Inited and for the previous
        /// purchase to finish. The flag set below is cleared only by the cancelled, failed or
        /// succeeded callbacks.
        /// </summary>
        public void LaunchPurchase(IProduct product)
        {
            Debug.Log($"[IAP] Starting purchase product {product}");

            if (!Inited)
            {
                throw new IAPException("IAP is not initialized");
            }

            if (PurchaseInProgress)
            {
                throw new IAPException("Purchase already in progress");
            }

            if (!product.CanBePurchased)
            {
                throw new IAPException("Product can't be purchased");
            }

            PurchaseInProgress = true;
            _productInProgress = product;
            Debug.Log($"[IAP] Initiating purchase for {product.Id}...");
            _nativeIapManager.LaunchPurchase(product);
        }

        /// <summary>
        /// Restore handlers are checked here, not in Init, so they only need to be subscribed
        /// before a restore starts. RestoreInProgress is cleared only by the RestoreSucceeded or
        /// RestoreFailed callback.
        /// </summary>
        public void RestorePurchases()
        {
            if (!Inited)
            {
                throw new IAPException("IAP is not initialized");
            }

            if (RestoreInProgress)
            {
                throw new IAPException("Restore already in progress");
            }

            if (PurchaseRestored == null)
            {
                throw new IAPException("PurchaseRestored event can not be null");
            }

            if (RestoreSucceeded == null)
            {
                throw new IAPException("RestoreSucceeded event can not be null");
            }

            if (RestoreFailed == null)
            {
                throw new IAPException("RestoreFailed event can not be null");
            }

            Debug.Log("[IAP] Restoring purchases...");
            RestoreInProgress = true;
            _nativeIapManager.RestorePurchases(this);
        }

        /// <summary>
        /// Returns the decorator's cached products; purchase calls expect products from this list.
        /// Requires Init to have run, because the native manager is created there.
        /// </summary>
        public IEnumerable<IProduct> GetProducts()
        {
            return _nativeIapManager.GetProducts();
        }

        public IEnumerable<IProduct> GetStartedPromoPurchases()
        {
            return _nativeIapManager.GetStartedPromoPurchases();
        }

        /// <summary>
        /// Skips the Inited and CanBePurchased checks that LaunchPurchase makes. Completion arrives
        /// through the same purchase callbacks, which clear PurchaseInProgress.
        /// </summary>
        public void ContinuePromoPurchase(IProduct product)
        {
            if (PurchaseInProgress)
            {
                throw new IAPException("Purchase already in progress");
            }

            PurchaseInProgress = true;
            _productInProgress = product;
            _nativeIapManager.ContinuePromoPurchase(product);
        }

        public void CancelPromoPurchase(IProduct product)
        {
            _nativeIapManager.CancelPromoPurchase(product);
        }

        /// <summary>
        /// Inited is set before the event is raised, so a handler can launch a purchase
        /// immediately.
        /// </summary>
        void IInitializationListener.InitSucceeded()
        {
            Inited = true;
            if (InitSucceeded != null)
            {
                InitSucceeded();
            }
        }

        /// <summary>
        /// A failed initialization is retried instead of being reported; no public event is raised
        /// for it.
        /// </summary>
        void IInitializationListener.InitFailed()
        {
            StartCoroutine(WaitForASecondsAndReinit());
        }

        /// <summary>
        /// Waits two seconds, then rebuilds the native managers. If that attempt also fails,
        /// another retry is scheduled, so attempts continue until one succeeds.
        /// </summary>
        private IEnumerator WaitForASecondsAndReinit()
        {
            yield return new WaitForSeconds(2.0f);
            PerformInitialization();
        }

        /// <summary>
        /// The flag is cleared before the event so a handler can start a new purchase. When no
        /// handler is subscribed, the exception is thrown after the flag is already cleared.
        /// </summary>
        void IPurchaseListener.PurchaseCancelled(IProduct product)
        {
            Debug.Log($"[IAP] PurchaseCancelled {product.Id}");
            PurchaseInProgress = false;
            if (PurchaseCancelled != null)
            {
                PurchaseCancelled(product);
            }
            else
            {
                throw new IAPException("PurchaseCancelled event can not be null");
            }
        }

        void IPurchaseListener.PurchaseFailed(IProduct product)
        {
            Debug.Log($"[IAP] PurchaseFailed {product.Id}");
            PurchaseInProgress = false;
            if (PurchaseFailed != null)
            {
                PurchaseFailed(product);
            }
            else
            {
                throw new IAPException("PurchaseFailed event can not be null");
            }
        }

        /// <summary>
        /// FinishPurchase runs before the event, so the store transaction is completed first. For a
        /// consumable, the decorator also resets the cached flag then, so handlers see IsPurchased
        /// as false.
        /// </summary>
        void IPurchaseListener.PurchaseSucceeded(IProduct product)
        {
            Debug.Log($"[IAP] PurchaseSucceeded {product.Id}");
            
            PurchaseInProgress = false;
            _nativeIapManager.FinishPurchase(product);
            if (PurchaseSucceeded != null)
            {
                PurchaseSucceeded(product);
            }
            else
            {
                throw new IAPException("PurchaseSucceeded event can not be null");
            }
        }

        /// <summary>
        /// Does not touch PurchaseInProgress; that flag is set only when ContinuePromoPurchase is
        /// called.
        /// </summary>
        void IPurchaseListener.PromoPurchaseStarted(IProduct product)
        {
            Debug.Log($"[IAP] PromoPurchaseStarted {product.Id}");
            if (PromoPurchaseStarted != null)
            {
                PromoPurchaseStarted(product);
            }
            else
            {
                throw new IAPException("PromoPurchaseStarted event can not be null");
            }
        }
        
        /// <summary>
        /// Each restored product is finished with the store before its event is raised.
        /// RestoreInProgress stays set until the final RestoreSucceeded or RestoreFailed callback.
        /// </summary>
        void IRestoreListener.PurchaseRestored(IProduct product)
        {
            Debug.Log($"[IAP] PurchaseRestored {product.Id}");
            _nativeIapManager.FinishPurchase(product);
            
            
            if (PurchaseRestored != null)
            {
                PurchaseRestored(product);
            }
            else
            {
                throw new IAPException("PurchaseRestored event can not be null");
            }
        }

        void IRestoreListener.RestoreSucceeded()
        {
            Debug.Log("[IAP] RestoreSucceeded");
            RestoreInProgress = false;
            if (RestoreSucceeded != null)
            {
                RestoreSucceeded();
            }
            else
            {
                throw new IAPException("RestoreSucceeded event can not be null");
            }
        }

        void IRestoreListener.RestoreFailed()
        {
            Debug.Log("[IAP] RestoreFailed");
            RestoreInProgress = false;
            if (RestoreFailed != null)
            {
                RestoreFailed();
            }
            else
            {
                throw new IAPException("RestoreFailed event can not be null");
            }
        }
        
        /// <summary>
        /// Relays the inner Google Play manager's signal. Unlike the other events, having no
        /// handler here is allowed.
        /// </summary>
        private void OnServiceUnavailable()
        {
            if (ServiceUnavailable != null)
            {
                ServiceUnavailable();
            }
        }
    }
}
