/*
 * Holds the resource endpoints for the configured client, each with an app name, client ID and API
 * base URL, and answers lookups against that list. The constructor fills the list synchronously.
 * When online, it fetches the list from /api/Endpoints/{ClientId} and caches it as JSON in MAUI
 * Preferences; otherwise it reads the cached copy back. The SSO getters only return the static
 * GlobalConfig values.
 */
using Obnolia.Extensions;
using Melvalio.Poco.Models.Endpoints;
using Melvalio.SDK.Configuration;
using Melvalio.SDK.Services;

namespace Melvalio.SDK.Endpoints
{
    public class EndpointManager : LowLevelBaseService
    {
        private List<ResourceEndpointModel> _resourceEndpoints
        {
            get;
            set;
        }

        public EndpointManager() : base()
        {
            // Blocks until loading finishes, so lookups right after construction see the loaded
            // list; every new instance repeats the load.
            AsyncTask.RunSync(() => LoadEndpointsAsync());
        }

        public string GetApiEndpointForSso()
        {
            return GlobalConfig.BaseApiUrl;
        }

        public string GetSsoAuthorityEndpoint()
        {
            return GlobalConfig.Authority;
        }

        public string GetEndpointForClientId(string clientId)
        {
            // If several entries share the client ID, the first one wins; the result is null when
            // none match.
            return _resourceEndpoints.Where(m => m.ClientId == clientId)
                                     .Select(m => m.ApiBaseUrl)
                                     .FirstOrDefault();
        }

        public string GetEndpointForClientName(string name)
        {
            // Same rules as the client-ID lookup, but matching on AppName.
            return _resourceEndpoints.Where(m => m.AppName == name)
                                     .Select(m => m.ApiBaseUrl)
                                     .FirstOrDefault();
        }

        internal async Task GetAllApiEndpointsAsync()
        {
            _resourceEndpoints = await this.GetAsync<List<ResourceEndpointModel>>($"/api/Endpoints/{GlobalConfig.ClientId}");
        }

        private void SaveEndpointsToLocalStorage()
        {
            try
            {
                string allEndpoints = Newtonsoft.Json.JsonConvert.SerializeObject(_resourceEndpoints);
                // Any failure is swallowed, so a later offline start may find an older cached list
                // or none at all.
                Microsoft.Maui.Storage.Preferences.Set("ApiEndpoints", allEndpoints);
            }
            catch { }
        }

        private List<ResourceEndpointModel> LoadEndpointsFromLocalStorage()
        {
            try
            {
                string allEndpoints = Microsoft.Maui.Storage.Preferences.Get("ApiEndpoints", "");
                // A missing key reads as an empty string; whether that parses to null or throws,
                // the caller gets an empty list.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<ResourceEndpointModel>>(allEndpoints)
                       ?? new List<ResourceEndpointModel>();
            }
            catch
            {
                return new List<ResourceEndpointModel>();
            }
        }

        private async Task LoadEndpointsAsync()
        {
            // Any result from IsOnline other than true takes the cache path.
            if (IsOnline() == true)
            {
                await GetAllApiEndpointsAsync();
                // The list is saved only after a fetch, so the cache holds the last list fetched
                // online.
                SaveEndpointsToLocalStorage();
            }
            else
            {
                _resourceEndpoints = LoadEndpointsFromLocalStorage();
            }

        }


    }
}
