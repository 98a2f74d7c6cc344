/*
 * Holds grid rows in Data with a Total that is set separately, not computed from Data.Count.
 */
using System.Collections.Generic;

namespace Melvalio.Poco.Models.Grids
{
    public class DataSourceResult<TPoco> where TPoco : class
    {
        public List<TPoco> Data { get; set; }
        public int Total { get; set; }
    }
}
