/*
 * Product kinds numbered from 1, so the default zero value matches no member.
 */
namespace DRARITEC.Purchasing
{
    public enum ProductType
    {
        Consumable = 1,
        NonConsumable = 2,
        Subscription = 3,
    }
}
