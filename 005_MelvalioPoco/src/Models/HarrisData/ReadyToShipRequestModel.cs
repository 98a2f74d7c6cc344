/*
 * Request for the ready-to-ship step: a required sales order id, a paid flag, and a list of UPC
 * and quantity pairs that may be null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvalio.Poco.Extensions;

namespace Melvalio.Poco.Models.HarrisData
{
    public class ReadyToShipRequestModel
    {
        [Required]
        public string SalesOrderId { get; set; }

        public bool Paid { get; set; }
        public List<OrderItemHarrisProductModel> OrderItemHarrisProductIds { get; set; }
    }
}
