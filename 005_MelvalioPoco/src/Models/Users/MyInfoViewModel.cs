/*
 * Adds nothing to its base type and serves only as a distinct name for it.
 */
using Melvalio.Poco.Models.Authentication;

namespace Melvalio.Poco.Models.Users
{
    public class MyInfoViewModel : MelvalioSsoUser
    {
    }
}
