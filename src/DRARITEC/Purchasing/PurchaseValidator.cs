/*
 * Checks purchases against a remote validation service. Ping and ValidatePurchase return at once
 * and run coroutines hosted by the IAPManager component, reporting through a bool callback. Ping
 * sends a GET request with a five-second limit and succeeds only when the response's success field
 * is true. Validation posts the purchase token as JSON to a URL built from the app id and product
 * id, and succeeds only when both success and valid are true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Purchasing
{
    internal class PurchaseValidator
    {
        private const string RootUrl = "https://api.validation.example";
        private const string PingUrl = "https://api.validation.example/api/ping";
        private const string ValidationUrlTemplate = "https://api.validation.example/api/apps/{0}/products/{1}/transactions/validate";

        /// <summary>
        /// Applies only to Ping; the validation request is awaited with no time limit.
        /// </summary>
        private const float DEFAULT_TIMEOUT_SECONDS = 5f;

        private string _validationAppId;

        public PurchaseValidator(string validationAppId)
        {
            _validationAppId = validationAppId;
        }

        /// <summary>
        /// Uses IAPManager.Instance only as a coroutine host, so it creates the manager object if
        /// none exists.
        /// </summary>
        public void Ping(Action<bool> callback)
        {
            ((MonoBehaviour) IAPManager.Instance).StartCoroutine(PerformPing(callback));
        }

        public void ValidatePurchase(IProduct product, Action<bool> callback)
        {
            ((MonoBehaviour) IAPManager.Instance).StartCoroutine(PerformValidation(product, callback));
        }

        private IEnumerator PerformPing(Action<bool> callback)
        {
            Debug.Log("Pinging...");

            // Counted down by frame time. For example, at 60 frames per second about 300 frames
            // pass before the ping gives up.
            float timeout = DEFAULT_TIMEOUT_SECONDS;
            var www = new WWW(PingUrl);
            while (!www.isDone && timeout > 0)
            {
                timeout -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            // A request still running when the time runs out is reported as a failure.
            if (!www.isDone)
            {
                Debug.LogError("Ping failed: timeout!");
                callback(false);
                yield break;
            }

            if (www.error == null)
            {
                try
                {
                    // A missing success key or a non-boolean value throws into the catch below,
                    // and the method still ends by reporting failure.
                    if ((bool)JsonConvert.DeserializeObject<Dictionary<string, object>>(www.text)["success"])
                    {
                        Debug.Log("Ping succeeded");
                        callback(true);
                        yield break;
                    }

                    Debug.LogWarning("Ping failed: " + www.text);
                }
                catch (Exception ex)
                {
                    Debug.LogError($"Can't parse {www.text}: {ex}");
                }
            }
            else
            {
                Debug.LogError("Ping failed: " + www.error);
            }

            callback(false);
        }

        private IEnumerator PerformValidation(IProduct product, Action<bool> callback)
        {
            // Without a token nothing is sent, and the result is failure.
            string purchaseToken = product.PurchaseToken;

            Debug.Log($"[IAP] Validating purchase: {product.Id}");
            
            if (string.IsNullOrEmpty(purchaseToken))
            {
                Debug.LogError("[IAP] Token is empty");
                callback(false);
                yield break;
            }

            var www = CreateWww(product.Id, purchaseToken);
            // Yielding the request waits until it completes, with no timeout.
            yield return www;

            if (www.error != null)
            {
                Debug.LogError("Error when validating purchase: " + www.error);
                callback(false);
                yield break;
            }

            var response = www.text;
            // HTTP-level errors were handled above; from here the response body alone decides.
            var success = ParseResponse(product, response);
            Debug.Log($"[IAP] TEMP result: {success}");
            callback(success);

            yield return null;
        }

        /// <summary>
        /// Both success and valid must be true, and a missing valid counts as false. error_msg is
        /// read only on failure; if it is absent, that lookup throws and the catch still returns
        /// false.
        /// </summary>
        private bool ParseResponse(IProduct product, string response)
        {
            try
            {
                Debug.Log($"[DEBUG] Response: {response} for {product.Id}");
                var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(response);
                bool success = (bool)dict["success"];
                var validationResult = dict.ContainsKey("valid") ? (bool)dict["valid"] : false;

                if (success && validationResult)
                {
                    Debug.Log($"[IAP] Purchase valid: {product.Id}");
                    return true;
                }

                if (success && !validationResult)
                {
                    Debug.LogError($"[IAP] Transaction is not valid: {dict["error_msg"]}");
                }
                else if (!success)
                {
                    Debug.LogError($"[IAP] Server can't validate transaction: {dict["error_msg"]}");
                }

                return false;
            }
            catch (Exception ex)
            {
                Debug.LogError($"Can't parse response: {ex}");
                return false;
            }
        }

        /// <summary>
        /// The product id goes into the URL path and the token into the JSON body, with surrounding
        /// double quotes trimmed. For example, a token stored with quotes around abc is sent as
        /// abc.
        /// </summary>
        private WWW CreateWww(string storeSpecificId, string purchaseToken)
        {
            var url = string.Format(ValidationUrlTemplate, _validationAppId, storeSpecificId);
            var data = string.Format("{{\"purchase_token\":\"{0}\"}}", purchaseToken.Trim('"'));
            Debug.Log("[DEBUG] Posting to URL " + url);
            Dictionary<string, string> headers = new Dictionary<string, string>() { { "Content-Type", "application/json" }, };
            var encoding = new UTF8Encoding();
            return new WWW(url, encoding.GetBytes(data), headers);
        }
        
        private string GetPurchaseToken(string json)
        {
            var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            var innerProps = JsonConvert.DeserializeObject<Dictionary<string, object>>(dict["Payload"].ToString());
            var innerJson = JsonConvert.DeserializeObject<Dictionary<string, object>>(innerProps["json"].ToString());
            return JsonConvert.SerializeObject(innerJson["purchaseToken"]);
        }
    }
}
