using global::Amazon;
using global::Microsoft.AspNetCore.Components.Forms;
using global::System;
using global::System.Threading.Tasks;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Views
{
	public partial class AWSElementalCSVideoUploadView
	{
		protected override void OnInitialized()
		{
		}

		/// <summary>
		/// Reports true once the upload task completes. If the upload throws, the exception
		/// propagates instead.
		/// </summary>
		public async Task<bool> UploadToAWSS3(IBrowserFile browserFile,
											  string bucketName,
											  string subDirectoryInBucket,
											  string fileNameInS3)
		{
			// The region is fixed in code; the bucket must be in it.
			var region = RegionEndpoint.GetBySystemName("us-east-1");

			var aws_s3_helper = new CSAWSS3Helper();
			// long.MaxValue turns off the default size limit of OpenReadStream, so files of any
			// size can be uploaded.
			await aws_s3_helper.UploadFileFromStreamToS3Async(browserFile.OpenReadStream(long.MaxValue), browserFile.Size, region, bucketName, subDirectoryInBucket, fileNameInS3);
			return true;
		}
	}
}
