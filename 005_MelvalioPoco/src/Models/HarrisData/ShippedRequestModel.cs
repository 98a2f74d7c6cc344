/*
 * Request for the shipped step: a required sales order id, a paid flag, a tracking number and a
 * product list. No JsonProperty names are set, so properties serialize under their declared names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvalio.Poco.Extensions;

using Newtonsoft.Json;

namespace Melvalio.Poco.Models.HarrisData
{
    public class ShippedRequestModel
    {
        [Required]
        public string SalesOrderId { get; set; }
        public bool Paid { get; set; }
        public string TrackingNumber { get; set; }
        public List<OrderItemHarrisProductModel> OrderItemHarrisProductIds { get; set; }
    }
}
