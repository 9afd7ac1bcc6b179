// The upload view's script: puts a file into S3 with the AWS SDK for JavaScript, then reports it
// to .NET through the handler that AddEventHandler_UploadedFilesAsync registered.
import { PutObjectCommand, S3Client } from '@aws-sdk/client-s3';

const assemblyName = 'talretra.cs.client.blazor.wasm.aspnetcore.net';
let uploadedFilesHandler;

window.AddEventHandler_UploadedFilesAsync = () => {
    uploadedFilesHandler = files => DotNet.invokeMethodAsync(assemblyName, 'UploadedFilesAsync', files);
};

// The object's key is the file name; it is reported as the file's url in the bucket.
window.UploadFile = async (accessKeyId, secretAccessKey, region, bucketName, fileName, contentBytes) => {
    const client = new S3Client({ region, credentials: { accessKeyId, secretAccessKey } });
    await client.send(new PutObjectCommand({ Bucket: bucketName, Key: fileName, Body: contentBytes }));
    await uploadedFilesHandler([{ name: fileName, url: fileName }]);
};
