/*
 * The base user type with one added flag for whether the user is active.
 */
using Melvalio.Poco.Models.Authentication;

namespace Melvalio.Poco.Models.Users
{
    public class UserViewModel : MelvalioSsoUser
    {
        public bool IsActive { get; set; }
    }
}
