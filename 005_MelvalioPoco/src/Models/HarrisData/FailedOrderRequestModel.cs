/*
 * Identifies a failed order by its sales order id, which must be present and non-empty.
 */
using System.ComponentModel.DataAnnotations;

using Melvalio.Poco.Extensions;

namespace Melvalio.Poco.Models.HarrisData
{
    public class FailedOrderRequestModel
    {
        [Required]
        public string SalesOrderId { get; set; }
    }
}
