/*
 * Refund for a whole order, serialized with explicit JSON names: HarrisOrderId as "HDOrderId", the
 * total as "RefundAmt" and the line items as "orderItems". Each item uses the names set on
 * OrderItemRefundModel.
 */
using Melvalio.Poco.Models.Support.Customers;

using Newtonsoft.Json;

using System.Collections.Generic;

namespace Melvalio.Poco.Models.HarrisData
{
    public class OrderRefundModel
    {
        [JsonProperty("SalesOrderId")]
        public string SalesOrderId { get; set; }

        [JsonProperty("HDOrderId")]
        public string HarrisOrderId { get; set; }

        [JsonProperty("RefundAmt")]
        public decimal OrderRefundAmount { get; set; }

        [JsonProperty("orderItems")]
        public List<OrderItemRefundModel> OrderItems { get; set; }
    }
}
