using Newtonsoft.Json;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// Store data of one product as the billing plugin lists it; the price comes both as display text
    /// and in micro-units of the currency.
    /// </summary>
    public class SkuDetails
    {
        [JsonProperty("product_id")]
        public string ProductId;
        [JsonProperty("title")]
        public string Title;
        [JsonProperty("description")]
        public string Description;
        [JsonProperty("price")]
        public string Price;
        [JsonProperty("price_amount_micros")]
        public long PriceAmountMicros;
        [JsonProperty("price_currency_code")]
        public string PriceCurrencyCode;
    }
}
