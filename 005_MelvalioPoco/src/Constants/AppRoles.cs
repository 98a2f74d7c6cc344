/*
 * Declares seven string constants named for roles; as const values they are compiled into callers,
 * so changing one needs a rebuild of each user.
 */
namespace Melvalio.Poco.Constants
{
    public class AppRoles
    {
        public const string SystemAdmin = "System Admin";
        public const string MobileUser = "Mobile User";
        public const string Admin = "Admin";
        public const string UnregisteredUser = "Unregistered User";
        public const string Associate = "Associate";
        public const string IdeaBank = "IdeaBank";
        public const string Proception = "Proception";
    }
}
