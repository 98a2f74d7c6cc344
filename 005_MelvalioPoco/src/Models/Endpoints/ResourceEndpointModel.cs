/*
 * Holds an app name, a client id and the base URL of an API.
 */
using Newtonsoft.Json;

namespace Melvalio.Poco.Models.Endpoints
{
    public class ResourceEndpointModel
    {
        public string AppName { get; set; }
        public string ClientId { get; set; }
        public string ApiBaseUrl { get; set; }
    }
}
