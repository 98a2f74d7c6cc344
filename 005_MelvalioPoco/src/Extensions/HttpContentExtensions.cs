/*
 * Extension methods that move JSON over HttpClient with Newtonsoft.Json. One deserializes a
 * response body into a given type. Two serialize an object into a UTF-8 application/json body and
 * send it by POST or PUT.
 */
using Newtonsoft.Json;

using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Melvalio.Poco.Extensions
{
    public static class HttpContentExtensions
    {
        /// <summary>
        /// Deserializes directly from the response stream instead of reading the body into a string
        /// first; all three readers are disposed when the using blocks end.
        /// </summary>
        public static async Task<T> ReadAsAsync<T>(this HttpContent content)
        {
            using (var stream = await content.ReadAsStreamAsync())
            using (var streamReader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(streamReader))
            {
                return new JsonSerializer().Deserialize<T>(jsonReader);
            }
        }

        /// <summary>
        /// The status code is not checked here, so a failure status still comes back as a normal
        /// response. A null value is sent as the JSON text null.
        /// </summary>
        public static Task<HttpResponseMessage> PostJsonAsync(this HttpClient client, string requestUri, object value)
        {
            var content = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
            return client.PostAsync(requestUri, content);
        }

        public static Task<HttpResponseMessage> PutJsonAsync(this HttpClient client, string requestUri, object value)
        {
            var content = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
            return client.PutAsync(requestUri, content);
        }
    }
}
