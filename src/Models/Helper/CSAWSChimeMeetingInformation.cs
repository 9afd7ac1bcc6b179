namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Models.Helper
{
    /// <summary>
    /// A meeting's ids. The names are lower case, as script reads them.
    /// </summary>
    public class CSAWSChimeMeetingInformation
    {
        public string meetingId { get; set; }
        /// <summary>
        /// The id the meeting was created under by its caller, its external meeting id.
        /// </summary>
        public string meetingNativeId { get; set; }
    }
}
