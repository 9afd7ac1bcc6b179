/*
 * Keeps one set of S3 credentials and one bucket on a shared instance, and uses them to upload
 * files, start media conversion and fetch object URLs. InitAsync stores the credentials, region
 * and bucket, then calls a page-global script function. Script calls back into the static
 * UploadedFilesAsync, which reaches that stored state through SharedInstance and posts a
 * transmuxing request for HLS playlist files. JSRuntime and Http must be set, and InitAsync must
 * run on SharedInstance, before the callback, RunMediaConvertAsync or GetPrivateUrl can use those
 * fields.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using talretra.cs.core.net;
using talretra.cs.core.net.Models.Helper;
using talretra.cs.core.net.Models.Types;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Http;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    public class CSAWSS3Helper : IAsyncDisposable
    {
        /// <summary>
        /// The static callbacks only see the state of this instance, so every InitAsync that should
        /// feed them must be called on it.
        /// </summary>
        public static CSAWSS3Helper SharedInstance { get; } = new CSAWSS3Helper();

        /// <summary>
        /// Program hands in the app's IJSRuntime and HttpClient; the API client is made on each use,
        /// so it calls through that HttpClient.
        /// </summary>
        public IJSRuntime JSRuntime { get; set; }
        public HttpClient Http { get; set; }
        /// <summary>
        /// A new client is built on every read, so one RunMediaConvertAsync call creates four
        /// clients, all sending through the same Http.
        /// </summary>
        CSAPIsClient client => new CSAPIsClient(Http);

        string accessKeyId;
        string secretAccessKey;
        RegionEndpoint region;
        string bucketName;

        public async ValueTask InitAsync(string accessKeyId, string secretAccessKey, string region, string bucketName)
        {
            this.accessKeyId = accessKeyId;
            this.secretAccessKey = secretAccessKey;
            this.region = RegionEndpoint.GetBySystemName(region);
            this.bucketName = bucketName;

            // Runs after the fields are set, so a callback that arrives once this returns already
            // sees the credentials and bucket.
            await JSRuntime.InvokeVoidAsync("AddEventHandler_UploadedFilesAsync");
        }

        public async ValueTask UploadFileAsync(string accessKeyId, string secretAccessKey, string region, string bucketName, IBrowserFile file)
        {
            using var memoryStream = new System.IO.MemoryStream();
            // The whole file is buffered in memory before the bytes go to JS. long.MaxValue turns off
            // the default size limit of OpenReadStream, so files of any size can be uploaded.
            await using var fileStream = file.OpenReadStream(long.MaxValue);
            await fileStream.CopyToAsync(memoryStream);
            var contentBytes = memoryStream.ToArray();

            // Takes its credentials and bucket from its own parameters rather than from the stored
            // fields; the bytes go to script as one array.
            await JSRuntime.InvokeVoidAsync("UploadFile", accessKeyId, secretAccessKey, region, bucketName, file.Name, contentBytes);
        }

        /// <summary>
        /// Puts the stream into the bucket as subDirectoryInBucket/fileNameInS3, with the credentials
        /// that SharedInstance was initialised with.
        /// </summary>
        public async Task UploadFileFromStreamToS3Async(System.IO.Stream stream, long size, RegionEndpoint region, string bucketName, string subDirectoryInBucket, string fileNameInS3)
        {
            // The credentials come from SharedInstance and the region from the parameter,
            // whichever instance this runs on.
            using var s3Client = new AmazonS3Client(new BasicAWSCredentials(SharedInstance.accessKeyId, SharedInstance.secretAccessKey), region);
            var request = new PutObjectRequest
            {
                BucketName = bucketName,
                Key = $"{subDirectoryInBucket}/{fileNameInS3}",
                InputStream = stream
            };
            // The length is given up front because the stream is handed to the SDK as it is.
            request.Headers.ContentLength = size;
            await s3Client.PutObjectAsync(request);
        }

        protected async Task RunMediaConvertAsync(List<CSUploadedFile> files)
        {
            var request = new CSTransmuxingRequest
            {
                Urls = new List<string>(),
                AccessKeyId = accessKeyId,
                SecretAccessKey = secretAccessKey,
                bucketName = bucketName
            };
            // Only files whose Url ends in the m3u8 extension are added. If none match, the
            // request is still posted with an empty Urls list.
            foreach (var item in files)
            {
                if (item.Url.EndsWith(CSFileExtensions.m3u8))
                {
                    var urlString = $"s3://{bucketName}/hls_media/{item.Url}.mp4";
                    request.Urls.Add(urlString);
                }
            }

            var requestPath = this.client.RequestPath(CSManageCustomersDefaults.RunMediaConvertUrl);
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath);
            this.client.AddHeaders(httpRequestMessage);
            httpRequestMessage.Content = this.client.Serialize(request);

            // Makes the browser fetch send credentials such as cookies, including on cross-origin
            // requests.
            httpRequestMessage.SetBrowserRequestCredentials(BrowserRequestCredentials.Include);
            await this.client.SendAsync(httpRequestMessage);
        }

        public async Task<string> GetPrivateUrl(string urlString, string durationUnits, string durationNumber)
        {
            var requestUri = CSAPIs.ReplacePathParameter(CSManageCustomersDefaults.GetBucketStringFormatUrl, bucketName);
            var builder = new UriBuilder(this.client.RequestPath(requestUri));
            var query = System.Web.HttpUtility.ParseQueryString(string.Empty);
            query[CSManageCustomersDefaults.objectKeyQuery] = urlString;
            // The unit name is parsed to the enum and sent as its integer value; Enum.Parse throws
            // if the name does not match a member.
            query[CSManageCustomersDefaults.durationUnitsQuery] = ((int)Enum.Parse<CSManageCustomersDefaults.eGetDurationUnits>(durationUnits)).ToString();
            query[CSManageCustomersDefaults.durationNumberQuery] = durationNumber;
            // Encodes all three values into the query string.
            builder.Query = query.ToString();

            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, builder.Uri);
            this.client.AddHeaders(httpRequestMessage);
            httpRequestMessage.SetBrowserRequestCredentials(BrowserRequestCredentials.Include);
            var response = await this.client.SendAsync(httpRequestMessage);
            return await response.Content.ReadAsStringAsync();
        }

        [JSInvokable]
        public static async Task UploadedFilesAsync(List<CSUploadedFile> files)
        {
            foreach (var file in files)
            {
                Console.WriteLine(file.Name);
            }
            // An empty list skips the conversion request, so nothing is posted.
            if (files.Count > 0)
            {
                await SharedInstance.RunMediaConvertAsync(files);
            }
            return;
        }

        [JSInvokable]
        public static async Task GetUrl(double duration)
        {
            // Waits the given number of milliseconds; the fraction is dropped by the cast to int.
            await Task.Delay((int)duration);
            return;
        }

        public async ValueTask DisposeAsync()
        {
            // No resources are held, so there is nothing to release.
            return;
        }
    }
}
