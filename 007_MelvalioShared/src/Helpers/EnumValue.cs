/*
 * Pairs an enum's integer value with its display name for selection lists.
 */
namespace Melvalio.Shared.Helpers
{
    public class EnumValue
    {
        public int Value { get; set; }
        public string DisplayName { get; set; }
    }
}
