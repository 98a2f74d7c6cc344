/*
 * Reply holding the rate options read from the "ratesOut" JSON array.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

namespace Melvalio.Poco.Models.HarrisData.Shipping
{
    public class ShippingResponse
    {
        [JsonProperty("ratesOut")]
        public List<ShippingResponseItem> RatesOut { get; set; }
    }
}
