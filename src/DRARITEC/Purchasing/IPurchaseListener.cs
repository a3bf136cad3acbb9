/*
 * Internal callbacks for purchase cancel, failure, success and a started promo purchase.
 */
namespace DRARITEC.Purchasing
{
    interface IPurchaseListener
    {
        void PurchaseCancelled(IProduct product);
        void PurchaseFailed(IProduct product);
        void PurchaseSucceeded(IProduct product);

        void PromoPurchaseStarted(IProduct product);
    }
}
