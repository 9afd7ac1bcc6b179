import { after, before, test } from 'node:test';
import assert from 'node:assert/strict';
import { copyFileSync, mkdirSync, readFileSync } from 'node:fs';
import { join } from 'node:path';
import { openView, start } from './helpers.mjs';

const clip = new URL('data/clip.webm', import.meta.url).pathname;
// The bucket of the app's appsettings.
const bucket = 'talretra-videos';
let app;
let page;
before(async () => {
    app = await start();
    page = app.page;
});
after(() => app.close());

test('upload view: a file goes to S3 under bucket/sub-directory/name', async () => {
    await openView(page, 'Upload video');
    for (const [label, value] of [['Bucket', bucket], ['Sub-directory', 'videos'], ['File name in S3', 'first.webm']]) {
        await page.getByLabel(label).fill(value);
        await page.getByLabel(label).press('Tab');
    }
    await page.getByLabel('Upload to S3').setInputFiles(clip);
    await page.getByText('Uploaded: True').waitFor();
    assert.deepEqual(readFileSync(join(app.s3Root, bucket, 'videos', 'first.webm')), readFileSync(clip));
});

// Uploads a file through the second input and gives the conversion request that followed it.
async function uploadForConversion(name, size = 0) {
    await openView(page, 'Upload video');
    const request = page.waitForRequest(request => request.method() === 'POST' && request.url().endsWith('RunMediaConvert'));
    await page.getByLabel('Upload for conversion').setInputFiles({ name, mimeType: 'application/octet-stream', buffer: Buffer.from(`#EXTM3U ${name}`.padEnd(size)) });
    return JSON.parse((await request).postData());
}

test('upload for conversion: the script upload posts the .m3u8 file for conversion', async () => {
    const request = await uploadForConversion('playlist.m3u8');
    assert.deepEqual(request.urls, [`s3://${bucket}/hls_media/playlist.m3u8.mp4`]);
    assert.equal(request.bucketName, bucket);
    assert.equal(readFileSync(join(app.s3Root, bucket, 'playlist.m3u8'), 'utf8'), '#EXTM3U playlist.m3u8');
});

test('upload for conversion: a file over 512000 bytes is uploaded and posted too', async () => {
    const request = await uploadForConversion('large.m3u8', 600000);
    assert.deepEqual(request.urls, [`s3://${bucket}/hls_media/large.m3u8.mp4`]);
    assert.equal(readFileSync(join(app.s3Root, bucket, 'large.m3u8')).length, 600000);
});

test('upload for conversion: a file that is not .m3u8 still posts, with no Urls', async () => {
    const request = await uploadForConversion('notes.txt');
    assert.deepEqual(request.urls, []);
});

test('watch view: the video plays the object through a presigned link, its lifetime sent as the unit number', async () => {
    mkdirSync(join(app.s3Root, bucket, 'watch'), { recursive: true });
    copyFileSync(clip, join(app.s3Root, bucket, 'watch', 'clip.webm'));
    await openView(page, 'Watch video');
    await page.getByLabel('Object key').fill('watch/clip.webm');
    await page.getByLabel('Duration units').selectOption('Hours');
    await page.getByLabel('Duration', { exact: true }).fill('2');
    await page.getByLabel('Duration', { exact: true }).press('Tab');
    const request = page.waitForRequest(request => request.url().includes('PrivateUrl'));
    await page.getByRole('button', { name: 'Play' }).click();
    const query = new URL((await request).url()).searchParams;
    assert.deepEqual([query.get('objectKey'), query.get('durationUnits'), query.get('durationNumber')], ['watch/clip.webm', '2', '2']);
    await page.waitForFunction(() => document.querySelector('video').readyState >= HTMLMediaElement.HAVE_METADATA);
    const link = new URL(await page.locator('video').getAttribute('src'));
    assert.equal(`${link.origin}${link.pathname}`, `https://${bucket}.s3.us-east-1.amazonaws.com/watch/clip.webm`);
    assert.equal(link.searchParams.get('X-Amz-Expires'), '7200');
});
