/*
 * One history entry: a UTC date, a points amount and a description.
 */
using System;

namespace Melvalio.Poco.Models.RewardPoints
{
    public class RewardPointsHistoryModel
    {
        public DateTime DateUtc { get; set; }
        public int Points { get; set; }
        public string Description { get; set; }
    }
}
