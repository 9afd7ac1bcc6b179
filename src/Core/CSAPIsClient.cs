using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace talretra.cs.core.net
{
    /// <summary>
    /// Calls the customers API through the HttpClient it is given, on that client's base address.
    /// </summary>
    public class CSAPIsClient
    {
        readonly HttpClient httpClient;

        public CSAPIsClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Gives the absolute URL of a route relative to the client's base address.
        /// </summary>
        public string RequestPath(string relativeUrl)
        {
            return new Uri(httpClient.BaseAddress, relativeUrl).ToString();
        }

        /// <summary>
        /// Asks the API for a JSON answer.
        /// </summary>
        public void AddHeaders(HttpRequestMessage httpRequestMessage)
        {
            httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Gives the value as JSON content for a request body.
        /// </summary>
        public HttpContent Serialize(object value)
        {
            return JsonContent.Create(value);
        }

        /// <summary>
        /// Sends the request and gives the API's answer.
        /// </summary>
        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage)
        {
            return httpClient.SendAsync(httpRequestMessage);
        }
    }
}
