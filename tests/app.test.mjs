import { after, before, test } from 'node:test';
import assert from 'node:assert/strict';
import { openView, start } from './helpers.mjs';

let app;
before(async () => app = await start());
after(() => app.close());

test('the app starts and opens its three views without an error', async () => {
    for (const [link, heading] of [['Video conference', 'Video conference'], ['Upload video', 'Video upload'], ['Watch video', 'Watch video']]) {
        await openView(app.page, link);
        assert.equal(await app.page.locator('h3').textContent(), heading);
    }
    assert.deepEqual(app.errors, []);
});

test('script waits through .NET GetUrl for the milliseconds it gives', async () => {
    const waited = await app.page.evaluate(async () => {
        const started = performance.now();
        await DotNet.invokeMethodAsync('talretra.cs.client.blazor.wasm.aspnetcore.net', 'GetUrl', 400.9);
        return performance.now() - started;
    });
    assert.ok(waited >= 400, `waited ${waited} ms`);
});
