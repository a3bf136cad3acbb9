/*
 * Runs the DemoShop prefab against the fake billing plugin and server from PurchasingTest. It
 * checks button labels before and after Iap initialises. It checks that a validated full-version
 * purchase locks its button and marks it green, and that a store-started promo purchase opens a
 * popup that can cancel it. A consumable purchase must complete without disabling its button or
 * logging exceptions.
 */
using System.Linq;
using DRARITEC.Purchasing.Demo;
using GooglePlayBilling;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Purchasing
{
    public class DemoShopTests : PurchasingTest
    {
        private readonly GameObject _shop;

        public DemoShopTests()
        {
            // One engine step after instantiating lets the shop's startup code run before the
            // tests read its buttons.
            _shop = Object.Instantiate(Resources.Load<GameObject>("Purchasing/DemoShop"));
            EngineDriver.Step();
        }

        private Button Button(string name) => _shop.transform.Find(name).GetComponent<Button>();

        private string Label(string name) => Button(name).GetComponentInChildren<Text>().text;

        private GameObject Popup => _shop.transform.Find("PromoPopup").gameObject;

        [Fact]
        public void ShopLabelsButtonsFromTheStoreAndLocksWhatIsBought()
        {
            // Before Iap initialises, the label shows only the product id.
            Assert.Equal(FullVersion, Label("NonConsumable"));
            RunUntil(() => Iap.Inited);
            Assert.Equal("Buy Full version (1.99 USD)", Label("NonConsumable"));
            Assert.Equal("Buy Coins (0.99 USD)", Label("Consumable"));

            // The purchase is approved with a token, and the server is told the token is valid
            // before the button is clicked.
            BillingPlugin.ApprovePurchase(FullVersion, "token-1");
            Server.MarkValid("token-1");
            Button("NonConsumable").onClick.Invoke();
            RunUntil(() => !Iap.PurchaseInProgress);
            Assert.False(Button("NonConsumable").interactable);
            // A bought non-consumable is disabled, and its disabled colour is green. The
            // subscription button stays available.
            Assert.Equal(Color.green, Button("NonConsumable").colors.disabledColor);
            Assert.True(Button("Subscription").interactable);
        }

        [Fact]
        public void PromoPopupShowsThePromoAndCancelDropsIt()
        {
            RunUntil(() => Iap.Inited);
            BillingPlugin.StartPromoPurchase(FullVersion, "promo-1");
            RunUntil(() => Popup.activeSelf);
            // The popup text has no space before the price, unlike the button labels.
            Assert.Equal("Full version(1.99 USD)", Popup.GetComponentInChildren<Text>().text);

            Popup.GetComponent<PromoPurchasePopup>().CancelPromoPurchase();
            Assert.False(Popup.activeSelf);
            Assert.False(Iap.PurchaseInProgress);
            // Cancelling also ends the purchase in progress and removes the started promo
            // purchase.
            Assert.Empty(Iap.GetStartedPromoPurchases());
        }

        [Fact]
        public void ConsumableButtonStartsAPurchaseOfTheRegisteredConsumable()
        {
            RunUntil(() => Iap.Inited);
            Button("Consumable").onClick.Invoke();
            // The click starts the purchase at once, before any engine step.
            Assert.True(Iap.PurchaseInProgress);
            RunUntil(() => !Iap.PurchaseInProgress);
            // A consumable can be bought again, so its button stays interactable.
            Assert.True(Button("Consumable").interactable);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Exception);
        }
    }
}
