/*
 * The same billing callbacks in raw form: an integer code for service unavailability and the
 * purchase list as a JSON string.
 */
namespace DRARITEC.Purchasing
{
    public interface IBillingFlowListenerUnityWrapper
    {
        void OnServiceUnavailable(int code);
        void OnUserCanceledPurchase();
        void OnPurchaseFailed();
        void OnConsumeFailed();
        void OnBillingClientSetupFinished();
        void OnUserCanceledConsume();
        void OnConsumeFinished(string token);
        void OnPurchasesUpdated(string purchaseListJsonString);
    }
}
