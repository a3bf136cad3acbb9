/*
 * The same callbacks, with the loaded list given as a JSON string.
 */
namespace DRARITEC.Purchasing
{
    public interface ISkuDetailsResponseListenerUnityWrapper
    {
        void OnSkuDetailsSuccessfullyLoaded(string skuDetailsListInJson);
        void OnSkuDetailsRequestFailed();
    }
}
