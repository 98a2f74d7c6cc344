/*
 * Carries the client id and both current tokens for a token refresh request.
 */
namespace Melvalio.Poco.Models.Authentication
{
    public class RefreshTokenModel
    {
        public string ClientId { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
