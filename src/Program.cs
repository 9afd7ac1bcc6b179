/*
 * Builds the WebAssembly host, then wires the shared script and S3 helpers, and only then starts
 * serving components.
 */
using Amazon;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    public class Program
    {
        /// <summary>
        /// Starts the app: reads the customers API's address and the AWS settings from appsettings,
        /// and hands the app's IJSRuntime and HttpClient to the helpers.
        /// </summary>
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");

            CSClientBlazorWasmStatic.BaseAddress = builder.Configuration["BaseAddress"];
            CSClientBlazorWasmStatic.PathBase = builder.Configuration["PathBase"];
            builder.Services.AddSingleton(sp => new HttpClient { BaseAddress = new Uri(new Uri(CSClientBlazorWasmStatic.BaseAddress), CSClientBlazorWasmStatic.PathBase) });
            // Set before InitAsync runs, so any SDK client created after this line uses the
            // fetch-based factory.
            AWSConfigs.HttpClientFactory = new CSAWSHttpClientFactory();

            var host = builder.Build();
            var jsRuntime = host.Services.GetRequiredService<IJSRuntime>();
            CSAWSChimeHelper.SharedInstance.JSRuntime = jsRuntime;
            CSAWSS3Helper.SharedInstance.JSRuntime = jsRuntime;
            CSAWSS3Helper.SharedInstance.Http = host.Services.GetRequiredService<HttpClient>();
            var aws = builder.Configuration.GetSection("AWS");
            // Awaited before RunAsync, so the S3 helper is initialized before any component
            // renders.
            await CSAWSS3Helper.SharedInstance.InitAsync(aws["AccessKeyId"], aws["SecretAccessKey"], aws["Region"], aws["BucketName"]);

            await host.RunAsync();
        }
    }
}
