/*
 * Holds a token response: access and refresh tokens, token type, expiry and user name, all kept as
 * strings.
 */
namespace Melvalio.Shared
{
    public class AccessTokenResponse
    {
        public string access_token { get; set; }

        public string token_type { get; set; }

        public string expires_in { get; set; }

        public string userName { get; set; }

        public string refresh_token { get; set; }
    }
}
