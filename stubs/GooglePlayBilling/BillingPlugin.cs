// Stand-in for the Java billing plugin that GooglePlayIAPManager drives, and the Play store behind it,
// answered through AndroidJavaObject.Handlers once Install() has run. It answers unpaid: it lists the
// products of its catalog, owns nothing and cancels every purchase, unless a test's own call approves one.
// It answers the listener proxies on the next frame, as the store answers asynchronously.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GooglePlayBilling
{
    public static class BillingPlugin
    {
        public const string JavaClass = "com.example.billing.GooglePlayBilling";

        private static readonly Dictionary<string, JObject> Catalog = new Dictionary<string, JObject>();
        private static readonly Dictionary<string, string> Approved = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Owned = new Dictionary<string, string>();
        private static readonly List<Action> Pending = new List<Action>();
        private static AndroidJavaProxy _listener;

        /// <summary>Stand-in setting: false makes the billing service unavailable.</summary>
        public static bool ServiceAvailable = true;

        static BillingPlugin()
        {
            EngineDriver.FrameUpdate += RunPending;
            EngineDriver.Resetting += () =>
            {
                Catalog.Clear();
                Approved.Clear();
                Owned.Clear();
                Pending.Clear();
                _listener = null;
                ServiceAvailable = true;
            };
        }

        /// <summary>Registers the plugin's answers for its Java class.</summary>
        public static void Install()
        {
            AndroidJavaObject.Handlers[JavaClass] = Handle;
        }

        /// <summary>Lists a product in the store.</summary>
        public static void AddProduct(string productId, string title, string description, decimal price, string currency)
        {
            Catalog[productId] = new JObject
            {
                ["product_id"] = productId,
                ["title"] = title,
                ["description"] = description,
                ["price"] = price.ToString("0.00", CultureInfo.InvariantCulture) + " " + currency,
                ["price_amount_micros"] = (long)(price * 1000000),
                ["price_currency_code"] = currency,
            };
        }

        /// <summary>A test's own call: the next purchase of the product completes with this token.</summary>
        public static void ApprovePurchase(string productId, string purchaseToken)
        {
            Approved[productId] = purchaseToken;
        }

        /// <summary>A test's own call: a purchase started in the store, outside the game, arrives.</summary>
        public static void StartPromoPurchase(string productId, string purchaseToken)
        {
            Owned[productId] = purchaseToken;
            Later(_listener, "OnPurchasesUpdated", PurchasesJson(productId));
        }

        private static object Handle(string method, object[] args)
        {
            switch (method)
            {
                case "<init>":
                    _listener = (AndroidJavaProxy)args[0];
                    break;
                case "startConnection":
                    if (ServiceAvailable)
                        Later(_listener, "OnBillingClientSetupFinished");
                    else
                        Later(_listener, "OnServiceUnavailable", 3);
                    break;
                case "querySkuDetails":
                    var listed = JArray.Parse((string)args[0]).Select(p => (string)p["product_id"]).Where(Catalog.ContainsKey);
                    Later((AndroidJavaProxy)args[1], "OnSkuDetailsSuccessfullyLoaded", new JArray(listed.Select(id => Catalog[id])).ToString());
                    break;
                case "queryPurchases":
                    return ServiceAvailable ? PurchasesJson(Owned.Keys.ToArray()) : null;
                case "launchBillingFlow":
                    var productId = (string)args[0];
                    if (Approved.Remove(productId, out var token))
                    {
                        Owned[productId] = token;
                        Later(_listener, "OnPurchasesUpdated", PurchasesJson(productId));
                    }
                    else
                        Later(_listener, "OnUserCanceledPurchase");
                    break;
                case "consumeAsync":
                    foreach (var owned in Owned.Where(p => p.Value == (string)args[0]).ToList())
                        Owned.Remove(owned.Key);
                    Later(_listener, "OnConsumeFinished", args[0]);
                    break;
            }
            return null;
        }

        private static string PurchasesJson(params string[] productIds)
        {
            return new JArray(productIds.Select(id => new JObject { ["product_id"] = id, ["purchase_token"] = Owned[id] })).ToString();
        }

        private static void Later(AndroidJavaProxy listener, string method, params object[] args)
        {
            if (listener != null)
                Pending.Add(() => listener.Invoke(method, args));
        }

        private static void RunPending()
        {
            var due = Pending.ToArray();
            Pending.Clear();
            foreach (var answer in due)
                answer();
        }
    }
}
