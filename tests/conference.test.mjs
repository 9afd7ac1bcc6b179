import { after, before, test } from 'node:test';
import assert from 'node:assert/strict';
import { isDeepStrictEqual } from 'node:util';
import { openView, start } from './helpers.mjs';

let app;
let page;
before(async () => {
    app = await start();
    page = app.page;
    // Keeps every stream that the page asks for, to see which devices the session holds.
    await page.addInitScript(() => {
        const getUserMedia = navigator.mediaDevices.getUserMedia.bind(navigator.mediaDevices);
        window.tracks = [];
        navigator.mediaDevices.getUserMedia = async constraints => {
            const stream = await getUserMedia(constraints);
            window.tracks.push(...stream.getTracks());
            return stream;
        };
    });
});
after(() => app.close());

// The live tracks' labels and whether the meeting's microphone is muted.
const state = () => page.evaluate(() => {
    const meeting = Object.values(CSAWSChimeHelper.meetings)[0];
    return {
        meetings: Object.keys(CSAWSChimeHelper.meetings).length,
        live: tracks.filter(track => track.readyState === 'live').map(track => track.label),
        muted: meeting?.session.audioVideo.realtimeIsLocalAudioMuted(),
    };
});
const until = condition => page.waitForFunction(condition, null, { timeout: 10000 });
// Waits until the state has the expected values, and fails with the last state seen.
async function expectState(expected) {
    let actual;
    for (let tries = 0; tries < 50; tries++) {
        actual = await state();
        if (isDeepStrictEqual(actual, { ...actual, ...expected })) {
            return;
        }
        await new Promise(resolve => setTimeout(resolve, 200));
    }
    assert.deepEqual(actual, { ...actual, ...expected });
}

test('conference view: start, choose devices, mute and unmute, camera on and off, end', async () => {
    await openView(page, 'Video conference');
    await page.getByRole('button', { name: 'Start meeting' }).click();
    await until(() => [...document.querySelectorAll('select')].every(select => select.options.length > 0));
    await expectState({ meetings: 1, live: ['Fake Default Audio Input'], muted: true });

    await page.getByLabel('Microphone').selectOption({ label: 'Fake Audio Input 1' });
    await expectState({ live: ['Fake Audio Input 1'] });
    await page.getByLabel('Speaker').selectOption({ label: 'Fake Audio Output 1' });
    await page.getByLabel('Camera').selectOption({ label: 'fake_device_0' });

    await page.getByRole('button', { name: 'mic Unmute' }).click();
    await page.getByRole('button', { name: 'microphone_off Mute' }).waitFor();
    await expectState({ muted: false });
    await page.getByRole('button', { name: 'microphone_off Mute' }).click();
    await page.getByRole('button', { name: 'mic Unmute' }).waitFor();
    await expectState({ muted: true });

    await page.getByRole('button', { name: 'Camera on' }).click();
    await expectState({ meetings: 1, live: ['Fake Audio Input 1', 'fake_device_0'], muted: true });
    await page.getByRole('button', { name: 'Camera off' }).click();
    await expectState({ live: ['Fake Audio Input 1'] });

    await page.getByRole('button', { name: 'End meeting', exact: true }).click();
    await expectState({ meetings: 0, live: [] });
    assert.deepEqual(app.errors.filter(error => /Unhandled exception/.test(error)), []);
});

test('the start/end button ends the running meeting, then starts it again', async () => {
    await openView(page, 'Video conference');
    await page.getByRole('button', { name: 'Start meeting' }).click();
    await until(() => Object.keys(CSAWSChimeHelper.meetings).length === 1);
    const meetingId = await page.evaluate(() => Object.keys(CSAWSChimeHelper.meetings)[0]);
    await page.getByRole('button', { name: 'call End meeting' }).click();
    await expectState({ meetings: 0, live: [] });
    await page.getByRole('button', { name: 'call End meeting' }).click();
    await expectState({ meetings: 1, live: ['Fake Default Audio Input'], muted: true });
    assert.deepEqual(await page.evaluate(() => Object.keys(CSAWSChimeHelper.meetings)), [meetingId]);
    await page.getByRole('button', { name: 'End meeting', exact: true }).click();
    await expectState({ meetings: 0, live: [] });
});

test('the meeting helper module starts a meeting and its page-global functions act on it', async () => {
    await openView(page, 'Video conference');
    const result = await page.evaluate(async () => {
        // As CSAWSChimeMeetingHelper.StartMeetingAsync passes the control plane's meeting and attendee.
        const { StartMeeting } = await import('./js/CSAWSChimeMeetingHelper.js');
        const meeting = { meetingId: 'meeting-7', externalMeetingId: 'external-7', mediaRegion: 'us-east-1', mediaPlacement: { audioHostUrl: 'wss://a.l.chime.aws:60625', signalingUrl: 'wss://signal.us-east-1.prod.a2c.bcs.chime.aws:4443/calls/meeting-7' } };
        await StartMeeting(meeting, { attendeeId: 'attendee-7', externalUserId: 'user-7', joinToken: 'token-7' });
        const audioVideo = CSAWSChimeHelper.meetings['meeting-7'].session.audioVideo;
        const muted = [audioVideo.realtimeIsLocalAudioMuted()];
        realtimeUnmuteLocalAudio();
        muted.push(audioVideo.realtimeIsLocalAudioMuted());
        realtimeMuteLocalAudio();
        muted.push(audioVideo.realtimeIsLocalAudioMuted());
        const microphones = await GetAudioInputDevices();
        const cameras = await GetVideoInputDevices();
        await updateSelectedAudioInputDeviceId(microphones[2].deviceId);
        await updateSelectedAudioOutputDeviceId('default');
        const cameraOn = await TurnCameraOn(cameras[0].deviceId);
        const live = tracks.filter(track => track.readyState === 'live').map(track => track.label);
        const cameraOff = await TurnCameraOff();
        await EndMeeting();
        await StartMeeting(meeting, { attendeeId: 'attendee-7', externalUserId: 'user-7', joinToken: 'token-7' });
        await LeaveMeeting();
        return {
            muted, cameraOn, cameraOff, live,
            microphones: microphones.map(device => device.label), cameras: cameras.map(device => device.label),
            meetings: Object.keys(CSAWSChimeHelper.meetings).length,
            liveAfter: tracks.filter(track => track.readyState === 'live').length,
        };
    });
    assert.deepEqual(result, {
        muted: [true, false, true], cameraOn: true, cameraOff: true, live: ['Fake Audio Input 2', 'fake_device_0'],
        microphones: ['Fake Default Audio Input', 'Fake Audio Input 1', 'Fake Audio Input 2'], cameras: ['fake_device_0'],
        meetings: 0, liveAfter: 0,
    });
});
