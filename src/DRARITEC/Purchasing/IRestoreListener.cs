/*
 * Internal callbacks for each restored product and for restore success or failure.
 */
namespace DRARITEC.Purchasing
{
    interface IRestoreListener
    {
        void PurchaseRestored(IProduct product);
        
        void RestoreSucceeded();
        void RestoreFailed();
    }
}
