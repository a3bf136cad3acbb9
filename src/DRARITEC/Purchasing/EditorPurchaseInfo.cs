/*
 * Pairs a product id with its product type as two public fields.
 */
namespace DRARITEC.Purchasing
{
    public class EditorPurchaseInfo
    {
        public string Id;
        public ProductType ProductType;
    }
}
