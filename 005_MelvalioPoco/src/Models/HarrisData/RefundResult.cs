/*
 * Holds a refund amount together with the AuthNetId reported for it.
 */
using Melvalio.Poco.Extensions;


namespace Melvalio.Poco.Models.HarrisData
{
    public class RefundResult
    {
        public string AuthNetId { get; set; }
        public decimal RefundAmt { get; set; }
    }
}
