/*
 * Plain holder for one media device's id, group id, kind and label, which the conference view
 * receives in lists from JavaScript.
 */
using global::Microsoft.AspNetCore.Components;
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Threading.Tasks;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Models.Helper
{
	public class MediaDeviceInfo
	{
		public string deviceId { get; set; }
		public string groupId { get; set; }
		public string kind { get; set; }
		public string label { get; set; }
	}
}
