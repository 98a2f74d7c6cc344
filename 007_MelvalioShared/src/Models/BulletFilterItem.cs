/*
 * An id and name pair for one entry in a bullet filter.
 */
namespace Melvalio.Shared.Models
{
    public class BulletFilterItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
