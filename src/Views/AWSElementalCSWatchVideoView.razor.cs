using global::Microsoft.AspNetCore.Components.Forms;
using global::System.Threading.Tasks;
using global::talretra.cs.core.net;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Views
{
	public partial class AWSElementalCSWatchVideoView
	{
		/// <summary>
		/// The key of the object to play, in the bucket that CSAWSS3Helper was initialised with.
		/// </summary>
		public string ObjectKey { get; set; }
		/// <summary>
		/// The link's lifetime: DurationNumber of the eGetDurationUnits named by DurationUnits.
		/// </summary>
		public string DurationUnits { get; set; } = nameof(CSManageCustomersDefaults.eGetDurationUnits.Minutes);
		public string DurationNumber { get; set; } = "10";
		/// <summary>
		/// The time-limited link that the video plays from.
		/// </summary>
		public string VideoUrl { get; set; }

		/// <summary>
		/// Asks the customers API for a time-limited link to the object, and shows it in the video.
		/// </summary>
		public async Task PlayVideo()
		{
			VideoUrl = await CSAWSS3Helper.SharedInstance.GetPrivateUrl(ObjectKey, DurationUnits, DurationNumber);
		}
	}
}
