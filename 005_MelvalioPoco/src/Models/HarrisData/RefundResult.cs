using Melvalio.Poco.Extensions;
using Melvalio.Poco.Interfaces;


namespace Melvalio.Poco.Models.HarrisData
{
    public class RefundResult
    {
        public string AuthNetId { get; set; }
        public decimal RefundAmt { get; set; }
    }
}
