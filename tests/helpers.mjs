// Starts the stand-ins and the built app as the README does, and Debian's chromium on them with
// fake media devices and AWS's names mapped to the S3 stand-in.
import { spawn } from 'node:child_process';
import { mkdtempSync } from 'node:fs';
import { tmpdir } from 'node:os';
import { join } from 'node:path';
import { chromium } from 'playwright-core';

const root = new URL('..', import.meta.url).pathname;
export const appUrl = 'http://localhost:5000/';
export const s3Port = 5443;

function run(project, ...args) {
    const child = spawn('dotnet', ['run', '--no-build', '--project', join(root, project), '--', ...args], { detached: true, stdio: 'ignore' });
    return () => {
        try {
            process.kill(-child.pid);
        } catch {
            // it has exited already
        }
    };
}

async function waitFor(url) {
    for (let i = 0; i < 120; i++) {
        try {
            await fetch(url);
            return;
        } catch {
            await new Promise(resolve => setTimeout(resolve, 500));
        }
    }
    throw new Error(`${url} did not answer`);
}

// Gives a page on the app, the stand-in's S3 folder, and close().
export async function start() {
    const s3Root = mkdtempSync(join(tmpdir(), 's3-'));
    const stops = [run('stubs/Server', `--S3Root=${s3Root}`), run('src')];
    await Promise.all([waitFor(appUrl), waitFor('http://127.0.0.1:5101/')]);
    const browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking',
            '--disable-component-update', '--disable-sync', '--use-fake-device-for-media-stream', '--use-fake-ui-for-media-stream',
            `--host-resolver-rules=MAP *.amazonaws.com 127.0.0.1:${s3Port}`, '--ignore-certificate-errors'],
    });
    const page = await browser.newPage();
    const errors = [];
    page.on('pageerror', error => errors.push(error.message));
    // The browser asks for a favicon the app doesn't have; that is not the app's error.
    page.on('console', message => message.type() === 'error' && !message.location().url.endsWith('favicon.ico') && errors.push(message.text()));
    return {
        page, s3Root, errors,
        async close() {
            await browser.close();
            stops.forEach(stop => stop());
        },
    };
}

// Opens one of the app's views through its nav link, once .NET has started.
export async function openView(page, linkText) {
    await page.goto(appUrl);
    await page.getByRole('link', { name: linkText }).click();
    await page.waitForSelector('h3');
}
