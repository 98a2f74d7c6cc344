/*
 * Holds a single number: the points currently available.
 */
namespace Melvalio.Poco.Models.RewardPoints
{
    public class RewardPointsCurrentAvailableModel
    {
        public int Points { get; set; }
    }
}
