/*
 * Builds, sends and checks JSON HTTP requests for the SDK services. Every Get, Post, Put and
 * Delete goes through SendAsync. SendAsync joins a base URL with the relative path and adds a
 * bearer header from the token given to the constructor or, when configured, from the one saved in
 * Preferences. It also serializes any body as UTF-8 JSON. Non-success replies throw a
 * MelvalioException that carries the server's field errors; the typed methods read successful
 * replies into the requested type.
 */
using System.Net.Http.Headers;
using Melvalio.Poco.Exceptions;
using Melvalio.Poco.Extensions;
using Melvalio.Poco.Models.Authentication;
using Melvalio.SDK.Configuration;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Melvalio.SDK.Services
{
    /// <summary>
    /// JSON client of the Melvalio web API: the base URL is GlobalConfig.BaseApiUrl unless a service overrides it,
    /// and calls carry the given token, or the stored one when the SDK was configured to load tokens.
    /// </summary>
    public class LowLevelBaseService
    {
        internal const string UserTokenKey = "UserToken";
        private static readonly HttpClient _httpClient = new HttpClient();
        private readonly UserToken? _token;
        protected string? _overrideBaseUrlWithThisUrl;

        public LowLevelBaseService(UserToken? token = null)
        {
            _token = token;
        }

        internal static UserToken? LoadStoredToken()
        {
            // An empty stored string deserializes to null, so with no saved token this returns
            // null.
            return JsonConvert.DeserializeObject<UserToken>(Preferences.Get(UserTokenKey, ""));
        }

        protected bool IsOnline()
        {
            return Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
        }

        protected async Task<T> GetAsync<T>(string relativeUrl)
        {
            var response = await SendAsync(HttpMethod.Get, relativeUrl, null);
            return await response.Content.ReadAsAsync<T>();
        }

        protected Task GetAsync(string relativeUrl) => SendAsync(HttpMethod.Get, relativeUrl, null);

        protected async Task<T> PostAsync<T>(string relativeUrl, object body)
        {
            var response = await SendAsync(HttpMethod.Post, relativeUrl, body);
            return await response.Content.ReadAsAsync<T>();
        }

        protected async Task<T> PutAsync<T>(string relativeUrl, object body)
        {
            var response = await SendAsync(HttpMethod.Put, relativeUrl, body);
            return await response.Content.ReadAsAsync<T>();
        }

        protected Task DeleteAsync(string relativeUrl) => SendAsync(HttpMethod.Delete, relativeUrl, null);

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string relativeUrl, object? body)
        {
            var baseUrl = _overrideBaseUrlWithThisUrl ?? GlobalConfig.BaseApiUrl;
            // Trimming both sides joins the two parts with exactly one slash, so a base ending in
            // a slash and a path such as /api/Videos still meet at a single slash.
            var request = new HttpRequestMessage(method, baseUrl.TrimEnd('/') + "/" + relativeUrl.TrimStart('/'));
            // A constructor token always wins. Otherwise the saved token is read again on each
            // request, so a refreshed token is picked up.
            var token = _token ?? (GlobalConfig.LoadTokens ? LoadStoredToken() : null);
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");

            var response = await _httpClient.SendAsync(request);
            if (!response.IsSuccessStatusCode)
            {
                var text = await response.Content.ReadAsStringAsync();
                Dictionary<string, string>? errors = null;
                try { errors = JsonConvert.DeserializeObject<Dictionary<string, string>>(text); } catch (JsonException) { }
                // Without parsed errors, the status name is paired with the raw body, so a 404
                // reply whose body reads missing carries NotFound with missing.
                throw new MelvalioException($"{(int)response.StatusCode} {response.ReasonPhrase}")
                    .AddHttpError(errors ?? new Dictionary<string, string> { { response.StatusCode.ToString(), text } });
            }
            return response;
        }
    }
}
