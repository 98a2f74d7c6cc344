/*
 * One grid row holding a user's id and e-mail as strings.
 */
namespace Melvalio.Poco.Models.Users
{
    public class UserGridRecord
    {
        public string Id { get; set; }
        public string Email { get; set; }
    }
}
