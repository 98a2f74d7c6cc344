/*
 * One item and its quantity in a shipping request; the JSON names match the property names
 * exactly.
 */
using Melvalio.Poco.Extensions;

using Newtonsoft.Json;

namespace Melvalio.Poco.Models.HarrisData.Shipping
{
    public class ShippingItem
    {
        [JsonProperty("Item")]
        public string Item { get; set; }

        [JsonProperty("ItemQty")]
        public int ItemQty { get; set; }
    }
}
