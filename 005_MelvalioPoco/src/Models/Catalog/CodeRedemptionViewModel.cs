/*
 * Holds a code with the outcome of checking it: validity, an error message, and a platform flag
 * with its URL.
 */
namespace Melvalio.Poco.Models.Catalog
{
    public class CodeRedemptionViewModel
    {
        public string Code { get; set; }
        public bool IsApple { get; set; }
        public string AppleUrl { get; set; }
        public bool IsValid { get; set; }
        public string ErrorMessage { get; set; }
    }
}
