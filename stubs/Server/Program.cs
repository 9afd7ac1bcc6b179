// Stand-in for the two hosts the client calls that can't be had here.
// - The customers API (http on ApiPort): it records each conversion request and prints its Urls
//   (the MediaConvert jobs the real API would start can't run here), and answers presigned GET
//   links to S3 objects, computed with AWSSDK.S3.
// - Amazon S3 (https on S3Port, virtual-hosted style, a certificate made at start): PUT stores the
//   body under S3Root/bucket/key, GET serves it with range requests. Chromium reaches it with
//   --host-resolver-rules="MAP *.amazonaws.com 127.0.0.1:S3Port" --ignore-certificate-errors.
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using talretra.cs.core.net;
using talretra.cs.core.net.Models.Helper;
using static talretra.cs.core.net.CSManageCustomersDefaults;

var builder = WebApplication.CreateBuilder(args);
var settings = builder.Configuration;
var s3Root = Path.GetFullPath(settings["S3Root"]);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.Listen(IPAddress.Loopback, int.Parse(settings["ApiPort"]));
    kestrel.Listen(IPAddress.Loopback, int.Parse(settings["S3Port"]), listen => listen.UseHttps(SelfSignedCertificate()));
});
builder.Services.AddCors(cors =>
{
    cors.AddPolicy("app", policy => policy.WithOrigins(settings["AppOrigin"]).AllowCredentials().AllowAnyHeader().AllowAnyMethod());
    cors.AddPolicy("s3", policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod().WithExposedHeaders("ETag"));
});
var app = builder.Build();
app.UseCors();

app.MapPost(RunMediaConvertUrl, (CSTransmuxingRequest request) =>
{
    Console.WriteLine($"RunMediaConvert in {request.bucketName}: [{string.Join(", ", request.Urls)}]");
}).RequireCors("app");

app.MapPost(GetBucketStringFormatUrl, (string bucketName,
    [FromQuery(Name = objectKeyQuery)] string objectKey,
    [FromQuery(Name = durationUnitsQuery)] eGetDurationUnits durationUnits,
    [FromQuery(Name = durationNumberQuery)] double durationNumber) =>
{
    var lifetime = durationUnits switch
    {
        eGetDurationUnits.Seconds => TimeSpan.FromSeconds(durationNumber),
        eGetDurationUnits.Minutes => TimeSpan.FromMinutes(durationNumber),
        eGetDurationUnits.Hours => TimeSpan.FromHours(durationNumber),
        _ => TimeSpan.FromDays(durationNumber)
    };
    using var s3Client = new AmazonS3Client(new BasicAWSCredentials(settings["AccessKeyId"], settings["SecretAccessKey"]), RegionEndpoint.GetBySystemName(settings["Region"]));
    return s3Client.GetPreSignedURL(new GetPreSignedUrlRequest { BucketName = bucketName, Key = objectKey, Verb = HttpVerb.GET, Expires = DateTime.UtcNow.Add(lifetime) });
}).RequireCors("app");

app.MapPut("{**key}", async (HttpRequest request, string key) =>
{
    var path = ObjectPath(request, key);
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    var body = new MemoryStream();
    await request.Body.CopyToAsync(body);
    var chunked = request.Headers.ContentEncoding.ToString().Contains("aws-chunked");
    await File.WriteAllBytesAsync(path, chunked ? DecodeAwsChunked(body.ToArray()) : body.ToArray());
}).RequireHost("*.amazonaws.com").RequireCors("s3");

app.MapGet("{**key}", (HttpRequest request, string key) =>
{
    if (!new FileExtensionContentTypeProvider().TryGetContentType(key, out var contentType))
    {
        contentType = "application/octet-stream";
    }
    var path = ObjectPath(request, key);
    return File.Exists(path) ? Results.File(path, contentType, enableRangeProcessing: true) : Results.NotFound();
}).RequireHost("*.amazonaws.com").RequireCors("s3");

app.Run();

// The bucket is the part of the host name before ".s3".
string ObjectPath(HttpRequest request, string key)
{
    var host = request.Host.Host;
    return Path.Combine(s3Root, host.Substring(0, host.IndexOf(".s3")), key);
}

// An aws-chunked body is chunks of a hex length (then ";chunk-signature=…"), CRLF, the data and
// CRLF, up to a chunk of length 0 and its trailer.
static byte[] DecodeAwsChunked(byte[] body)
{
    var data = new MemoryStream();
    var at = 0;
    while (true)
    {
        var lineEnd = Array.IndexOf(body, (byte)'\n', at);
        var size = Convert.ToInt32(Encoding.ASCII.GetString(body, at, lineEnd - at).Split(';')[0].Trim(), 16);
        if (size == 0)
        {
            return data.ToArray();
        }
        data.Write(body, lineEnd + 1, size);
        at = lineEnd + 1 + size + 2;
    }
}

static X509Certificate2 SelfSignedCertificate()
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=*.amazonaws.com", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
}
