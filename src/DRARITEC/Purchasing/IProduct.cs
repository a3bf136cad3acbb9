/*
 * Read-only product view: id, whether it can be bought or is owned, localized title, description
 * and price text, currency, numeric price, token and type.
 */
namespace DRARITEC.Purchasing
{
    public interface IProduct
    {
        string Id { get; }
        bool CanBePurchased { get; }
        bool IsPurchased { get; }
        string LocalizedTitle { get; }
        string LocalizedDescription { get; }
        string LocalizedPrice { get; }
        string Currency { get; }
        float Price { get; }
        string PurchaseToken { get; }
        
        ProductType ProductType { get; }
    }
}
