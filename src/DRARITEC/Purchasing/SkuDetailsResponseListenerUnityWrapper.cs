/*
 * Java calls this proxy back by method name when a product query ends. A success delivers the
 * products as one JSON array string, which is parsed into a list and passed on. A failure is
 * logged and forwarded with no details.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// Handed to the Java billing plugin with a product query; parses the listed products and passes
    /// them on.
    /// </summary>
    internal class SkuDetailsResponseListenerUnityWrapper : AndroidJavaProxy, ISkuDetailsResponseListenerUnityWrapper
    {
        /// <summary>
        /// This is the fully qualified Java interface the proxy implements; the Java side calls
        /// methods with these same names.
        /// </summary>
        private const string JavaInterface = "com.example.billing.SkuDetailsResponseListener";

        private readonly ISkuDetailsResponseListener _listener;

        public SkuDetailsResponseListenerUnityWrapper(ISkuDetailsResponseListener listener) : base(JavaInterface)
        {
            _listener = listener;
        }

        public void OnSkuDetailsSuccessfullyLoaded(string skuDetailsListInJson)
        {
            // JsonConvert throws on malformed JSON, so the listener is then not called.
            _listener.OnSkuDetailsSuccessfullyLoaded(JsonConvert.DeserializeObject<List<SkuDetails>>(skuDetailsListInJson));
        }

        public void OnSkuDetailsRequestFailed()
        {
            Debug.LogWarning("[IAP] Product details request failed");
            _listener.OnSkuDetailsRequestFailed();
        }
    }
}
