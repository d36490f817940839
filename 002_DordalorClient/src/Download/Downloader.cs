using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download
{
    /// <summary>
    /// Downloads tracked files and places them. A file is fetched from the storage endpoint of its
    /// sync point into a part file beside it (its name with the partially-downloaded suffix),
    /// resumed when the part file holds the same cloud version (DownloadingHash equal to
    /// CloudHash), checked against the cloud hash and moved into place by the download strategy.
    /// A caller's own write stream (the drive, a foreground open) gets the content directly. The
    /// download controller hears of each end: DownloadingComplete, or FileDownloadError with
    /// whether to retry. CompleteDownload is a file whose content is already on disk (for example
    /// a copy set aside while the original was in use), handed to
    /// <see cref="IDownloader.ProcessCompleteDownloads"/> to be placed.
    /// </summary>
    public partial class Downloader : IDownloader, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Downloader));

        /// <summary>
        /// Both codes are compared against the low 16 bits of IOException.HResult.
        /// </summary>
        private const int ERROR_HANDLE_DISK_FULL = 0x27;
        private const int ERROR_DISK_FULL = 0x70;

        private ServiceLocator serviceLocator;

        public int BufferSize { get; set; } = 64 * 1024;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void Download(TrackedFile trackedFile, Func<bool> isForegroundDownload, Func<Stream> createWriteStream = null, int? processId = null)
        {
            var download = serviceLocator.Download;
            // The record is refreshed first. A file that has vanished or no longer needs a
            // download is reported without retry.
            if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile) || !trackedFile.ShouldDownload)
            {
                log.InfoFormat("{0} needs no download any more", trackedFile.SyncPath);
                download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, false));
                return;
            }

            SyncPoint syncPoint;
            StorageEndpoint storageEndpoint;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint)
                || !serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId, out storageEndpoint))
            {
                download.ErrorLog.WarnFormat("No storage endpoint known for {0}, its download waits", trackedFile.SyncPath);
                // Reported for retry, because the sync point or endpoint may become known later.
                download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                return;
            }

            try
            {
                // Every path after this one ends with either DownloadingComplete or
                // FileDownloadError.
                download.DownloadingFile.Publish(trackedFile);
                var url = storageEndpoint.GetDownloadUrl(syncPoint.Id, trackedFile.CloudVersionId);
                // An unknown cloud length becomes 0, which also skips the hash check below.
                var expectedLength = trackedFile.CloudLength ?? 0;
                // With the caller's own stream there is no strategy check, no part file, no hash
                // check and no placement. The stream is disposed here.
                if (createWriteStream != null)
                {
                    bool transferred;
                    using (var stream = createWriteStream())
                    {
                        transferred = download.DownloadTransfer.Transfer(ref trackedFile, url, storageEndpoint, expectedLength, BufferSize, stream, null, isForegroundDownload);
                    }
                    if (transferred)
                    {
                        download.DownloadingComplete.Publish(trackedFile);
                    }
                    else
                    {
                        download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                    }
                    return;
                }

                IFileAdapter file;
                CantChangeReason? cantChangeReason;
                var canDownload = download.DownloadStrategy.CanDownload(trackedFile, isForegroundDownload(), out file, out cantChangeReason);
                if (canDownload != CanDownload.True)
                {
                    if (canDownload == CanDownload.False)
                    {
                        // Only CanDownload.False records CanNotDownload, with Unanticipated when
                        // no reason is given. RetryLater is only reported for retry.
                        SetCanNotDownload(trackedFile, cantChangeReason ?? CantChangeReason.Unanticipated);
                    }
                    download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, canDownload == CanDownload.RetryLater));
                    return;
                }

                var partFile = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath.AppendToName(Resources.Strings.PARTIALLY_DOWNLOADED_FILE_SUFIX));
                // A part file is resumed only when DownloadingHash equals CloudHash. On a first
                // download DownloadingHash is null, so any stale part file is deleted and the
                // cloud hash is recorded. A later interrupted attempt can then resume.
                if (trackedFile.DownloadingHash != trackedFile.CloudHash)
                {
                    // A part file of another cloud version is not resumed.
                    if (partFile.Exists)
                    {
                        partFile.Delete();
                    }
                    trackedFile = SetDownloadingHash(trackedFile, trackedFile.CloudHash);
                }

                bool complete;
                // OpenOrCreate keeps the bytes already written so the transfer can resume.
                // FileShare.Read lets others read the part file while it is being written.
                using (var stream = partFile.GetStream(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
                {
                    complete = download.DownloadTransfer.Transfer(ref trackedFile, url, storageEndpoint, expectedLength, BufferSize, stream, null, isForegroundDownload);
                }
                if (!complete)
                {
                    download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                    return;
                }

                // Refreshed so the hash sees the file as written, not as first opened.
                partFile.Refresh();
                Sha256Hash hash;
                // On a hash mismatch, or a failed hash, DownloadingHash is cleared. The next
                // attempt then starts afresh instead of resuming the bad part file.
                if (expectedLength > 0
                    && (serviceLocator.Hash.HashUtil.TryHash(partFile, expectedLength, () => true, out hash) != HashStatus.Succeeded || hash != trackedFile.CloudHash))
                {
                    download.ErrorLog.WarnFormat("{0} downloaded with another hash than the cloud's {1}; it is downloaded again", trackedFile.SyncPath, trackedFile.CloudHash);
                    partFile.Delete();
                    trackedFile = SetDownloadingHash(trackedFile, null);
                    download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                    return;
                }

                ProcessCompleteDownloads(new[] { new CompleteDownload(trackedFile, partFile, true) });
            }
            catch (IOException ex) when ((ex.HResult & 0xFFFF) == ERROR_DISK_FULL || (ex.HResult & 0xFFFF) == ERROR_HANDLE_DISK_FULL)
            {
                // Downloads pause until the download controller finds space again on the drives
                // of the mapped sync points; the alert is raised when the pause begins.
                download.ErrorLog.Error($"Downloading {trackedFile.SyncPath} failed: the disk is full", ex);
                // Read before the flag is set, so the alert is raised only when a pause begins.
                var pauseBegins = !download.DownloadController.PausedDueToFullDisk;
                download.DownloadController.PausedDueToFullDisk = true;
                // True when the mapped sync points lie on more than one drive root.
                var diskFull = new DiskFullMessage(true, serviceLocator.Sync.SyncPointSet.Where(sp => sp.State.IsMapped()).Select(sp => sp.SyncPath.GetPathRoot()).Distinct().Count() > 1);
                download.DiskIsFull.Publish(diskFull);
                serviceLocator.Events.DiskFullMessage.Publish(diskFull);
                if (pauseBegins)
                {
                    serviceLocator.Events.AlertMessage.Publish(new AlertMessage(AlertType.DiskFull));
                }
                download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
            }
            catch (Exception ex)
            {
                // Any other failure is reported for retry.
                download.ErrorLog.Error($"Downloading {trackedFile.SyncPath} failed", ex);
                download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
            }
        }

        /// <summary>
        /// Files whose local content already is the cloud's (same hash): taken as downloaded,
        /// without a transfer, and announced so the download is confirmed.
        /// </summary>
        public void ConfirmFiles(ISyncDataCacheModifier syncDataCacheModifier, IEnumerable<TrackedFile> trackedFiles)
        {
            foreach (var trackedFile in trackedFiles)
            {
                var confirmed = trackedFile;
                // Skips files that have vanished, files with no local hash, and files whose hash
                // differs from the cloud's. The null check stops a null Hash matching a null
                // CloudHash.
                if (!syncDataCacheModifier.TryRefresh(ref confirmed) || confirmed.Hash == null || confirmed.Hash != confirmed.CloudHash)
                {
                    continue;
                }
                // The version becomes the cloud version, and the cant-change reason and
                // downloading hash are cleared.
                confirmed = syncDataCacheModifier.UpdateRecord(confirmed.Set(syncState: SyncState.Downloaded, cantChangeReason: (CantChangeReason?)null,
                    versionId: confirmed.CloudVersionId, downloadingHash: (Sha256Hash?)null));
                // Published after the commit, so listeners see the stored record.
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileDownloaded, confirmed);
            }
        }

        public void ProcessCompleteDownloads(IEnumerable<CompleteDownload> completeDownloads)
        {
            foreach (var completeDownload in completeDownloads)
            {
                var trackedFile = completeDownload.TrackedFile;
                SyncPoint syncPoint;
                // A download without a verified hash, or whose sync point is unknown, is not
                // placed and is reported for retry.
                if (!completeDownload.HashVerified || !serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint))
                {
                    serviceLocator.Download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                    continue;
                }

                // Placement runs under the fiber lock inside one sync-data modification. The
                // record is refreshed because it may have changed during the download. If it has
                // vanished, nothing is placed or published.
                serviceLocator.IO.Fiber.LockAndRun("Downloader.PlaceFile", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                {
                    var placed = trackedFile;
                    if (!modifier.TryRefresh(ref placed))
                    {
                        return;
                    }
                    var error = serviceLocator.Download.DownloadStrategy.PlaceFile(modifier, syncPoint, completeDownload.DownloadedFile, ref placed);
                    if (error == null)
                    {
                        modifier.PublishAfterCommit(serviceLocator.Download.DownloadingComplete, placed);
                    }
                    else
                    {
                        serviceLocator.Download.ErrorLog.WarnFormat("Can't place {0}: {1}", placed.SyncPath, error);
                        modifier.PublishAfterCommit(serviceLocator.Download.FileDownloadError, new FileDownloadErrorMessage(placed, true));
                    }
                }));
            }
        }

        private TrackedFile SetDownloadingHash(TrackedFile trackedFile, Sha256Hash? downloadingHash)
        {
            // The record is updated only if it still exists. Otherwise the record passed in is
            // returned as it came.
            serviceLocator.IO.Fiber.LockAndRun("Downloader.SetDownloadingHash", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                if (modifier.TryRefresh(ref trackedFile))
                {
                    trackedFile = modifier.UpdateRecord(trackedFile.SetDownloadingHash(downloadingHash));
                }
            }));
            return trackedFile;
        }

        private void SetCanNotDownload(TrackedFile trackedFile, CantChangeReason cantChangeReason)
        {
            serviceLocator.IO.Fiber.LockAndRun("Downloader.SetCanNotDownload", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                if (modifier.TryRefresh(ref trackedFile))
                {
                    modifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload, cantChangeReason, serviceLocator.GetUtcNow()));
                }
            }));
        }

        public class CompleteDownload
        {
            public CompleteDownload(TrackedFile trackedFile, IFileAdapter downloadedFile, bool hashVerified)
            {
                this.TrackedFile = trackedFile;
                this.DownloadedFile = downloadedFile;
                this.HashVerified = hashVerified;
            }

            public TrackedFile TrackedFile { get; }

            public IFileAdapter DownloadedFile { get; }

            public bool HashVerified { get; }
        }
    }
}
