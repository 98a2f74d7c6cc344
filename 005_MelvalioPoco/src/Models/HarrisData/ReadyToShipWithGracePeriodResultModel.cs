/*
 * Wraps a ready-to-ship result with a flag that says whether a grace-period job should be created.
 */
using Melvalio.Poco.Extensions;


namespace Melvalio.Poco.Models.HarrisData
{
    public class ReadyToShipWithGracePeriodResultModel
    {
        public ReadyToShipResult Result { get; set; }
        public bool CreateGracePeriodJob { get; set; }
    }
}
