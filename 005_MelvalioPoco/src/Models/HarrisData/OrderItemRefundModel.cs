/*
 * One refunded line item. JsonProperty renames each field in JSON, so Sku travels as "item" and
 * RefundAmount as "itemPrice"; raw JSON must use those keys.
 */
using Melvalio.Poco.Extensions;

using Newtonsoft.Json;

namespace Melvalio.Poco.Models.HarrisData
{
    public class OrderItemRefundModel
    {
        [JsonProperty("item")]
        public string Sku { get; set; }

        [JsonProperty("itemPrice")]
        public decimal RefundAmount { get; set; }

        [JsonProperty("extAmt")]
        public decimal TotalAmount { get; set; }

        [JsonProperty("itemQty")]
        public int Quantity { get; set; }
    }
}
