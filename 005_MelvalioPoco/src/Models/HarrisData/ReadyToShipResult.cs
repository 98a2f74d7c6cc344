/*
 * Outcome for one sales order: a success flag, with any errors held as a single string.
 */
using Melvalio.Poco.Extensions;

namespace Melvalio.Poco.Models.HarrisData
{
    public class ReadyToShipResult
    {
        public string SalesOrderId { get; set; }
        public bool IsSuccessful { get; set; }
        public string Errors { get; set; }
    }
}
