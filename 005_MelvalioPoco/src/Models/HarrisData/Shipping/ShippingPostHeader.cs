/*
 * Destination part of a shipping request. CustomerNumber travels as "ShipToCustNo" and may be
 * null, which by default is written as JSON null.
 */
using Melvalio.Poco.Extensions;

using Newtonsoft.Json;

namespace Melvalio.Poco.Models.HarrisData.Shipping
{
    public class ShippingPostHeader
    {
        [JsonProperty("ShipToCustNo")]
        public int? CustomerNumber { get; set; }

        [JsonProperty("ShipToZip")]
        public string ShipToZip { get; set; }

        [JsonProperty("DropShip")]
        public bool DropShip { get; set; }
    }
}
