using Amazon;
using Amazon.Chime;
using Amazon.Chime.Model;
using talretra.cs.client.blazor.wasm.aspnetcore.net.Models.Helper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using System.Net.Http;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    public class CSAWSChimeMeetingHelper : IAsyncDisposable
    {
        protected IJSRuntime JSRuntime { get; set; }
        public CSAWSChimeMeetingInformation MeetingInformation { get; }
        /// <summary>
        /// The meeting's audio host URLs, with their wss:// scheme.
        /// </summary>
        public CSAWSChimeMeetingValue<List<string>> endpoints { get; }
        /// <summary>
        /// The meeting's signaling URLs, with their wss:// scheme.
        /// </summary>
        public CSAWSChimeMeetingValue<List<string>> signalingUrls { get; }
        /// <summary>
        /// The token this client's attendee joins the meeting with.
        /// </summary>
        public CSAWSChimeMeetingValue<string> joinToken { get; }
        /// <summary>
        /// The attendee's join token as it is, passed to script beside joinToken's value.
        /// </summary>
        public string SignalingJoinToken { get; }

        /// <summary>
        /// Takes a new meeting and this client's attendee of it, as the Chime control plane
        /// created them.
        /// </summary>
        public CSAWSChimeMeetingHelper(IJSRuntime jsRuntime, CreateMeetingResponse createMeetingResponse, CreateAttendeeResponse createAttendeeResponse)
        {
            JSRuntime = jsRuntime;
            var meeting = createMeetingResponse.Meeting;
            var attendee = createAttendeeResponse.Attendee;
            MeetingInformation = new CSAWSChimeMeetingInformation { meetingId = meeting.MeetingId, meetingNativeId = meeting.ExternalMeetingId };
            endpoints = new CSAWSChimeMeetingValue<List<string>>(UrlList(meeting.MediaPlacement?.AudioHostUrl), UrlList);
            signalingUrls = new CSAWSChimeMeetingValue<List<string>>(UrlList(meeting.MediaPlacement?.SignalingUrl), UrlList);
            joinToken = new CSAWSChimeMeetingValue<string>(attendee.JoinToken, fallback => fallback);
            SignalingJoinToken = attendee.JoinToken;
        }

        /// <summary>
        /// A list of the one URL, or null when there is none.
        /// </summary>
        static List<string> UrlList(string url)
        {
            return url == null ? null : new List<string> { url };
        }

        public async ValueTask StartMeetingAsync(CreateMeetingResponse createMeetingResponse, CreateAttendeeResponse createAttendeeResponse)
        {
            // The module is imported again on every call, and its reference released once StartMeeting
            // has run. StartMeeting is resolved on that module, while every other call here resolves
            // its function name on the page's global scope.
            await using var module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./js/CSAWSChimeMeetingHelper.js");
            await module.InvokeVoidAsync("StartMeeting", createMeetingResponse.Meeting, createAttendeeResponse.Attendee);
        }

        public async Task UpdateSelectedAudioInputDeviceIdAsync(string selectedAudioInputDeviceId)
        {
            await JSRuntime.InvokeVoidAsync("updateSelectedAudioInputDeviceId", selectedAudioInputDeviceId);
        }

        //about speaker
        public async Task UpdateSelectedAudioOutputDeviceIdAsync(string selectedAudioOutputDeviceId)
        {
            await JSRuntime.InvokeVoidAsync("updateSelectedAudioOutputDeviceId", selectedAudioOutputDeviceId);
        }

        public async Task UpdateSelectedVideoInputDeviceIdAsync(string selectedVideoInputDeviceId)
        {
            await JSRuntime.InvokeVoidAsync("updateSelectedVideoInputDeviceId", selectedVideoInputDeviceId);
        }

        public async Task RealtimeUnmuteLocalAudio()
        {
            await JSRuntime.InvokeVoidAsync("realtimeUnmuteLocalAudio");
        }

        public async Task RealtimeMuteLocalAudio()
        {
            await JSRuntime.InvokeVoidAsync("realtimeMuteLocalAudio");
        }

        /// <summary>
        /// The result is whatever boolean the JS TurnCameraOn returns. No check is done here.
        /// </summary>
        public async Task<bool> TurnCameraOn(string selectedVideoInputDeviceId)
        {
            return await JSRuntime.InvokeAsync<bool>("TurnCameraOn", selectedVideoInputDeviceId);
        }

        public async Task<bool> TurnCameraOff()
        {
            return await JSRuntime.InvokeAsync<bool>("TurnCameraOff");
        }

        public async Task EndMeeting()
        {
            await JSRuntime.InvokeVoidAsync("EndMeeting");
        }

        public async Task LeaveMeeting()
        {
            await JSRuntime.InvokeVoidAsync("LeaveMeeting");
        }

        /// <summary>
        /// The JS result must deserialize into a list of MediaDeviceInfo. Its property names have
        /// to match for the fields to be filled.
        /// </summary>
        public async ValueTask<List<MediaDeviceInfo>> GetAudioInputDevicesAsync()
        {
            return await JSRuntime.InvokeAsync<List<MediaDeviceInfo>>("GetAudioInputDevices");
        }

        public async ValueTask<List<MediaDeviceInfo>> GetVideoInputDevicesAsync()
        {
            return await JSRuntime.InvokeAsync<List<MediaDeviceInfo>>("GetVideoInputDevices");
        }

        /// <summary>
        /// Nothing is held here that needs releasing, so disposal completes immediately.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            return;
        }
    }
}
