using Newtonsoft.Json;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// A purchase record of the billing plugin, parsed from its JSON.
    /// </summary>
    public class Purchase
    {
        [JsonProperty("product_id")]
        public string ProductId;
        [JsonProperty("purchase_token")]
        public string PurchaseToken;
    }
}
