/*
 * Drives a demo screen for in-app purchases. It ties three product IDs to three buttons,
 * subscribes to the init, purchase, restore and promo events of the IAPManager singleton, and
 * initialises the manager with the three products. Buttons show the raw product ID until init
 * succeeds, then the localized title and price. A button is interactable only while its product is
 * not purchased; this is refreshed after init, after a successful purchase and after a finished
 * restore. Promo purchases, whether signalled by event or found later, are handed to the popup,
 * and OnDestroy removes every handler Start added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Purchasing.Demo
{
    public class DemoMain : MonoBehaviour
    {
        /// <summary>
        /// Each button is tied to one product ID through _buttons.
        /// </summary>
        [SerializeField]private Button _buyConsumable;
        [SerializeField]private Button _buyNonConsumable;
        [SerializeField]private Button _buySubscription;

        /// <summary>
        /// Closed in Start and shown only when a promo purchase is handed to it.
        /// </summary>
        [SerializeField]private PromoPurchasePopup _promoPopup;

        /// <summary>
        /// Passed as the first argument to IAPManager.Init.
        /// </summary>
        private string appId = "YOUR_APP_ID";

        private const string ConsumableProductId = "com.fenbemex.musicgirls.consumable";
        private const string NonConsumableProductId = "com.fenbemex.musicgirls.fullversion";
        private const string SubscriptionProductId = "com.fenbemex.musicgirls.subscriptionbase";

        /// <summary>
        /// Maps product ID to button. Every product the manager returns needs an entry, or the
        /// indexers in Start, OnInitSucceeded and UpdateButtons throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, Button> _buttons = new Dictionary<string, Button>();
        
        /// <summary>
        /// Handlers are attached before Init is called, so an InitSucceeded raised from within Init
        /// still reaches OnInitSucceeded.
        /// </summary>
        private void Start()
        {
            _promoPopup.ClosePopup();
            
            _buttons.Add(ConsumableProductId, _buyConsumable);
            _buttons.Add(NonConsumableProductId, _buyNonConsumable);
            _buttons.Add(SubscriptionProductId, _buySubscription);
            
            _buyConsumable.onClick.AddListener(OnBuyConsumable);
            _buyNonConsumable.onClick.AddListener(OnBuyNonConsumable);
            _buySubscription.onClick.AddListener(OnBuySubscription);

            IAPManager.Instance.PromoPurchaseStarted += PromoPurchaseStarted;
            
            IAPManager.Instance.PurchaseSucceeded += PurchaseSucceeded;
            IAPManager.Instance.PurchaseCancelled += PurchaseCancelled;
            IAPManager.Instance.PurchaseFailed += PurchaseFailed;

            IAPManager.Instance.RestoreSucceeded += RestoreSucceeded;
            IAPManager.Instance.RestoreFailed += RestoreFailed;
            
            IAPManager.Instance.PurchaseRestored += PurchaseRestored;

            IAPManager.Instance.InitSucceeded += OnInitSucceeded;
            
            
            IAPManager.Instance.Init(appId, 
                new ProductInfo(ConsumableProductId, ProductType.Consumable),
                new ProductInfo(NonConsumableProductId, ProductType.NonConsumable),
                new ProductInfo(SubscriptionProductId, ProductType.Subscription)
            );

            
            // A disabled button stands for an owned product, so the non-consumable and
            // subscription buttons turn green when disabled. ColorBlock is a struct, so it is
            // copied, changed and assigned back.
            var subColors = _buySubscription.colors;
            subColors.disabledColor = Color.green;
            _buySubscription.colors = subColors;
            
            var nonConsumableColor = _buyNonConsumable.colors;
            nonConsumableColor.disabledColor = Color.green;
            _buyNonConsumable.colors = nonConsumableColor;

            // Fills the buttons with product IDs and purchase state right away; OnInitSucceeded
            // later replaces the text.
            foreach (var productData in IAPManager.Instance.GetProducts())
            {
                var button = _buttons[productData.Id];
                button.GetComponentInChildren<Text>().text = productData.Id;
                button.interactable = !productData.IsPurchased;
            }
        }

        /// <summary>
        /// Removes exactly the handlers Start added, so the manager keeps no references to this
        /// component's methods once it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            IAPManager.Instance.PromoPurchaseStarted -= PromoPurchaseStarted;
            
            IAPManager.Instance.PurchaseSucceeded -= PurchaseSucceeded;
            IAPManager.Instance.PurchaseCancelled -= PurchaseCancelled;
            IAPManager.Instance.PurchaseFailed -= PurchaseFailed;

            IAPManager.Instance.RestoreSucceeded -= RestoreSucceeded;
            IAPManager.Instance.RestoreFailed -= RestoreFailed;
            
            IAPManager.Instance.PurchaseRestored -= PurchaseRestored;
            
            IAPManager.Instance.InitSucceeded -= OnInitSucceeded;
            
            _buyConsumable.onClick.RemoveListener(OnBuyConsumable);
            _buyNonConsumable.onClick.RemoveListener(OnBuyNonConsumable);
            _buySubscription.onClick.RemoveListener(OnBuySubscription);
        }

        private void OnInitSucceeded()
        {
            Debug.Log("IAP inited successfully");
            
            foreach (var product in IAPManager.Instance.GetProducts())
            {
                // Example: a product titled Gems and priced 0.99 gives "Buy Gems (0.99)".
                _buttons[product.Id].GetComponentInChildren<Text>().text = $"Buy {product.LocalizedTitle} ({product.LocalizedPrice})";
            }
            
            UpdateButtons();
        }

        /// <summary>
        /// Shared by init, purchase success and restore. A purchased product's button is disabled,
        /// which for two of the buttons shows green.
        /// </summary>
        private void UpdateButtons()
        {
            foreach (var product in IAPManager.Instance.GetProducts())
            {
                _buttons[product.Id].interactable = !product.IsPurchased;
            }
        }

        public void OnBuyConsumable()
        {
            StartPurchase(ConsumableProductId);
        }
        
        public void OnBuyNonConsumable()
        {
            StartPurchase(NonConsumableProductId);
        }
        
        public void OnBuySubscription()
        {
            StartPurchase(SubscriptionProductId);
        }

        public void OnRestorePurchases()
        {
            IAPManager.Instance.RestorePurchases();
        }

        /// <summary>
        /// Handles only the first started promo purchase returned; with none, it only logs.
        /// </summary>
        public void CheckDelayedPromoPurchases()
        {
            var purchase = IAPManager.Instance.GetStartedPromoPurchases().FirstOrDefault();
            if (purchase != null)
            {
                _promoPopup.HandlePromoPurchase(purchase);
                return;
            }
            
            Debug.Log("No delayed promo purchases found");
        }
        
        private void StartPurchase(string productId)
        {
            // First throws if the id is not among the registered products.
            var product = IAPManager.Instance.GetProducts().First(p => p.Id == productId);
            IAPManager.Instance.LaunchPurchase(product);
        }
        
        private void PurchaseCancelled(IProduct product)
        {
            Debug.Log($"Purchase cancelled: {product}");
        }
        
        private void PurchaseFailed(IProduct product)
        {
            Debug.Log($"Purchase failed: {product}");
        }
        
        private void PromoPurchaseStarted(IProduct product)
        {
            Debug.Log($"Promo purchase received: {product}");
            _promoPopup.HandlePromoPurchase(product);
        }
        
        /// <summary>
        /// ForceUpdateCanvases applies the new button states to the canvas layout immediately.
        /// </summary>
        private void PurchaseSucceeded(IProduct product)
        {
            Debug.Log($"Purchase succeeded: {product}");
            
            UpdateButtons();

            Canvas.ForceUpdateCanvases();
        }
        
        /// <summary>
        /// Only logs; button states are refreshed once the restore as a whole succeeds.
        /// </summary>
        private void PurchaseRestored(IProduct product)
        {
            Debug.Log($"Purchase restored: {product}");
        }
        
        private void RestoreSucceeded()
        {
            Debug.Log("Restore finished");
            
            UpdateButtons();
        }

        private void RestoreFailed()
        {
            Debug.Log("Restore failed");
        }
    }
}
