/*
 * Query seeds the per-file offset that Transfer later reads into its form, and each Transfer then
 * replaces that offset from a resume-incomplete reply or drops it on any other status. If no
 * offset is stored, Transfer sends 0. Offsets live in one dictionary keyed by tracked file id, and
 * every access locks on it. The service locator set by Initialize supplies the adapter, cache and
 * throttler, so both methods and Timeout need Initialize first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Sends a file's content to its storage endpoint's upload address in parts, one request a
    /// part, through the upload request adapter: the form pairs (upload id from the file's ETag,
    /// hash, size, offset, cloud folder, name, dates) and then the part's bytes, each slice of
    /// bufferSize through the upload throttler and reported to the callback. Query learns where an
    /// upload with the file's ETag stands (a new one, or one the service does not know, starts at
    /// 0); the offset of the next part is kept per file from there and from each 308 reply.
    /// </summary>
    public class UploadTransfer : IUploadTransfer, IInitializable
    {
        /// <summary>
        /// The part size until the service asks for another.
        /// </summary>
        public const long DEFAULT_CHUNK_SIZE = 4 * 1024 * 1024;

        private static readonly ILog log = LogManager.GetLogger(typeof(UploadTransfer));

        /// <summary>
        /// Offset of the next part, keyed by TrackedFile.Id; read and written only under a lock on
        /// this dictionary.
        /// </summary>
        private readonly Dictionary<long, long> offsets = new Dictionary<long, long>();
        private ServiceLocator serviceLocator;

        public TimeSpan Timeout => serviceLocator.Upload.UploadRequestAdapter.Timeout;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public IUploadQueryResult Query(TrackedFile trackedFile, string url, WebHeaderCollection headers, StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            // Result when the file has no ETag or the service answers 404: no response, start 0,
            // default chunk size.
            var result = new UploadQueryResult(null, 0, DEFAULT_CHUNK_SIZE);
            if (trackedFile.ETag != null)
            {
                var adapter = serviceLocator.Upload.UploadRequestAdapter;
                var response = adapter.Execute(trackedFile, url + "&upload_id=" + Uri.EscapeDataString(trackedFile.ETag), storageEndpoint, headers, null, true);
                // A resume-incomplete status means the service holds part of the upload, and the
                // start is then taken from the reply through UploadQueryResult.
                if ((int)response.StatusCode == adapter.ResumeIncompleteStatusCode)
                {
                    result = new UploadQueryResult(response, DEFAULT_CHUNK_SIZE);
                }
                else if (response.StatusCode != HttpStatusCode.NotFound)
                {
                    // Any other status, such as 200 or 500, is raised as an error.
                    throw new WebErrorException(response.StatusCode, null, response.Body);
                }
                log.InfoFormat("Upload {0} of {1} goes on at {2}", trackedFile.ETag, trackedFile.SyncPath, result.Start);
            }
            // Stored even when the start is 0, so an offset left by an earlier attempt is
            // overwritten.
            SetOffset(trackedFile, result.Start);
            return result;
        }

        public IUploadResponse Transfer(StorageEndpoint storageEndpoint, TrackedFile trackedFile, DateTime creationTimeUtc, string url, byte[] sourceBuffer,
            int sourceLength, bool isLastSourcePart, int bufferSize, WebHeaderCollection headers, SyncPoint mappedSyncPoint, SyncPoint uploadSyncPoint,
            Action<int> dataTransferredCallback)
        {
            TrackedFolder parent;
            // Throws before any request is made when the parent folder is not cached or has no
            // cloud folder id.
            if (!serviceLocator.Cache.SyncDataCache.TryGetById(trackedFile.ParentId, out parent) || !parent.CloudFolderId.HasValue)
            {
                throw new InvalidOperationException($"The folder of {trackedFile.SyncPath} is not in the cloud");
            }
            long offset;
            lock (offsets)
            {
                // With no entry, offset keeps its default of 0.
                offsets.TryGetValue(trackedFile.Id, out offset);
            }

            var adapter = serviceLocator.Upload.UploadRequestAdapter;
            var name = trackedFile.SyncPath.OriginalName;
            var response = adapter.Execute(trackedFile, url, storageEndpoint, headers, (stream, boundary) =>
            {
                // A file without an ETag sends an empty upload_id.
                adapter.WriteFormPair(stream, boundary, "upload_id", trackedFile.ETag ?? string.Empty);
                adapter.WriteFormPair(stream, boundary, "hash", trackedFile.Hash.ToString());
                adapter.WriteFormPair(stream, boundary, "file_size", trackedFile.Length.Value);
                adapter.WriteFormPair(stream, boundary, "offset", offset);
                adapter.WriteFormPair(stream, boundary, "folder_id", parent.CloudFolderId.Value);
                adapter.WriteFormPair(stream, boundary, "name", name);
                adapter.WriteFormPair(stream, boundary, "client_created_date", creationTimeUtc);
                adapter.WriteFormPair(stream, boundary, "client_modified_date", trackedFile.LastWriteTimeUtc.Value);
                // The "--" and boundary open the file field, and the part's raw bytes follow its
                // headers.
                UploadRequestAdapter.Write(stream, Encoding.ASCII.GetBytes("--"), boundary, Encoding.UTF8.GetBytes(
                    "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n"));
                for (var sent = 0; sent < sourceLength;)
                {
                    // Each slice is at least 4096 bytes, even when bufferSize is smaller, and at
                    // most what remains. For example, bufferSize 1000 and sourceLength 10000 give
                    // slices of 4096, 4096 and 1808.
                    var slice = Math.Min(Math.Max(bufferSize, 4096), sourceLength - sent);
                    // The throttler is optional and is charged before the bytes are written.
                    serviceLocator.Upload.UploadThrottler?.Throttle(slice);
                    stream.Write(sourceBuffer, sent, slice);
                    sent += slice;
                    dataTransferredCallback?.Invoke(slice);
                }
                UploadRequestAdapter.Write(stream, Encoding.ASCII.GetBytes("\r\n"));
            }, !isLastSourcePart);

            // A resume-incomplete reply stores the new start, with chunk size 0 since only Start
            // is used. Any other status removes the entry, so a later upload of this file starts
            // from what Query finds.
            SetOffset(trackedFile, (int)response.StatusCode == adapter.ResumeIncompleteStatusCode ? new UploadQueryResult(response, 0).Start : (long?)null);
            return response;
        }

        private void SetOffset(TrackedFile trackedFile, long? offset)
        {
            lock (offsets)
            {
                if (offset.HasValue)
                {
                    offsets[trackedFile.Id] = offset.Value;
                }
                else
                {
                    offsets.Remove(trackedFile.Id);
                }
            }
        }
    }
}
