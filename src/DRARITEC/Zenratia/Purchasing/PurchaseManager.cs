using System.Linq;
using DRARITEC.Purchasing;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Zenratia.Purchasing
{
    /// <summary>
    /// The game's store: it starts the purchasing manager with the game's full-version product. Until the
    /// store has answered, whether the full version is bought is not known (null).
    /// </summary>
    public class PurchaseManager : IDependent
    {
        public const string FullVersionProductId = "com.fenbemex.musicgirls.fullversion";

        [Dependency]
        public GameController GameController { get; set; }

        /// <summary>
        /// The store's answer reaches the game: once the store has answered, and whenever a purchase
        /// succeeds or is restored, the game checks the full version. A purchase started in the store
        /// goes on.
        /// </summary>
        public void OnInjected()
        {
            var iap = IAPManager.Instance;
            iap.InitSucceeded += () => GameController.UpdatePurchaseInformation();
            iap.PurchaseSucceeded += p =>
            {
                Debug.Log("[Purchase] Succeeded " + p.Id);
                GameController.UpdatePurchaseInformation();
            };
            iap.PurchaseRestored += p => GameController.UpdatePurchaseInformation();
            iap.PromoPurchaseStarted += iap.ContinuePromoPurchase;
            iap.PurchaseCancelled += p => Debug.Log("[Purchase] Cancelled " + p.Id);
            iap.PurchaseFailed += p => Debug.Log("[Purchase] Failed " + p.Id);
            iap.Init(Application.identifier, new ProductInfo(FullVersionProductId, ProductType.NonConsumable));
        }

        public bool? IsFullVersionPurchased()
        {
            var iap = IAPManager.Instance;
            if (!iap.Inited)
            {
                return null;
            }
            return iap.GetProducts().First(p => p.Id == FullVersionProductId).IsPurchased;
        }
    }
}
