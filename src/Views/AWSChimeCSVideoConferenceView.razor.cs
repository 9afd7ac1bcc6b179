/*
 * Connects a video-conference page to JavaScript meeting functions. Each action method first gets
 * a meeting helper, then calls a named JavaScript function through
 * CSAWSChimeHelper.SharedInstance.JSRuntime, passing that helper's ObjectReference and the meeting
 * id. StartMeetingAsync creates a helper and registers it by meeting id before its call; the other
 * actions get one through GetMeetingHelperForClient. The two start calls also pass the roster,
 * content-share and eighteen video element ids that the attribute dictionaries supply to the
 * markup. JavaScript reports device lists back through static JSInvokable methods that write into
 * SharedInstance, and the update methods later send the selected ids.
 */
using global::talretra.cs.client.blazor.wasm.aspnetcore.net.Models.Helper;
using global::Microsoft.AspNetCore.Components;
using global::Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Views
{
    public partial class AWSChimeCSVideoConferenceView
    {
        [Inject]
        protected System.Net.Http.HttpClient Http { get; set; }

        /// <summary>
        /// Static handle that lets the static JSInvokable callbacks reach a view instance. Its
        /// setter is private, so only this class can assign it, and it stays null until it is
        /// assigned.
        /// </summary>
        public static AWSChimeCSVideoConferenceView SharedInstance { get; private set; }

        /// <summary>
        /// The JSInvokable Update*Devices callbacks replace these three sets whole. MediaDeviceInfo
        /// does not override equality, so the sets compare entries by reference and keep two
        /// entries whose fields are identical.
        /// </summary>
        public HashSet<MediaDeviceInfo> AudioInputDevices { get; set; } = new HashSet<MediaDeviceInfo>();
        /// <summary>
        /// Each selected id starts as "default" and is sent as-is to JavaScript by the matching
        /// Update...DeviceIdAsync method. Nothing here checks it against the device sets.
        /// </summary>
        public string SelectedAudioInputDeviceId { get; set; } = "default";
        public HashSet<MediaDeviceInfo> AudioOutputDevices { get; set; } = new HashSet<MediaDeviceInfo>();
        public string SelectedAudioOutputDeviceId { get; set; } = "default";
        public HashSet<MediaDeviceInfo> VideoInputDevices { get; set; } = new HashSet<MediaDeviceInfo>();
        public string SelectedVideoInputDeviceId { get; set; } = "default";
        /// <summary>
        /// The icon and text pair is the only mute state MuteUnmute reads. "mic"/"Unmute" means
        /// audio counts as muted, so the first toggle unmutes.
        /// </summary>
        public string MuteUnmuteIcon = "mic";
        public string MuteUnmuteText = "Unmute";
        public string StartEndMeetingIcon = "call";
        public string StartEndMeetingText = "End meeting";
        /// <summary>
        /// Expression-bodied, so every read builds a new dictionary and any edit to a returned one
        /// is lost. The id must stay equal to the roster container id that both start methods pass
        /// to JavaScript.
        /// </summary>
        public Dictionary<string, object> RosterTileContainerAttributes => new Dictionary<string, object>() { { "id", CSConstants.CS_CSAWSVideoConferenceView_RosterTileContainer_Id } };
        /// <summary>
        /// The autoplay attribute takes its own name as its value, which is the string form of a
        /// boolean HTML attribute.
        /// </summary>
        public Dictionary<string, object> ContentShareVideoInputAttributes => new Dictionary<string, object>() { { "id", CSConstants.CS_CSAWSVideoConferenceView_ContentShareVideoInput_Id }, { "autoplay", "autoplay" } };
        /// <summary>
        /// There is one dictionary per video slot, 0 to 17. Each sets tabindex 0 so the element can
        /// take keyboard focus, turns on autoplay, and gives the id that the start methods pass to
        /// JavaScript in the same 0-to-17 order. Adding a slot needs a new constant, a new property
        /// here and a new argument in both start calls.
        /// </summary>
        public Dictionary<string, object> VideoInputAttributes0 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput0_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes1 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput1_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes2 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput2_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes3 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput3_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes4 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput4_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes5 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput5_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes6 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput6_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes7 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput7_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes8 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput8_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes9 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput9_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes10 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput10_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes11 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput11_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes12 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput12_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes13 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput13_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes14 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput14_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes15 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput15_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes16 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput16_Id }, { "autoplay", "autoplay" } };
        public Dictionary<string, object> VideoInputAttributes17 => new Dictionary<string, object>() { { "tabindex", "0" }, { "id", CSConstants.CS_CSAWSVideoConferenceView_VideoInput17_Id }, { "autoplay", "autoplay" } };
        /// <summary>
        /// Makes the same argument list as StartMeetingAsync but calls the start-end JavaScript
        /// function. It takes the helper from GetMeetingHelperForClient, so nothing is registered
        /// by meeting id here.
        /// </summary>
        public async Task StartEndMeetingAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_StartEndMeeting, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId, (await meetingHelper.endpoints.getValueAsync("wss://call2-2.l.chime.aws:60625"))?.FirstOrDefault()?.Substring(6), (await meetingHelper.signalingUrls.getValueAsync("wss://signal.ipv6.us-east-1.prod.a2c.bcs.chime.aws:4443/calls/{meetingId}"))?.FirstOrDefault()?.Substring(6), await meetingHelper.joinToken.getValueAsync("YOUR_JOIN_TOKEN"), meetingHelper.MeetingInformation.meetingNativeId, meetingHelper.SignalingJoinToken,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_RosterTileContainer_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_ContentShareVideoInput_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput0_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput1_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput2_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput3_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput4_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput5_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput6_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput7_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput8_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput9_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput10_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput11_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput12_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput13_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput14_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput15_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput16_Id,
                                                                                             CSConstants.CS_CSAWSVideoConferenceView_VideoInput17_Id);

            return;
        }

        /// <summary>
        /// Registers the new helper under its meeting id before calling JavaScript, so the helper
        /// is stored even if the JavaScript call then throws. The helper is also returned to the
        /// caller.
        /// </summary>
        public async Task<CSAWSChimeMeetingHelper> StartMeetingAsync()
        {
            var meetingHelper = await meetingHelperPromise();
            await SetMeetingHelperInAWSChimeViewModel(meetingHelper.MeetingInformation.meetingId, meetingHelper);
            // The arguments match StartEndMeetingAsync position for position. JavaScript receives
            // them by position, so both lists must change together.
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_StartMeeting, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId, (await meetingHelper.endpoints.getValueAsync("wss://call2-2.l.chime.aws:60625"))?.FirstOrDefault()?.Substring(6), (await meetingHelper.signalingUrls.getValueAsync("wss://signal.ipv6.us-east-1.prod.a2c.bcs.chime.aws:4443/calls/{meetingId}"))?.FirstOrDefault()?.Substring(6), await meetingHelper.joinToken.getValueAsync("YOUR_JOIN_TOKEN"), meetingHelper.MeetingInformation.meetingNativeId, meetingHelper.SignalingJoinToken,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_RosterTileContainer_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_ContentShareVideoInput_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput0_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput1_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput2_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput3_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput4_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput5_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput6_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput7_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput8_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput9_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput10_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput11_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput12_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput13_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput14_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput15_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput16_Id,
                                                                                                        CSConstants.CS_CSAWSVideoConferenceView_VideoInput17_Id);
            return meetingHelper;
        }

        /// <summary>
        /// Sends whatever SelectedAudioInputDeviceId holds at call time, so set the property first.
        /// The JavaScript result is discarded.
        /// </summary>
        public async Task UpdateSelectedAudioInputDeviceIdAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_UpdateSelectedAudioInputDeviceId, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId, SelectedAudioInputDeviceId);

            return;
        }
        /// <summary>
        /// Same pattern for SelectedAudioOutputDeviceId.
        /// </summary>
        public async Task UpdateSelectedAudioOutputDeviceIdAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_UpdateSelectedAudioOutputDeviceId, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId, SelectedAudioOutputDeviceId);
            return;
        }

        /// <summary>
        /// Same pattern for SelectedVideoInputDeviceId.
        /// </summary>
        public async Task UpdateSelectedVideoInputDeviceIdAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_UpdateSelectedVideoInputDeviceId, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId, SelectedVideoInputDeviceId);
        }

        /// <summary>
        /// MuteUnmute calls this after it has already switched the icon and text to their unmuted
        /// values.
        /// </summary>
        public async Task RealtimeUnmuteLocalAudioAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_RealtimeUnmuteLocalAudio, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId);
            return;
        }
        public async Task RealtimeMuteLocalAudioAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_RealtimeMuteLocalAudio, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId);
            return;
        }
        /// <summary>
        /// Returns the boolean from the JavaScript call unchanged. TurnCameraOffAsync below does
        /// the same.
        /// </summary>
        public async Task<bool> TurnCameraOnAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            return await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<bool>(CSConstants.CS_AWSChimeHelper_TurnCameraOn, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId);
        }
        public async Task<bool> TurnCameraOffAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            return await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<bool>(CSConstants.CS_AWSChimeHelper_TurnCameraOff, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId);
        }
        /// <summary>
        /// Uses the helper from GetMeetingHelperForClient, like the other actions, and discards the
        /// JavaScript result.
        /// </summary>
        public async Task EndMeetingAsync()
        {
            var meetingHelper = await GetMeetingHelperForClient();
            await CSAWSChimeHelper.SharedInstance.JSRuntime.InvokeAsync<object>(CSConstants.CS_AWSChimeHelper_EndMeeting, CSAWSChimeHelper.SharedInstance.ObjectReference, meetingHelper.MeetingInformation.meetingId);
            return;
        }

        /// <summary>
        /// Toggles based on the icon string alone. "microphone_off" means currently unmuted, so it
        /// mutes; any other value, including the initial "mic", unmutes. The icon and text change
        /// before the awaited call, so if that call throws, the labels already show the new state.
        /// </summary>
        public async Task MuteUnmute()
        {
            if (MuteUnmuteIcon == "microphone_off")
            {
                MuteUnmuteIcon = "mic";
                MuteUnmuteText = "Unmute";
                await RealtimeMuteLocalAudioAsync();
                return;
            }
            //"mic"
            MuteUnmuteIcon = "microphone_off";
            MuteUnmuteText = "Mute";
            await RealtimeUnmuteLocalAudioAsync();
            return;
        }

        /// <summary>
        /// JavaScript calls this with the current audio inputs. It replaces the set instead of
        /// merging, so a device missing from the new list disappears. The ! only silences the
        /// nullable warning: a null SharedInstance still throws NullReferenceException, and a null
        /// list makes the HashSet constructor throw ArgumentNullException.
        /// </summary>
        [JSInvokable]
        public static void UpdateAudioInputDevices(List<MediaDeviceInfo> mediaDeviceInfos)
        {
            SharedInstance!.AudioInputDevices = new HashSet<MediaDeviceInfo>(mediaDeviceInfos);
        }

        /// <summary>
        /// Follows the same replacement and null rules as UpdateAudioInputDevices, for audio
        /// outputs.
        /// </summary>
        [JSInvokable]
        public static void UpdateAudioOutputDevices(List<MediaDeviceInfo> mediaDeviceInfos)
        {
            SharedInstance!.AudioOutputDevices = new HashSet<MediaDeviceInfo>(mediaDeviceInfos);
        }

        /// <summary>
        /// Follows the same replacement and null rules as UpdateAudioInputDevices, for video
        /// inputs.
        /// </summary>
        [JSInvokable]
        public static void UpdateVideoInputDevices(List<MediaDeviceInfo> mediaDeviceInfos)
        {
            SharedInstance!.VideoInputDevices = new HashSet<MediaDeviceInfo>(mediaDeviceInfos);
        }
    }
}
