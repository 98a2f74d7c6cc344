// Stand-in for Microsoft.WindowsAzure.MobileServices' client (Azure Mobile Apps): it reaches the tables of the server at
// the URL it is given (GET/POST/PATCH/DELETE tables/{name}) through the app's HTTP handlers, and serves local sync tables.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.WindowsAzure.MobileServices
{
    public interface IMobileServiceClient
    {
        MobileServiceJsonSerializerSettings SerializerSettings { get; }
        IMobileServiceSyncContext SyncContext { get; }
        IMobileServiceSyncTable<T> GetSyncTable<T>();
    }

    public class MobileServiceClient : IMobileServiceClient
    {
        readonly HttpClient http;

        public MobileServiceClient(string mobileAppUri, params HttpMessageHandler[] handlers)
        {
            MobileAppUri = new Uri(mobileAppUri.TrimEnd('/') + "/");
            for (int i = 0; i < handlers.Length - 1; i++)
                ((DelegatingHandler)handlers[i]).InnerHandler = handlers[i + 1];
            http = new HttpClient(handlers.FirstOrDefault() ?? new HttpClientHandler()) { BaseAddress = MobileAppUri };
            http.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
            SyncContext = new MobileServiceSyncContext(this);
        }

        public Uri MobileAppUri { get; }
        public MobileServiceJsonSerializerSettings SerializerSettings { get; } = new MobileServiceJsonSerializerSettings();
        public IMobileServiceSyncContext SyncContext { get; }

        public IMobileServiceSyncTable<T> GetSyncTable<T>() =>
            new MobileServiceSyncTable<T>(this, SerializerSettings.ContractResolver.ResolveTableName(typeof(T)));

        /// <summary>Stands in for DatasyncClient.GetOfflineTable: an offline table in this client's local store.</summary>
        public Microsoft.Datasync.Client.IOfflineTable<T> GetOfflineTable<T>() => (MobileServiceSyncTable<T>)GetSyncTable<T>();

        internal JsonSerializer Serializer => JsonSerializer.Create(SerializerSettings);

        internal async Task<JToken> SendAsync(HttpMethod method, string path, JObject body = null)
        {
            var request = new HttpRequestMessage(method, path);
            if (body != null)
                request.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json");
            var response = await http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            var json = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
            if (response.StatusCode == HttpStatusCode.PreconditionFailed)
                throw new MobileServicePreconditionFailedException(request, response, json as JObject);
            if (!response.IsSuccessStatusCode)
                throw new MobileServiceInvalidOperationException($"The request could not be completed. ({response.ReasonPhrase})", request, response);
            return json;
        }
    }

    public class MobileServiceJsonSerializerSettings : JsonSerializerSettings
    {
        public MobileServiceJsonSerializerSettings() { base.ContractResolver = ContractResolver; }

        public new MobileServiceContractResolver ContractResolver { get; } = new MobileServiceContractResolver();
    }

    /// <summary>Names properties in camel case and a table after its item type.</summary>
    public class MobileServiceContractResolver : CamelCasePropertyNamesContractResolver
    {
        /// <summary>
        /// This is always the type's name, unlike the SDK's resolver, which first takes a name
        /// given by a DataTable or JsonContainer attribute.
        /// </summary>
        public virtual string ResolveTableName(Type type) => type.Name;
    }

    public static class MobileServiceSystemColumns
    {
        public const string Id = "id";
        public const string Version = "version";
        public const string CreatedAt = "createdAt";
        public const string UpdatedAt = "updatedAt";
        public const string Deleted = "deleted";
    }

    public static class CurrentPlatform
    {
        public static void Init() { }
    }

    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        public MobileServiceInvalidOperationException(string message, HttpRequestMessage request, HttpResponseMessage response) : base(message)
        {
            Request = request;
            Response = response;
        }

        public HttpRequestMessage Request { get; }
        public HttpResponseMessage Response { get; }
    }

    public class MobileServicePreconditionFailedException : MobileServiceInvalidOperationException
    {
        public MobileServicePreconditionFailedException(HttpRequestMessage request, HttpResponseMessage response, JObject value)
            : base("The server's version did not match the passed version.", request, response)
        {
            Value = value;
        }

        public JObject Value { get; }
    }
}
