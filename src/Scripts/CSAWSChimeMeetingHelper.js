// The conference's script, on amazon-chime-sdk-js. window.CSAWSChimeHelper holds the functions
// that the conference view calls, with every meeting they run under its meeting id. The module's
// StartMeeting and the page-global functions are CSAWSChimeMeetingHelper's: they act on the
// meeting started last.
import {
    ConsoleLogger,
    DefaultDeviceController,
    DefaultMeetingSession,
    LogLevel,
    MeetingSessionConfiguration,
} from 'amazon-chime-sdk-js';

const assemblyName = 'talretra.cs.client.blazor.wasm.aspnetcore.net';
let currentMeetingId;

const helper = window.CSAWSChimeHelper = {
    meetings: {},

    // Builds the meeting's session from the values the view passes, reports the devices to the
    // view and starts the session with the microphone muted, as the view first shows it.
    async StartMeeting(objectReference, meetingId, audioHost, signalingUrl, joinToken, meetingNativeId, signalingJoinToken, rosterId, contentShareId, ...videoIds) {
        const configuration = new MeetingSessionConfiguration(
            { MeetingId: meetingId, ExternalMeetingId: meetingNativeId, MediaPlacement: { AudioHostUrl: audioHost, SignalingUrl: `wss://${signalingUrl}` } },
            { JoinToken: joinToken });
        const audioVideo = await startSession(configuration, { rosterId, contentShareId, videoIds });
        const report = async (method, devices) => DotNet.invokeMethodAsync(assemblyName, method, await devices);
        await report('UpdateAudioInputDevices', audioVideo.listAudioInputDevices());
        await report('UpdateAudioOutputDevices', audioVideo.listAudioOutputDevices());
        await report('UpdateVideoInputDevices', audioVideo.listVideoInputDevices());
    },

    // Ends the meeting with that id if it runs, else starts it.
    StartEndMeeting(objectReference, meetingId, ...meetingValues) {
        return helper.meetings[meetingId]
            ? helper.EndMeeting(objectReference, meetingId)
            : helper.StartMeeting(objectReference, meetingId, ...meetingValues);
    },

    async UpdateSelectedAudioInputDeviceId(objectReference, meetingId, deviceId) {
        await audioVideoOf(meetingId).startAudioInput(deviceId);
    },

    async UpdateSelectedAudioOutputDeviceId(objectReference, meetingId, deviceId) {
        await audioVideoOf(meetingId).chooseAudioOutput(deviceId);
    },

    // The camera is switched at once while it is on; otherwise it is used when turned on.
    async UpdateSelectedVideoInputDeviceId(objectReference, meetingId, deviceId) {
        const meeting = helper.meetings[meetingId];
        meeting.videoInputDeviceId = deviceId;
        if (meeting.cameraOn) {
            await meeting.session.audioVideo.startVideoInput(deviceId);
        }
    },

    RealtimeMuteLocalAudio(objectReference, meetingId) {
        audioVideoOf(meetingId).realtimeMuteLocalAudio();
    },

    RealtimeUnmuteLocalAudio(objectReference, meetingId) {
        audioVideoOf(meetingId).realtimeUnmuteLocalAudio();
    },

    // Starts the selected camera and the local tile; gives whether the camera gave a stream.
    async TurnCameraOn(objectReference, meetingId) {
        const meeting = helper.meetings[meetingId];
        meeting.cameraOn = (await meeting.session.audioVideo.startVideoInput(meeting.videoInputDeviceId)) !== undefined;
        meeting.session.audioVideo.startLocalVideoTile();
        return meeting.cameraOn;
    },

    // Stops the local tile and the camera; gives true once the camera is stopped.
    async TurnCameraOff(objectReference, meetingId) {
        const meeting = helper.meetings[meetingId];
        meeting.session.audioVideo.stopLocalVideoTile();
        await meeting.session.audioVideo.stopVideoInput();
        meeting.cameraOn = false;
        return true;
    },

    // Stops the session and releases the devices.
    async EndMeeting(objectReference, meetingId) {
        const audioVideo = audioVideoOf(meetingId);
        delete helper.meetings[meetingId];
        audioVideo.stopLocalVideoTile();
        audioVideo.stop();
        await audioVideo.stopVideoInput();
        await audioVideo.stopAudioInput();
    },
};

function audioVideoOf(meetingId) {
    return helper.meetings[meetingId].session.audioVideo;
}

