/*
 * Wraps a store product behind IProduct while keeping a locally cached purchase flag, so a product
 * known only from saved data can still report its state. Store-backed properties forward to
 * NativeProduct once one is attached, and fall back to null, 0 or false while it is unset.
 * IsPurchased combines both sources. With no native product, the cached flag alone decides; with
 * one, both must be true. ToString builds a multi-line summary for logging.
 */
using System.Text;

namespace DRARITEC.Purchasing
{
    internal class CachedProduct : IProduct
    {
        public IProduct NativeProduct { get; set; }
        public string Id { get; private set; }
        /// <summary>
        /// A product restored only from saved data reports false here until the store attaches its
        /// native product.
        /// </summary>
        public bool CanBePurchased => NativeProduct != null && NativeProduct.CanBePurchased;

        private bool _isPurchased;
        public bool IsPurchased
        {
            get
            {
                if (NativeProduct != null)
                {
                    // Both sources must agree. For example, cached true but store false gives
                    // false, so once the store product is attached the cached flag alone cannot
                    // grant a purchase.
                    return _isPurchased && NativeProduct.IsPurchased;
                }

                return _isPurchased;
            }
            set
            {
                // Writes only the cached flag; the native product's own state is never changed
                // here.
                _isPurchased = value;
            }
        }

        public string LocalizedTitle => NativeProduct != null ? NativeProduct.LocalizedTitle : null;
        public string LocalizedDescription => NativeProduct != null ? NativeProduct.LocalizedDescription : null;
        public string LocalizedPrice => NativeProduct != null ? NativeProduct.LocalizedPrice : null;
        public string Currency => NativeProduct != null ? NativeProduct.Currency : null;
        public float Price => NativeProduct != null ? NativeProduct.Price : 0;
        public string PurchaseToken => NativeProduct != null ? NativeProduct.PurchaseToken : null;
        public ProductType ProductType { get; private set; }

        public CachedProduct(string productId, ProductType productType)
        {
            Id = productId;
            ProductType = productType;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Title, description and price print as empty text while NativeProduct is unset. The
            // token itself is never written, only whether one exists.
            sb.Append("ProductId:")
                .AppendLine(Id)
                .Append("Title:")
                .AppendLine(LocalizedTitle)
                .Append("Description:")
                .AppendLine(LocalizedDescription)
                .Append("LocalPrice:")
                .AppendLine(LocalizedPrice)
                .Append("Receipt:")
                .AppendLine(string.IsNullOrEmpty(PurchaseToken) ? "NO" : "YES")
                .Append("Is purchased:")
                .AppendLine(IsPurchased.ToString())
                .Append("Can be purchased:")
                .AppendLine(CanBePurchased.ToString());

            return sb.ToString();
        }
    }
}
