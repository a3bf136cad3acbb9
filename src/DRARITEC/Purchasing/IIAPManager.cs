/*
 * Public in-app purchase manager. Init takes a validation app id and product infos, optionally
 * with a time provider. Products are listed and purchases launched through it, and outcomes arrive
 * as events. Inited, PurchaseInProgress and RestoreInProgress report its state. Restores and promo
 * purchases, which can be continued or cancelled, have their own methods and events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Purchasing
{
    public interface IIAPManager
    {
        event Action InitSucceeded;
        
        event Action<IProduct> PurchaseCancelled;
        event Action<IProduct> PurchaseFailed;
        event Action<IProduct> PurchaseSucceeded;
        event Action<IProduct> PromoPurchaseStarted;

        event Action ServiceUnavailable;

        bool Inited { get; }
        bool PurchaseInProgress { get; }
        bool RestoreInProgress { get; }
        
        void Init(string validationAppId, params ProductInfo[] productInfos);
        void Init(string validationAppId, ITimeProvider timeProvider, params ProductInfo[] productInfos);
        IEnumerable<IProduct> GetProducts();
        void LaunchPurchase(IProduct product);
        
        void RestorePurchases();
        event Action<IProduct> PurchaseRestored;
        event Action RestoreSucceeded;
        event Action RestoreFailed;

        IEnumerable<IProduct> GetStartedPromoPurchases();
        void ContinuePromoPurchase(IProduct product);
        void CancelPromoPurchase(IProduct product);
    }
}
