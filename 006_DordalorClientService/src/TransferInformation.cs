/*
 * Holds one snapshot of sync state, as built by ApplicationState.GetCurrentState, from which
 * overlay, taskbar and progress displays are drawn. The constructor copies every value and
 * materialises both transfer lists into arrays. As its last step it derives a single
 * SynchronizationState using a fixed priority order, so nothing in the snapshot changes after
 * construction. ToString writes every field out as text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// Encapsulates all of the state of Sync... everything needed to
    /// decide and render overlay icon state, taskbar state, upload and
    /// download progress, number of files etc.
    /// </summary>
    public class TransferInformation
    {
        /// <summary>
        /// This is the only mechanism that will be used to get the TransferInformation
        /// </summary>
        public TransferInformation(bool isPaused, bool isScanning, bool isHashing, bool isBackgroundMetadataRecoveryInProgress, bool isConnected, bool isStarted, bool isOverQuotra, bool isProcessingCloudEvents, bool isDiskFull, bool isDiskLow,
            IEnumerable<TransferItem> currentDownloads, int numFilesToDownload, int numFilesDownloaded, long numBytesToDownload, long numBytesDownloaded,
            IEnumerable<TransferItem> currentUploads, int numFilesToUpload, int numFilesUploaded, long numBytesToUpload, long numBytesUploaded, int numUploadsToCheck,
            int numFilesToSubmit, int numFoldersToSubmit, bool uploadErrors, bool downloadErrors)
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
            // ToArray runs a lazy source such as the downloads query once, here, so later
            // enumeration sees the transfers of this moment and not live ones.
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

            // This must stay the last step: the calculation reads the properties and lists
            // assigned above, and would see default values if it were moved earlier.
            SynchronizationState = CalculateSynchronizationState();
        }

        public bool IsPaused { get; }

        public bool IsScanning { get; }

        public bool IsHashing { get; }

        public bool IsBackgroundMetadataRecoveryInProgress { get; }

        public bool IsConnected { get; }

        public bool IsStarted { get; }

        public bool IsOverQuota { get; }

        public bool IsProcessingCloudEvents { get; }

        readonly IEnumerable<TransferItem> currentDownloads;
        public IEnumerable<TransferItem> CurrentDownloads => currentDownloads.Enumerate();

        public int NumFilesToDownload { get; }

        public int NumFilesDownloaded { get; }

        public long NumBytesToDownload { get; }

        public long NumBytesDownloaded { get; }

        readonly IEnumerable<TransferItem> currentUploads;
        public IEnumerable<TransferItem> CurrentUploads => currentUploads.Enumerate();

        public int NumFilesToUpload { get; }

        public int NumFilesUploaded { get; }
        
        public long NumBytesToUpload { get; }
        
        public long NumBytesUploaded { get; }
        
        public int NumUploadsToCheck { get; }
        
        public int NumFilesToSubmit { get; }
        
        public int NumFoldersToSubmit { get; }

        public bool IsDiskFull { get; }
        
        public bool IsDiskSpaceLow { get; }
        
        public bool UploadErrors { get; }

        public bool DownloadErrors { get; }

        public SynchronizationState SynchronizationState { get; }

        /// <summary>
        /// Checks run from top to bottom and the first match wins, so blocking conditions such as
        /// pause or disconnection hide all activity. For example, paused and offline together give
        /// Paused. If the client is connected and started with no transfers, but NumFilesToDownload
        /// is 3 and DownloadErrors is true, both Syncing checks are skipped; with nothing else
        /// pending the result is SyncError.
        /// </summary>
        private SynchronizationState CalculateSynchronizationState()
        {
            // In priority order....
            if (IsPaused)
                return SynchronizationState.Paused;
            // Offline is reported ahead of Starting, so a disconnected client never shows
            // Starting.
            if (!IsConnected)
                return SynchronizationState.Offline;
            if (!IsStarted)
                return SynchronizationState.Starting;
            if (IsOverQuota)
                return SynchronizationState.OverQuota;
            if (IsDiskFull)
                return SynchronizationState.DiskFull;
            if (IsDiskSpaceLow)
                return SynchronizationState.DiskSpaceLow;
            // Any active transfer counts as Syncing, even when error flags are set.
            if (CurrentDownloads.Any() || CurrentUploads.Any())
                return SynchronizationState.Syncing;
            // Pending downloads count as Syncing only while no download error is flagged;
            // otherwise they fall through to the later checks.
            if (IsProcessingCloudEvents || (NumFilesToDownload > 0 && !DownloadErrors))
                return SynchronizationState.Syncing;
            // Local preparation work without active transfers is reported as Working, which
            // outranks errors.
            if (IsHashing || IsScanning || NumFilesToSubmit > 0 ||
                NumFoldersToSubmit > 0 || NumUploadsToCheck > 0 || IsBackgroundMetadataRecoveryInProgress)
                return SynchronizationState.Working;
            // Errors are reported only when no work of any kind is pending.
            if (UploadErrors || DownloadErrors)
                return SynchronizationState.SyncError;
            return SynchronizationState.Synced;
        }

        /// <summary>
        /// Writes one line per property inside a bracketed block, ending with the derived
        /// SynchronizationState; the transfer lists show each item's own ToString.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("[TransferInformation: IsPaused={0},\n", IsPaused);
            sb.AppendFormat("IsScanning={0},\n", IsScanning);
            sb.AppendFormat("IsHashing={0},\n", IsHashing);
            sb.AppendFormat("IsConnected={0},\n", IsConnected);
            sb.AppendFormat("IsStarted={0},\n", IsStarted);
            sb.AppendFormat("IsOverQuota={0}\n", IsOverQuota);
            sb.AppendFormat("IsProcessingCloudEvents={0}\n", IsProcessingCloudEvents);
            sb.AppendFormat("IsDiskFull={0}\n", IsDiskFull);
            sb.AppendFormat("IsDiskSpaceLow={0}\n", IsDiskSpaceLow);
            sb.AppendFormat("IsBackgroundMetadataRecoveryInProgress={0}\n", IsBackgroundMetadataRecoveryInProgress);
            sb.AppendFormat("CurrentDownloads=[{0}],\n", string.Join(", ", CurrentDownloads.Select(x => x.ToString()).ToArray()));
            sb.AppendFormat("NumFilesToDownload={0},\n", NumFilesToDownload);
            sb.AppendFormat("NumFilesDownloaded={0},\n", NumFilesDownloaded);
            sb.AppendFormat("NumBytesToDownload={0},\n", NumBytesToDownload);
            sb.AppendFormat("NumBytesDownloaded={0},\n", NumBytesDownloaded);
            sb.AppendFormat("CurrentUploads=[{0}],\n", string.Join(", ", CurrentUploads.Select(x => x.ToString()).ToArray()));
            sb.AppendFormat("NumFilesToUpload={0},\n", NumFilesToUpload);
            sb.AppendFormat("NumFilesUploaded={0},\n", NumFilesUploaded);
            sb.AppendFormat("NumBytesToUpload={0},\n", NumBytesToUpload);
            sb.AppendFormat("NumBytesUploaded={0},\n", NumBytesUploaded);
            sb.AppendFormat("NumUploadsToCheck={0},\n", NumUploadsToCheck);
            sb.AppendFormat("NumFilesToSubmit={0},\n", NumFilesToSubmit);
            sb.AppendFormat("NumFoldersToSubmit={0},\n", NumFoldersToSubmit);
            sb.AppendFormat("UploadErrors={0},\n", UploadErrors);
            sb.AppendFormat("DownloadErrors={0},\n", DownloadErrors);
            sb.AppendFormat("SynchronizationState={0}]", SynchronizationState);
            return sb.ToString();
        }
    }
}
