/*
 * Base for the purchasing tests. It gives each test its own server instance, a freshly installed
 * plugin and a list that records every manager event as a short string. Init hooks those recorders
 * to the manager singleton before initializing it with the three product kinds. Buy runs one
 * purchase that the store approves and the server accepts. Dispose tears down the engine base
 * first, then the server and the host mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Purchasing;
using GooglePlayBilling;
using PurchaseValidationServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.Purchasing
{
    /// <summary>
    /// The store as the device has it: the billing plugin listing three products, and the validation
    /// server on this machine under the code's server name.
    /// </summary>
    public abstract class PurchasingTest : EngineTest
    {
        protected const string FullVersion = "com.fenbemex.musicgirls.fullversion";
        protected const string Coins = "com.fenbemex.musicgirls.consumable";
        protected const string Subscription = "com.fenbemex.musicgirls.subscriptionbase";

        protected readonly ValidationServer Server = new ValidationServer();
        protected readonly List<string> Events = new List<string>();

        protected PurchasingTest()
        {
            // Dispose sets this environment setting back to null, so the host mapping lasts only
            // for one test.
            Environment.SetEnvironmentVariable(WWW.HostsSetting, "api.validation.example=" + Server.Address);
            BillingPlugin.Install();
            BillingPlugin.AddProduct(FullVersion, "Full version", "All quests", 1.99m, "USD");
            BillingPlugin.AddProduct(Coins, "Coins", "100 coins", 0.99m, "USD");
            BillingPlugin.AddProduct(Subscription, "Subscription", "Weekly quests", 4.99m, "USD");
        }

        /// <summary>
        /// One static instance is shared by every test, so state set on it is not reset by the
        /// fixture.
        /// </summary>
        protected static IIAPManager Iap => IAPManager.Instance;

        /// <summary>
        /// First throws when no product has the id, so an unknown id fails the test at once.
        /// </summary>
        protected static IProduct Product(string id) => Iap.GetProducts().First(p => p.Id == id);

        protected void Init()
        {
            // Handlers are added to the singleton on every call, so Init is meant to run once per
            // test. A second call would record each event twice.
            Iap.InitSucceeded += () => Events.Add("init");
            Iap.ServiceUnavailable += () => Events.Add("unavailable");
            Iap.PurchaseSucceeded += p => Events.Add("succeeded " + p.Id);
            Iap.PurchaseCancelled += p => Events.Add("cancelled " + p.Id);
            Iap.PurchaseFailed += p => Events.Add("failed " + p.Id);
            Iap.PromoPurchaseStarted += p => Events.Add("promo " + p.Id);
            Iap.PurchaseRestored += p => Events.Add("restored " + p.Id);
            Iap.RestoreSucceeded += () => Events.Add("restore succeeded");
            Iap.RestoreFailed += () => Events.Add("restore failed");
            Iap.Init("app-1", new ProductInfo(FullVersion, ProductType.NonConsumable),
                new ProductInfo(Coins, ProductType.Consumable), new ProductInfo(Subscription, ProductType.Subscription));
        }

        /// <summary>
        /// Approves and validates the token before launching, then waits until the purchase is no
        /// longer in progress.
        /// </summary>
        protected void Buy(string id, string token)
        {
            BillingPlugin.ApprovePurchase(id, token);
            Server.MarkValid(token);
            Iap.LaunchPurchase(Product(id));
            RunUntil(() => !Iap.PurchaseInProgress);
        }

        public override void Dispose()
        {
            base.Dispose();
            Server.Dispose();
            Environment.SetEnvironmentVariable(WWW.HostsSetting, null);
        }
    }
}
