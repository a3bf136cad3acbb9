/*
 * Internal platform purchase manager. Init receives listener objects for initialization and
 * purchase results, and a restore takes its own listener. Unlike the public manager interface, it
 * also declares FinishPurchase.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Purchasing
{
    interface INativeIAPManager
    {
        void Init(ITimeProvider timeProvider, IInitializationListener initListener, IPurchaseListener purchaseListener,
            IEnumerable<ProductInfo> productInfos);
        
        IEnumerable<IProduct> GetProducts();
        
        void LaunchPurchase(IProduct product);
        
        void RestorePurchases(IRestoreListener listener);

        IEnumerable<IProduct> GetStartedPromoPurchases();
        void ContinuePromoPurchase(IProduct product);
        void CancelPromoPurchase(IProduct product);

        void FinishPurchase(IProduct product);
        
        event Action ServiceUnavailable;
    }
}
