/*
 * Proxies the Java billing plugin's flow-listener interface into C#: each Java callback arrives on
 * the public method of the same name and is passed to the IBillingFlowListener given at
 * construction. Only two calls do more than pass it on: the service-unavailable code is logged and
 * then dropped, and the purchase list arrives as a JSON string that Json.NET turns into Purchase
 * objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// Handed to the Java billing plugin as its flow listener; parses the raw callbacks and passes
    /// them on.
    /// </summary>
    internal class BillingFlowListenerUnityWrapper : AndroidJavaProxy, IBillingFlowListenerUnityWrapper
    {
        /// <summary>
        /// AndroidJavaProxy routes calls on this Java interface to methods of this class by name,
        /// so renaming a method disconnects its callback.
        /// </summary>
        private const string JavaInterface = "com.example.billing.BillingFlowListener";

        private readonly IBillingFlowListener _listener;

        public BillingFlowListenerUnityWrapper(IBillingFlowListener listener) : base(JavaInterface)
        {
            _listener = listener;
        }

        public void OnServiceUnavailable(int code)
        {
            Debug.LogWarning($"[IAP] Billing service unavailable: {code}");
            _listener.OnServiceUnavailable();
        }

        public void OnUserCanceledPurchase()
        {
            _listener.OnUserCanceledPurchase();
        }

        public void OnPurchaseFailed()
        {
            _listener.OnPurchaseFailed();
        }

        public void OnConsumeFailed()
        {
            _listener.OnConsumeFailed();
        }

        public void OnBillingClientSetupFinished()
        {
            _listener.OnBillingClientSetupFinished();
        }

        public void OnUserCanceledConsume()
        {
            _listener.OnUserCanceledConsume();
        }

        public void OnConsumeFinished(string token)
        {
            _listener.OnConsumeFinished(token);
        }

        public void OnPurchasesUpdated(string purchaseListJsonString)
        {
            _listener.OnPurchasesUpdated(JsonConvert.DeserializeObject<List<Purchase>>(purchaseListJsonString));
        }
    }
}
