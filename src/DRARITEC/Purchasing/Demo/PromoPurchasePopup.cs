/*
 * Shows a promo purchase's localized title and price and lets the player continue or cancel it
 * through IAPManager. HandlePromoPurchase must run first, since both actions pass the stored
 * product.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Purchasing.Demo
{
    public class PromoPurchasePopup : MonoBehaviour
    {
        [SerializeField] private Text _promoPurchaseInfo;

        /// <summary>
        /// Set by HandlePromoPurchase and kept after the popup closes.
        /// </summary>
        private IProduct _product;

        public void HandlePromoPurchase(IProduct product)
        {
            gameObject.SetActive(true);
            _product = product;
            _promoPurchaseInfo.text = String.Format(product.LocalizedTitle + "(" + product.LocalizedPrice + ")"); 
        }

        public void ContinuePromoPurchase()
        {
            IAPManager.Instance.ContinuePromoPurchase(_product);
            gameObject.SetActive(false);
        }

        public void CancelPromoPurchase()
        {
            IAPManager.Instance.CancelPromoPurchase(_product);
            gameObject.SetActive(false);
        }

        public void ClosePopup()
        {
            gameObject.SetActive(false);
        }
    }
}
