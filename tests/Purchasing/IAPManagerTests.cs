/*
 * Exercises the in-app purchase singleton against a scripted billing plugin and a local validation
 * server. Each test calls Init and drives frames until the manager is inited or a purchase has
 * ended. It then checks the recorded event strings, the product flags, the saved purchase list in
 * PlayerPrefs and the Java calls the plugin logged. The last test wraps a stub store whose Init
 * answers synchronously in the decorator, and the nested Listener and ImmediateStore serve only
 * that test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Purchasing;
using GooglePlayBilling;
using UnityEngine;
using Xunit;

namespace Game.Tests.Purchasing
{
    public class IAPManagerTests : PurchasingTest
    {
        [Fact]
        public void UnavailableStoreIsRelayedAndInitIsRetriedUntilTheProductsAreListed()
        {
            // With the service off, init must report unavailability and stay un-inited. The exact
            // event list below shows the unavailable event came once, followed by a single init
            // once the service is back.
            BillingPlugin.ServiceAvailable = false;
            Init();
            RunUntil(() => Events.Contains("unavailable"));
            Assert.False(Iap.Inited);

            BillingPlugin.ServiceAvailable = true;
            RunUntil(() => Iap.Inited);
            Assert.Equal(new[] { "unavailable", "init" }, Events);
            // Products come back in the order of the ProductInfo list given to Init. The SKU query
            // sent to the plugin is expected to tag the non-consumable as 2, the consumable as 1
            // and the subscription as 3.
            Assert.Equal(new[] { FullVersion, Coins, Subscription }, Iap.GetProducts().Select(p => p.Id));
            var query = AndroidJavaObject.Calls.Last(c => c.Method == "querySkuDetails");
            Assert.Equal("[{\"product_id\":\"" + FullVersion + "\",\"product_type\":2},{\"product_id\":\"" + Coins
                + "\",\"product_type\":1},{\"product_id\":\"" + Subscription + "\",\"product_type\":3}]", query.Args[0]);
        }

        [Fact]
        public void ProductsAreOwnedFromPlayerPrefsUntilTheStoreAnswers()
        {
            // The saved list holds product ids, each followed by a semicolon. Before the store
            // answers, an id in it makes the product owned and not for sale, with no title and a
            // zero price.
            PlayerPrefs.SetString("InAppPurchases", FullVersion + ";");
            Init();
            var before = Product(FullVersion);
            Assert.True(before.IsPurchased);
            Assert.False(before.CanBePurchased);
            Assert.Null(before.LocalizedTitle);
            Assert.Equal(0f, before.Price);

            // The plugin owns nothing here, so the store's answer overrides the saved flag, fills
            // the price from the 1.99 USD listing and rewrites the saved list. Reading that list
            // with a null default proves the key holds an empty string rather than being removed.
            RunUntil(() => Iap.Inited);
            var after = Product(FullVersion);
            Assert.False(after.IsPurchased);
            Assert.True(after.CanBePurchased);
            Assert.Equal("1.99 USD", after.LocalizedPrice);
            Assert.Equal(1.99f, after.Price);
            Assert.Equal("", PlayerPrefs.GetString("InAppPurchases", null));
            Assert.Contains("Title:Full version", after.ToString());
        }

        [Fact]
        public void ApprovedAndValidPurchaseSucceedsAndIsSaved()
        {
            Init();
            RunUntil(() => Iap.Inited);
            // Buy approves the token in the plugin and marks it valid on the server first, so this
            // is the path where both agree. The success must be saved and acknowledged with that
            // same token.
            Buy(FullVersion, "token-1");
            Assert.Equal("succeeded " + FullVersion, Events.Last());
            Assert.True(Product(FullVersion).IsPurchased);
            Assert.Equal(FullVersion + ";", PlayerPrefs.GetString("InAppPurchases", ""));
            Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "acknowledgePurchase" && (string)c.Args[0] == "token-1");
        }

        [Fact]
        public void RestoreRevalidatesWhatTheStoreOwns()
        {
            Init();
            RunUntil(() => Iap.Inited);
            Buy(FullVersion, "token-1");
            // Clearing the events leaves only what the restore raises: one restored event for the
            // owned product, then the overall success.
            Events.Clear();
            Iap.RestorePurchases();
            RunUntil(() => !Iap.RestoreInProgress);
            Assert.Equal(new[] { "restored " + FullVersion, "restore succeeded" }, Events);
        }

        [Fact]
        public void PromoPurchaseWaitsForTheGameToContinueIt()
        {
            Init();
            RunUntil(() => Iap.Inited);
            // The token is made valid before the store starts the promo, yet the product stays
            // unowned until the game calls ContinuePromoPurchase on the one started promo. Once it
            // completes, the started list is empty.
            Server.MarkValid("promo-1");
            BillingPlugin.StartPromoPurchase(Subscription, "promo-1");
            RunUntil(() => Events.Contains("promo " + Subscription));
            Assert.False(Product(Subscription).IsPurchased);

            Iap.ContinuePromoPurchase(Iap.GetStartedPromoPurchases().Single());
            RunUntil(() => !Iap.PurchaseInProgress);
            Assert.Equal("succeeded " + Subscription, Events.Last());
            Assert.True(Product(Subscription).IsPurchased);
            Assert.Empty(Iap.GetStartedPromoPurchases());
        }

        [Fact]
        public void ValidatorAnswersThePingAndAcceptsOnlyValidTokens()
        {
            var validator = new PurchaseValidator("app-1");
            // The stored token carries surrounding quotes while the server is told the bare value.
            // The check is expected to fail before MarkValid and pass after it.
            var product = new EditorProduct(FullVersion, ProductType.NonConsumable) { PurchaseToken = "\"token-1\"" };
            Assert.True(Ask(validator.Ping));
            Assert.False(Ask(done => validator.ValidatePurchase(product, done)));
            Server.MarkValid("token-1");
            Assert.True(Ask(done => validator.ValidatePurchase(product, done)));
        }

        [Fact]
        public void PurchaseIsCancelledOrFailsUnlessPaidAndValid()
        {
            Init();
            RunUntil(() => Iap.Inited);
            // Three launches in turn. With no approval the store cancels. With an approved token
            // the server never marked valid, the purchase fails. With the server disposed, it
            // fails again. The Java log is expected to hold exactly two in-app billing flows.
            Iap.LaunchPurchase(Product(FullVersion));
            RunUntil(() => !Iap.PurchaseInProgress);

            BillingPlugin.ApprovePurchase(FullVersion, "forged");
            Iap.LaunchPurchase(Product(FullVersion));
            RunUntil(() => !Iap.PurchaseInProgress);

            Server.Dispose();
            Iap.LaunchPurchase(Product(FullVersion));
            RunUntil(() => !Iap.PurchaseInProgress);

            Assert.Equal(new[] { "init", "cancelled " + FullVersion, "failed " + FullVersion, "failed " + FullVersion }, Events);
            Assert.False(Product(FullVersion).IsPurchased);
            Assert.Equal(2, AndroidJavaObject.Calls.Count(c => c.Method == "launchBillingFlow" && (string)c.Args[1] == "inapp"));
        }

        [Fact]
        public void BoughtConsumableIsConsumedAndNotKept()
        {
            Init();
            RunUntil(() => Iap.Inited);
            // A consumable succeeds but is consumed with its token instead of acknowledged, so it
            // never shows as purchased and the saved list stays empty.
            Buy(Coins, "coins-1");
            Assert.Equal("succeeded " + Coins, Events.Last());
            Assert.False(Product(Coins).IsPurchased);
            Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "consumeAsync" && (string)c.Args[0] == "coins-1");
            Assert.Equal("", PlayerPrefs.GetString("InAppPurchases", null));
        }

        [Fact]
        public void GuardsRefuseABuyBeforeInitOrWhileOneRuns()
        {
            // An Init given only the app id throws, launching before init completes throws, and a
            // second launch while the first is still in progress throws.
            Assert.Throws<IAPException>(() => Iap.Init("app-1"));
            Init();
            Assert.Throws<IAPException>(() => Iap.LaunchPurchase(Product(FullVersion)));
            RunUntil(() => Iap.Inited);
            Iap.LaunchPurchase(Product(FullVersion));
            Assert.Throws<IAPException>(() => Iap.LaunchPurchase(Product(FullVersion)));
        }

        [Fact]
        public void DecoratorTakesAnInitAnswerGivenAtOnce()
        {
            var listener = new Listener();
            // The stub calls InitSucceeded inside Init, so the listener must already be set when
            // Init returns. The title is read through from the stub's single product.
            INativeIAPManager decorator = new IAPManagerDecorator("app-1", new ImmediateStore());
            decorator.Init(new DefaultTimeProvider(), listener, null, new[] { new ProductInfo(FullVersion, ProductType.NonConsumable) });
            Assert.True(listener.Inited);
            Assert.Equal("Full version", decorator.GetProducts().Single().LocalizedTitle);
        }

        /// <summary>
        /// Calls the request with a callback that stores the answer, drives frames until that
        /// answer is set, then returns it. It turns callback APIs such as the validator's into a
        /// plain result.
        /// </summary>
        private static bool Ask(Action<Action<bool>> request)
        {
            bool? answer = null;
            request(result => answer = result);
            RunUntil(() => answer != null);
            return answer.Value;
        }

        private sealed class Listener : IInitializationListener
        {
            public bool Inited;
            public void InitSucceeded() => Inited = true;
            public void InitFailed() { }
        }

        private sealed class ImmediateStore : INativeIAPManager
        {
            /// <summary>
            /// Holds one non-consumable with a title for the decorator test to read.
            /// ServiceUnavailable is never raised and the purchase members do nothing.
            /// </summary>
            private readonly IProduct[] _products = { new EditorProduct(FullVersion, ProductType.NonConsumable) { LocalizedTitle = "Full version" } };
            public event Action ServiceUnavailable;
            public void Init(ITimeProvider time, IInitializationListener init, IPurchaseListener purchase, IEnumerable<ProductInfo> infos) => init.InitSucceeded();
            public IEnumerable<IProduct> GetProducts() => _products;
            public void LaunchPurchase(IProduct product) { }
            public void RestorePurchases(IRestoreListener listener) { }
            public IEnumerable<IProduct> GetStartedPromoPurchases() => _products;
            public void ContinuePromoPurchase(IProduct product) { }
            public void CancelPromoPurchase(IProduct product) { }
            public void FinishPurchase(IProduct product) { }
        }
    }
}
