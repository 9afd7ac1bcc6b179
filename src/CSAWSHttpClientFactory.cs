using Amazon.Runtime;
using System.Net.Http;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    /// <summary>
    /// Gives the AWS SDK HttpClients on the browser's fetch. The SDK's own handler needs sockets,
    /// which WebAssembly does not have.
    /// </summary>
    public class CSAWSHttpClientFactory : HttpClientFactory
    {
        public override HttpClient CreateHttpClient(IClientConfig clientConfig)
        {
            return new HttpClient(new HttpClientHandler());
        }
    }
}
