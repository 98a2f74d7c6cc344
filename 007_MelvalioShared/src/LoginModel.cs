/*
 * Carries credentials for a password-grant login, with grant_type set to "password" by the
 * constructor, plus a separate pair holding a Twitter token and secret.
 */
namespace Melvalio.Shared
{
    public class LoginModel
    {
        public LoginModel(string username, string password)
        {
            this.username = username;
            this.password = password;
            this.grant_type = "password";
        }

        public string username { get; set; }
        public string password { get; set; }
        public string grant_type { get; set; }
    }

	public class RegisterTwitterModel
	{
		public string TwitterToken { get; set; }
		public string TwitterSecret { get; set; }
	}
}
