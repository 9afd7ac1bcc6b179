/*
 * Holds, as compile-time strings, the DOM ids the conference view gives its elements and the names
 * of the script functions it invokes through IJSRuntime. Each id's value is its constant's name
 * without the CS_ prefix. These strings are the only link between the C# side, the markup and the
 * script. A value changed here must be changed to match on the other side, or the lookup fails at
 * run time.
 */
namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    /// <summary>
    /// The conference view's element ids and the script functions it calls. The functions are
    /// dotted names on the window object CSAWSChimeHelper, which JS interop resolves.
    /// </summary>
    public static class CSConstants
    {
        /// <summary>
        /// Ids reach the page only as strings, so a typo here still compiles and fails only when
        /// the element is looked up.
        /// </summary>
        public const string CS_CSAWSVideoConferenceView_RosterTileContainer_Id = "CSAWSVideoConferenceView_RosterTileContainer";
        public const string CS_CSAWSVideoConferenceView_ContentShareVideoInput_Id = "CSAWSVideoConferenceView_ContentShareVideoInput";
        /// <summary>
        /// The video slots are numbered 0 through 17, which gives eighteen ids. A further slot
        /// needs a new constant with the next number.
        /// </summary>
        public const string CS_CSAWSVideoConferenceView_VideoInput0_Id = "CSAWSVideoConferenceView_VideoInput0";
        public const string CS_CSAWSVideoConferenceView_VideoInput1_Id = "CSAWSVideoConferenceView_VideoInput1";
        public const string CS_CSAWSVideoConferenceView_VideoInput2_Id = "CSAWSVideoConferenceView_VideoInput2";
        public const string CS_CSAWSVideoConferenceView_VideoInput3_Id = "CSAWSVideoConferenceView_VideoInput3";
        public const string CS_CSAWSVideoConferenceView_VideoInput4_Id = "CSAWSVideoConferenceView_VideoInput4";
        public const string CS_CSAWSVideoConferenceView_VideoInput5_Id = "CSAWSVideoConferenceView_VideoInput5";
        public const string CS_CSAWSVideoConferenceView_VideoInput6_Id = "CSAWSVideoConferenceView_VideoInput6";
        public const string CS_CSAWSVideoConferenceView_VideoInput7_Id = "CSAWSVideoConferenceView_VideoInput7";
        public const string CS_CSAWSVideoConferenceView_VideoInput8_Id = "CSAWSVideoConferenceView_VideoInput8";
        public const string CS_CSAWSVideoConferenceView_VideoInput9_Id = "CSAWSVideoConferenceView_VideoInput9";
        public const string CS_CSAWSVideoConferenceView_VideoInput10_Id = "CSAWSVideoConferenceView_VideoInput10";
        public const string CS_CSAWSVideoConferenceView_VideoInput11_Id = "CSAWSVideoConferenceView_VideoInput11";
        public const string CS_CSAWSVideoConferenceView_VideoInput12_Id = "CSAWSVideoConferenceView_VideoInput12";
        public const string CS_CSAWSVideoConferenceView_VideoInput13_Id = "CSAWSVideoConferenceView_VideoInput13";
        public const string CS_CSAWSVideoConferenceView_VideoInput14_Id = "CSAWSVideoConferenceView_VideoInput14";
        public const string CS_CSAWSVideoConferenceView_VideoInput15_Id = "CSAWSVideoConferenceView_VideoInput15";
        public const string CS_CSAWSVideoConferenceView_VideoInput16_Id = "CSAWSVideoConferenceView_VideoInput16";
        public const string CS_CSAWSVideoConferenceView_VideoInput17_Id = "CSAWSVideoConferenceView_VideoInput17";

        /// <summary>
        /// JS interop resolves these dotted names against window only when a call is made. A name
        /// that script does not define therefore compiles here, and throws a JSException only when
        /// it is invoked.
        /// </summary>
        public const string CS_AWSChimeHelper_StartMeeting = "CSAWSChimeHelper.StartMeeting";
        public const string CS_AWSChimeHelper_StartEndMeeting = "CSAWSChimeHelper.StartEndMeeting";
        public const string CS_AWSChimeHelper_UpdateSelectedAudioInputDeviceId = "CSAWSChimeHelper.UpdateSelectedAudioInputDeviceId";
        public const string CS_AWSChimeHelper_UpdateSelectedAudioOutputDeviceId = "CSAWSChimeHelper.UpdateSelectedAudioOutputDeviceId";
        public const string CS_AWSChimeHelper_UpdateSelectedVideoInputDeviceId = "CSAWSChimeHelper.UpdateSelectedVideoInputDeviceId";
        /// <summary>
        /// Muting and unmuting are separate functions, as are turning the camera on and off. A
        /// caller picks the function for the state it wants.
        /// </summary>
        public const string CS_AWSChimeHelper_RealtimeMuteLocalAudio = "CSAWSChimeHelper.RealtimeMuteLocalAudio";
        public const string CS_AWSChimeHelper_RealtimeUnmuteLocalAudio = "CSAWSChimeHelper.RealtimeUnmuteLocalAudio";
        public const string CS_AWSChimeHelper_TurnCameraOn = "CSAWSChimeHelper.TurnCameraOn";
        public const string CS_AWSChimeHelper_TurnCameraOff = "CSAWSChimeHelper.TurnCameraOff";
        public const string CS_AWSChimeHelper_EndMeeting = "CSAWSChimeHelper.EndMeeting";
    }
}
