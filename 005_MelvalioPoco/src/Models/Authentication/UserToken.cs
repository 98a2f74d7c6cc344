/*
 * Token set with separate UTC issue times for the access and refresh tokens; ExpiresInSeconds
 * holds a count of seconds, not a point in time.
 */
using System;
using Melvalio.Poco.Extensions;

namespace Melvalio.Poco.Models.Authentication
{
    public class UserToken
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string IdentityToken { get; set; }
        public DateTime AccessTokenIssueDateUtc { get; set; }
        public int ExpiresInSeconds { get; set; }
        public DateTime RefreshTokenIssueDateUtc { get; set; }
        public string Authority { get; set; }
    }
}
