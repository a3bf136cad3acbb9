/*
 * Billing flow callbacks: setup finished, service unavailable, purchase and consume failures or
 * cancellations, a finished consume by token, and purchase list updates.
 */
using System.Collections.Generic;

namespace DRARITEC.Purchasing
{
  public interface IBillingFlowListener
  {
    void OnServiceUnavailable();
    void OnUserCanceledPurchase();
    void OnPurchaseFailed();
    void OnConsumeFailed();
    void OnBillingClientSetupFinished();
    void OnUserCanceledConsume();
    void OnConsumeFinished(string token);
    void OnPurchasesUpdated(List<Purchase> purchases);
  }
}
