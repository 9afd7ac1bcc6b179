using global::Microsoft.AspNetCore.Components.Forms;
using global::System.Threading.Tasks;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Views
{
	public partial class AWSElementalCSWatchVideoView
	{
		/// <summary>
		/// Has no body yet and finishes at once.
		/// </summary>
		public async Task PlayVideo()
		{
		}
	}
}
