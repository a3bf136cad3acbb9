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

        public void OnInjected()
        {
            var iap = IAPManager.Instance;
            iap.PurchaseSucceeded += p => Debug.Log("[Purchase] Succeeded " + p.Id);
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
