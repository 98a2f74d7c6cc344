/*
 * Declares the two string constants Read and Edit, whose values equal their member names.
 */
namespace Melvalio.Poco.Constants
{
    public class AppSuffixes
    {
        public const string Read = "Read";
        public const string Edit = "Edit";
    }
}
