/*
 * Plain user record holding an id, a username, and first and last names.
 */
namespace Melvalio.Shared
{
    public class User
    {
        public string Id { get; set; }

        public string Username { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
