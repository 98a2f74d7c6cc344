/*
 * A profile reduced to two strings: an id and an e-mail.
 */
namespace Melvalio.Poco.Models.Users
{
    public class CustomerProfileViewModel
    {
        public string Id { get; set; }
        public string Email { get; set; }
    }
}
