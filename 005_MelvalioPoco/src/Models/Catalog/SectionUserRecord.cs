/*
 * Names a section and its integer caliber number, with an id.
 */
namespace Melvalio.Poco.Models.Catalog;

public class SectionUserRecord
{
    public string Id { get; set; }
    public string Name { get; set; }
    public int CaliberNumber { get; set; }
}
