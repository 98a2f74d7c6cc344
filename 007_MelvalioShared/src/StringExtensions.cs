/*
 * Parses text to float, returning float.MaxValue instead of throwing when the text is null or not
 * a number.
 */
namespace Melvalio.Shared
{
    public static class StringExtensions
    {
        public static float ToFloat(this string text)
        {
            return float.TryParse(text, out var value) ? value : float.MaxValue;
        }
    }
}
