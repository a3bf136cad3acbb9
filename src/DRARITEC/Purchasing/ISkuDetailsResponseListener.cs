/*
 * Receives the loaded SkuDetails as a list, or notice that the request failed.
 */
namespace DRARITEC.Purchasing
{
    public interface ISkuDetailsResponseListener
    {
        void OnSkuDetailsSuccessfullyLoaded(System.Collections.Generic.List<SkuDetails> skuDetailsList);
        void OnSkuDetailsRequestFailed();
    }
}
