/*
 * Process-wide static settings that MelvalioSdkConfiguration.Configure fills in and that the
 * endpoint manager and services read.
 */
using Melvalio.SDK.Endpoints;

namespace Melvalio.SDK.Configuration
{
    internal class GlobalConfig
    {
        public static string BaseApiUrl { get; set; }
        public static string Authority { get; set; }
        public static string ClientId { get; set; }
        public static string ApiScopeName { get; set; }
        public static bool LoadTokens { get; set; }

        public static EndpointManager? EndpointManager { get; set; }
    }

}
