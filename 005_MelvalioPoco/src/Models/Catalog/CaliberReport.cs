/*
 * Pairs an id and name with an integer count for one report row.
 */
namespace Melvalio.Poco.Models.Catalog
{
    public class CaliberReport
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
    }
}
