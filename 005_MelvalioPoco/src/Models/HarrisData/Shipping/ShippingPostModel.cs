/*
 * Full shipping request: the header is sent as "ShipHdrIn" and the items as "ShipItemsIn", built
 * from ShippingPostHeader and ShippingItem.
 */
using Melvalio.Poco.Extensions;

using Newtonsoft.Json;

using System.Collections.Generic;

namespace Melvalio.Poco.Models.HarrisData.Shipping
{
    public class ShippingPostModel
    {
        [JsonProperty("ShipHdrIn")]
        public ShippingPostHeader ShippingHeader { get; set; }

        [JsonProperty("ShipItemsIn")]
        public List<ShippingItem> ShippingItems { get; set; }
    }
}
