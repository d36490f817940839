/*
 * Holds immutable snapshots of sync transfer progress and turns certain events into browser
 * launches. TransferInformation copies its counters and the current upload and download lists at
 * construction. From these it derives a single SynchronizationState, which ToString also prints
 * for logging. TransferItem adds a transferred byte count and a syncpoint id to a path and size.
 * UrlEventTranslator listens on the syncpoint-added, credentials-expired and invalid-machine
 * channels. For each event it appends a fixed relative path to a prefix read from registry
 * settings and starts the result as a process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Retlang.Channels;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// Snapshot of transfer status. Every value is fixed by the constructor, so reporting a change
    /// requires a new instance.
    /// </summary>
    public class TransferInformation
    {
        /// <summary>
        /// The arrays are held as IEnumerable, so callers reach them only through the
        /// CurrentDownloads and CurrentUploads properties.
        /// </summary>
        private readonly IEnumerable<TransferItem> currentDownloads;
        private readonly IEnumerable<TransferItem> currentUploads;

        public TransferInformation(
            Boolean isPaused
            , Boolean isScanning
            , Boolean isHashing
            , Boolean isBackgroundMetadataRecoveryInProgress
            , Boolean isConnected
            , Boolean isStarted
            , Boolean isOverQuotra
            , Boolean isProcessingCloudEvents
            , bool isDiskFull, bool isDiskLow
            , IEnumerable<TransferItem> currentDownloads
            , Int32 numFilesToDownload
            , Int32 numFilesDownloaded
            , Int64 numBytesToDownload
            , Int64 numBytesDownloaded
            , IEnumerable<TransferItem> currentUploads
            , Int32 numFilesToUpload
            , Int32 numFilesUploaded
            , Int64 numBytesToUpload
            , Int64 numBytesUploaded
            , Int32 numUploadsToCheck
            , Int32 numFilesToSubmit
            , Int32 numFoldersToSubmit
            , Boolean uploadErrors
            , Boolean downloadErrors)
        {
            IsPaused = isPaused;
            IsScanning = isScanning;
            IsHashing = isHashing;
            IsBackgroundMetadataRecoveryInProgress = isBackgroundMetadataRecoveryInProgress;
            IsConnected = isConnected;
            IsStarted = isStarted;
            IsOverQuota = isOverQuotra;
            IsProcessingCloudEvents = isProcessingCloudEvents;
            IsDiskFull = isDiskFull;
            IsDiskSpaceLow = isDiskLow;
            // ToArray copies the caller's sequence now, so later changes to a live collection do
            // not alter this snapshot. A null sequence throws ArgumentNullException here.
            this.currentDownloads = currentDownloads.ToArray();
            NumFilesToDownload = numFilesToDownload;
            NumFilesDownloaded = numFilesDownloaded;
            NumBytesToDownload = numBytesToDownload;
            NumBytesDownloaded = numBytesDownloaded;
            this.currentUploads = currentUploads.ToArray();
            NumFilesToUpload = numFilesToUpload;
            NumFilesUploaded = numFilesUploaded;
            NumBytesToUpload = numBytesToUpload;
            NumBytesUploaded = numBytesUploaded;
            NumUploadsToCheck = numUploadsToCheck;
            NumFilesToSubmit = numFilesToSubmit;
            NumFoldersToSubmit = numFoldersToSubmit;
            UploadErrors = uploadErrors;
            DownloadErrors = downloadErrors;

            // Must stay after every assignment above, because the calculation reads the properties
            // and both lists.
            SynchronizationState = CalculateSynchronizationState();
        }

        public Boolean IsPaused { get; }
        public Boolean IsScanning { get; }
        public Boolean IsHashing { get; }
        public Boolean IsBackgroundMetadataRecoveryInProgress { get; }
        public Boolean IsConnected { get; }
        public Boolean IsStarted { get; }
        public Boolean IsOverQuota { get; }
        public Boolean IsProcessingCloudEvents { get; }
        public IEnumerable<TransferItem> CurrentDownloads { get { return currentDownloads.Enumerate(); } }
        public Int32 NumFilesToDownload { get; }
        public Int32 NumFilesDownloaded { get; }
        public Int64 NumBytesToDownload { get; }
        public Int64 NumBytesDownloaded { get; }
        public IEnumerable<TransferItem> CurrentUploads { get { return currentUploads.Enumerate(); } }
        public Int32 NumFilesToUpload { get; }
        public Int32 NumFilesUploaded { get; }
        public Int64 NumBytesToUpload { get; }
        public Int64 NumBytesUploaded { get; }
        public Int32 NumUploadsToCheck { get; }
        public Int32 NumFilesToSubmit { get; }
        public Int32 NumFoldersToSubmit { get; }
        public Boolean IsDiskFull { get; }
        public Boolean IsDiskSpaceLow { get; }
        public Boolean UploadErrors { get; }
        public Boolean DownloadErrors { get; }
        public SynchronizationState SynchronizationState { get; }

        /// <summary>
        /// The checks run in priority order and the first match wins. For example, a paused and
        /// disconnected client yields Paused, and a disconnected client with active uploads yields
        /// Offline rather than Syncing.
        /// </summary>
        private SynchronizationState CalculateSynchronizationState()
        {
            if (IsPaused)
            {
                return SynchronizationState.Paused;
            }
            if (!IsConnected)
            {
                return SynchronizationState.Offline;
            }
            if (!IsStarted)
            {
                return SynchronizationState.Starting;
            }
            if (IsOverQuota)
            {
                return SynchronizationState.OverQuota;
            }
            if (IsDiskFull)
            {
                return SynchronizationState.DiskFull;
            }
            if (IsDiskSpaceLow)
            {
                return SynchronizationState.DiskSpaceLow;
            }
            // Any active transfer counts as syncing, even when error flags are set.
            if (CurrentDownloads.Any() || CurrentUploads.Any())
            {
                return SynchronizationState.Syncing;
            }
            // && binds tighter than ||, so this reads IsProcessingCloudEvents ||
            // (NumFilesToDownload > 0 && !DownloadErrors). With 3 files to download and
            // DownloadErrors set, this branch is skipped; if nothing below is pending, the result
            // is SyncError.
            if (IsProcessingCloudEvents || NumFilesToDownload > 0 && !DownloadErrors)
            {
                return SynchronizationState.Syncing;
            }
            // Local preparation work, such as hashing, scanning, pending submits or upload checks,
            // shows as Working only when no transfer and no cloud event processing is under way.
            if (IsHashing 
                || IsScanning 
                || NumFilesToSubmit > 0 
                || NumFoldersToSubmit > 0 
                || NumUploadsToCheck > 0 
                || IsBackgroundMetadataRecoveryInProgress)
            {
                return SynchronizationState.Working;
            }
            // Errors are reported only after all the activity checks above have failed, so pending
            // work hides them.
            if (UploadErrors || DownloadErrors)
            {
                return SynchronizationState.SyncError;
            }
            return SynchronizationState.Synced;
        }

        /// <summary>
        /// Produces one pipe-separated key=value line for diagnostics. The exception is each
        /// transfer list, whose items are joined with newline characters, so several items span
        /// multiple lines.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("IsPaused={0}", IsPaused);
            sb.AppendFormat("|IsScanning={0}", IsScanning);
            sb.AppendFormat("|IsHashing={0}", IsHashing);
            sb.AppendFormat("|IsConnected={0}", IsConnected);
            sb.AppendFormat("|IsStarted={0}", IsStarted);
            sb.AppendFormat("|IsOverQuota={0}", IsOverQuota);
            sb.AppendFormat("|IsProcessingCloudEvents={0}", IsProcessingCloudEvents);
            sb.AppendFormat("|IsDiskFull={0}", IsDiskFull);
            sb.AppendFormat("|IsDiskSpaceLow={0}", IsDiskSpaceLow);
            sb.AppendFormat("|IsBackgroundMetadataRecoveryInProgress={0}", IsBackgroundMetadataRecoveryInProgress);
            sb.AppendFormat("|CurrentDownloads={0}", string.Join("\n", CurrentDownloads.Select(x => x.ToString()).ToArray()));
            sb.AppendFormat("|NumFilesToDownload={0}", NumFilesToDownload);
            sb.AppendFormat("|NumFilesDownloaded={0}", NumFilesDownloaded);
            sb.AppendFormat("|NumBytesToDownload={0}", NumBytesToDownload);
            sb.AppendFormat("|NumBytesDownloaded={0}", NumBytesDownloaded);
            sb.AppendFormat("|CurrentUploads={0}", string.Join("\n", CurrentUploads.Select(x => x.ToString()).ToArray()));
            sb.AppendFormat("|NumFilesToUpload={0}", NumFilesToUpload);
            sb.AppendFormat("|NumFilesUploaded={0}", NumFilesUploaded);
            sb.AppendFormat("|NumBytesToUpload={0}", NumBytesToUpload);
            sb.AppendFormat("|NumBytesUploaded={0}", NumBytesUploaded);
            sb.AppendFormat("|NumUploadsToCheck={0}", NumUploadsToCheck);
            sb.AppendFormat("|NumFilesToSubmit={0}", NumFilesToSubmit);
            sb.AppendFormat("|NumFoldersToSubmit={0}", NumFoldersToSubmit);
            sb.AppendFormat("|UploadErrors={0}", UploadErrors);
            sb.AppendFormat("|DownloadErrors={0}", DownloadErrors);
            sb.AppendFormat("|SynchronizationState={0}", SynchronizationState);
            return sb.ToString();
        }
    }

    /// <summary>
    /// A transfer entry whose Transferred byte count sits beside the Size inherited from
    /// PathAndSize. Nothing here checks that Transferred stays within Size.
    /// </summary>
    public class TransferItem : PathAndSize
    {
        protected readonly Int64 transferred;
        private readonly Sync.SyncPointId syncPointId;

        public TransferItem(String path, Int64 size, Int64 transferred, Sync.SyncPointId syncPointId)
            : base(path, size)
        {
            this.transferred = transferred;
            this.syncPointId = syncPointId;
        }

        public Int64 Transferred { get { return transferred; } }
        public Sync.SyncPointId SyncPointId { get { return syncPointId; } }

        /// <summary>
        /// Formats as path:size:transferred; for example, a 100-byte file with 40 bytes sent prints
        /// as name:100:40.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", Path, Size, Transferred);
        }
    }

    /// <summary>
    /// When specifed events occur, this class handles launching URLs related to those events.
    /// </summary>
    public class UrlEventTranslator
    {
        private readonly ServiceLocator serviceLocator;

        public UrlEventTranslator(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Registers handlers on the three channels, and each call adds another set of handlers.
        /// SubscribeOnProducerThreads runs them on the publishing thread, so each launch happens
        /// synchronously inside the publisher.
        /// </summary>
        public void Subscribe()
        {
            serviceLocator.Sync.SyncPointAdded.SubscribeOnProducerThreads(syncPoint => LaunchSyncpointUrl(syncPoint));
            serviceLocator.Events.CredentialsExpired.SubscribeOnProducerThreads(_ => { LaunchCredentialsExpiredUrl(); });
            serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ => LaunchUnlinkedUrl());
        }

        /// <summary>
        /// Does nothing when EventUrlPrefix is null. Otherwise the argument is appended directly to
        /// the prefix with no separator added, and the result is handed to StartAndForget.
        /// </summary>
        private void LaunchUrl(String urlArgument)
        {
            var prefix = serviceLocator.Settings.RegistrySettings.EventUrlPrefix;
            if (prefix != null)
            {
                var eventUrl = string.Format("{0}{1}", prefix, urlArgument);
                serviceLocator.OS.ProcessUtil.StartAndForget(eventUrl);
            }
        }

        /// <summary>
        /// Launch the URL to view a newly-added Syncpoint.
        /// </summary>
        /// <param name="syncPoint"></param>
        public void LaunchSyncpointUrl(Sync.SyncPoint syncPoint)
        {
            // Uses the inner Id of the syncpoint's SyncPointId as the query value.
            LaunchUrl(string.Format("/-Manage/baz/Resources/mysyncpoints?detailsSyncpointId={0}", syncPoint.Id.Id));
        }

        /// <summary>
        /// Launch the URL for the "Manage Computers" web page, opening the UI to show that the credentials
        /// of the current computer have expired.
        /// </summary>
        public void LaunchCredentialsExpiredUrl()
        {
            LaunchUrl("/-Manage/baz/my-computers-credentials-expired");
        }

        /// <summary>
        /// Launch the URL for the "Manage Computers" web page, opening the UI to show that the current computer
        /// has been unlinked from the cloud.
        /// </summary>
        public void LaunchUnlinkedUrl()
        {
            LaunchUrl("/-Manage/baz/my-computers-unlinked");
        }

        /// <summary>
        /// Launch the URL to add a new computer to the syncpoint.
        /// </summary>        
        public void LaunchNewComputerUrl()
        {
            // Not hooked up in Subscribe, so it runs only when called directly.
            LaunchUrl("/manage/Pages/AddYourComputer2.aspx?license=myself");
        }
    }
}