// Makes the meeting's session, keeps it as the current meeting, starts its first microphone muted
// and starts the session. With element ids, its tiles and roster are shown in those elements.
async function startSession(configuration, elementIds) {
    const logger = new ConsoleLogger('CSAWSChimeHelper', LogLevel.WARN);
    const session = new DefaultMeetingSession(configuration, logger, new DefaultDeviceController(logger));
    const audioVideo = session.audioVideo;
    const meetingId = configuration.meetingId;
    const [audioInput] = await audioVideo.listAudioInputDevices();
    const [videoInput] = await audioVideo.listVideoInputDevices();
    helper.meetings[meetingId] = { session, videoInputDeviceId: videoInput?.deviceId, cameraOn: false };
    currentMeetingId = meetingId;
    if (elementIds) {
        showTilesAndRoster(audioVideo, elementIds);
    }
    await audioVideo.startAudioInput(audioInput.deviceId);
    audioVideo.realtimeMuteLocalAudio();
    // As it starts connecting, the session takes the microphone once more, and a device chosen in
    // that moment would be replaced; so the meeting counts as started once that is done.
    await new Promise(resolve => {
        audioVideo.addObserver({ audioVideoDidStartConnecting: () => setTimeout(resolve) });
        audioVideo.start();
    });
    return audioVideo;
}

// Binds the local tile to the first video, each remote tile to the next free one and content share
// to its own video, and lists the attendees present in the roster container.
function showTilesAndRoster(audioVideo, { rosterId, contentShareId, videoIds }) {
    const [localVideoId, ...remoteVideoIds] = videoIds;
    const tileVideoIds = {};
    audioVideo.addObserver({
        videoTileDidUpdate(tile) {
            if (!tileVideoIds[tile.tileId]) {
                const taken = Object.values(tileVideoIds);
                tileVideoIds[tile.tileId] = tile.isContent ? contentShareId
                    : tile.localTile ? localVideoId
                    : remoteVideoIds.find(id => !taken.includes(id));
            }
            audioVideo.bindVideoElement(tile.tileId, document.getElementById(tileVideoIds[tile.tileId]));
        },
        videoTileWasRemoved(tileId) {
            delete tileVideoIds[tileId];
        },
    });
    const attendees = new Map();
    audioVideo.realtimeSubscribeToAttendeeIdPresence((attendeeId, present, externalUserId) => {
        present ? attendees.set(attendeeId, externalUserId) : attendees.delete(attendeeId);
        document.getElementById(rosterId).replaceChildren(...[...attendees.values()].map(name =>
            Object.assign(document.createElement('div'), { textContent: name })));
    });
}

// CSAWSChimeMeetingHelper.StartMeetingAsync: starts the meeting that the Chime control plane created.
export async function StartMeeting(meeting, attendee) {
    await startSession(new MeetingSessionConfiguration(meeting, attendee));
}

window.updateSelectedAudioInputDeviceId = deviceId => helper.UpdateSelectedAudioInputDeviceId(null, currentMeetingId, deviceId);
window.updateSelectedAudioOutputDeviceId = deviceId => helper.UpdateSelectedAudioOutputDeviceId(null, currentMeetingId, deviceId);
window.updateSelectedVideoInputDeviceId = deviceId => helper.UpdateSelectedVideoInputDeviceId(null, currentMeetingId, deviceId);
window.realtimeMuteLocalAudio = () => helper.RealtimeMuteLocalAudio(null, currentMeetingId);
window.realtimeUnmuteLocalAudio = () => helper.RealtimeUnmuteLocalAudio(null, currentMeetingId);
window.TurnCameraOn = async deviceId => {
    await helper.UpdateSelectedVideoInputDeviceId(null, currentMeetingId, deviceId);
    return helper.TurnCameraOn(null, currentMeetingId);
};
window.TurnCameraOff = () => helper.TurnCameraOff(null, currentMeetingId);
window.EndMeeting = () => helper.EndMeeting(null, currentMeetingId);
// No control plane is called to end the meeting for everyone, so leaving it stops this client's
// session and releases its devices, as ending it does.
window.LeaveMeeting = () => helper.EndMeeting(null, currentMeetingId);
window.GetAudioInputDevices = () => audioVideoOf(currentMeetingId).listAudioInputDevices();
window.GetVideoInputDevices = () => audioVideoOf(currentMeetingId).listVideoInputDevices();
