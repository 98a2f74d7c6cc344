/*
 * Sets up the SDK by checking the client ID, storing it with the token-loading flag, and choosing
 * authority and API base URLs for the requested environment. An environment variable can then
 * replace both URLs, and the shared EndpointManager is built last. Every value is written to
 * static GlobalConfig, so a later call overwrites the settings of an earlier one.
 */
using Melvalio.Poco.Enums;
using Melvalio.Poco.Exceptions;
using Melvalio.SDK.Endpoints;

namespace Melvalio.SDK.Configuration
{
    public class MelvalioSdkConfiguration
    {
        public static void Configure(ApiEnvironment apiEnvironment, string? clientId, bool loadTokens = true)
        {
            // An empty string is rejected the same as null, and the check runs before any
            // GlobalConfig value changes, so a failed call leaves the earlier settings in place.
            if (string.IsNullOrEmpty(clientId)) throw new MelvalioException("ClientId cannot be null", new NullReferenceException("clientId"));

            GlobalConfig.ClientId = clientId;
            GlobalConfig.LoadTokens = loadTokens;

            switch (apiEnvironment)
            {
                case ApiEnvironment.Development:
                    GlobalConfig.Authority = "https://auth-dev.example";
                    GlobalConfig.BaseApiUrl = "https://authapi-dev.example";
                    break;

                case ApiEnvironment.Feature:
                    GlobalConfig.Authority = "https://auth-feature.example";
                    GlobalConfig.BaseApiUrl = "https://authapi-feature.example";
                    break;

                case ApiEnvironment.Beta:
                    GlobalConfig.Authority = "https://auth-beta.example";
                    GlobalConfig.BaseApiUrl = "https://authapi-beta.example";
                    break;

                case ApiEnvironment.Production:
                    GlobalConfig.Authority = "https://auth.example";
                    GlobalConfig.BaseApiUrl = "https://authapi.example";
                    break;

                case ApiEnvironment.Testing:
                    GlobalConfig.Authority = "https://auth-qa.example";
                    GlobalConfig.BaseApiUrl = "https://authapi-qa.example";
                    break;

                // Any enum value not matched above falls through to these local ports.
                default: //localHost
                    GlobalConfig.Authority = "https://localhost:44375";
                    GlobalConfig.BaseApiUrl = "https://localhost:44393";
                    break;
            }

            var localApiUrl = Environment.GetEnvironmentVariable("MELVALIO_API_URL"); // a Melvalio server on this machine (stubs/Server)
            // When the variable is set, it wins over the environment switch and points both
            // authority and API at the same URL.
            if (!string.IsNullOrEmpty(localApiUrl))
                GlobalConfig.Authority = GlobalConfig.BaseApiUrl = localApiUrl;

            // This must come last because the constructor loads endpoints at once using
            // GlobalConfig.ClientId set above.
            GlobalConfig.EndpointManager = new EndpointManager();
        }

    }
}
