/*
 * One rate option: a ShipViaCd code read from "shipViaCd" and its decimal rate from "shipRate".
 */
using Newtonsoft.Json;

namespace Melvalio.Poco.Models.HarrisData.Shipping
{
    public class ShippingResponseItem
    {
        [JsonProperty("shipViaCd")]
        public string ShipViaCd { get; set; }

        [JsonProperty("shipRate")]
        public decimal ShipRate { get; set; }
    }
}
