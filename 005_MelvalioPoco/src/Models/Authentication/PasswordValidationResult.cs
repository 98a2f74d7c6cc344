/*
 * Result of a password check: IsValid is true exactly when ErrorMessage is null or empty.
 */
namespace Melvalio.Poco.Models.Authentication
{
    public class PasswordValidationResult
    {
        public string ErrorMessage { get; set; }

        public bool IsValid()
        {
            return string.IsNullOrEmpty(ErrorMessage);
        }
    }
}
