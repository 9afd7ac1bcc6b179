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

        public async ValueTask StartMeetingAsync(CreateMeetingResponse createMeetingResponse, CreateAttendeeResponse createAttendeeResponse)
        {
            // The module is imported again on every call. StartMeeting is resolved on that module,
            // while every other call here resolves its function name on the page's global scope.
            var module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./js/CSAWSChimeMeetingHelper.js");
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
            var isTrue = await JSRuntime.InvokeAsync<bool>("TurnCameraOn", selectedVideoInputDeviceId);
            return isTrue;
        }

        public async Task<bool> TurnCameraOff()
        {
            var isTrue = await JSRuntime.InvokeAsync<bool>("TurnCameraOff");
            return isTrue;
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
            var list = await JSRuntime.InvokeAsync<List<MediaDeviceInfo>>("GetAudioInputDevices");
            return list;
        }

        public async ValueTask<List<MediaDeviceInfo>> GetVideoInputDevicesAsync()
        {
            var list = await JSRuntime.InvokeAsync<List<MediaDeviceInfo>>("GetVideoInputDevices");
            return list;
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
