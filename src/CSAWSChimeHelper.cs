using Microsoft.JSInterop;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    /// <summary>
    /// The conference view's gateway to script. Program hands this one instance the app's
    /// IJSRuntime.
    /// </summary>
    public class CSAWSChimeHelper
    {
        public static CSAWSChimeHelper SharedInstance { get; } = new CSAWSChimeHelper();

        public IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// Passed to every script call, so that script can call back into this instance.
        /// </summary>
        public DotNetObjectReference<CSAWSChimeHelper> ObjectReference { get; }

        CSAWSChimeHelper()
        {
            ObjectReference = DotNetObjectReference.Create(this);
        }
    }
}
