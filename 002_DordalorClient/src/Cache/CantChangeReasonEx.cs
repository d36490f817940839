namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Which recorded reasons are passing conditions, so that a later attempt of the upload or
    /// download may succeed. Reasons that hold as long as the file, its path or the policies stay
    /// as they are (exclusions, invalid paths, read-only sync points, prohibitions, conflicts) are
    /// not retried. A file with no recorded reason has nothing holding it back.
    /// </summary>
    public static class CantChangeReasonEx
    {
        public static bool ShouldRetryUpload(this CantChangeReason? cantChangeReason)
        {
            return cantChangeReason == null || cantChangeReason.Value.IsAny(
                CantChangeReason.Unanticipated,
                CantChangeReason.NetworkErrors,
                CantChangeReason.FileInUse,
                CantChangeReason.SyncDriveError,
                CantChangeReason.DriveIsFull,
                CantChangeReason.ParentFolderMissing,
                CantChangeReason.OverQuota,
                CantChangeReason.TooLargeForRemainingQuota,
                CantChangeReason.StorageTokenRequired,
                CantChangeReason.CertificateRequired,
                CantChangeReason.InDLPScanQueue,
                CantChangeReason.InAVSScanQueue,
                CantChangeReason.InAvsAndDlpScanQueue);
        }

        public static bool ShouldRetryDownload(this CantChangeReason? cantChangeReason)
        {
            return cantChangeReason == null || cantChangeReason.Value.IsAny(
                CantChangeReason.Unanticipated,
                CantChangeReason.NetworkErrors,
                CantChangeReason.FileInUse,
                CantChangeReason.SyncDriveError,
                CantChangeReason.DriveIsFull,
                CantChangeReason.ParentFolderMissing,
                CantChangeReason.DirectoryNameMismatch,
                CantChangeReason.FileNotStoredInDatastore,
                CantChangeReason.CloudHashMissing,
                CantChangeReason.StorageTokenRequired,
                CantChangeReason.CertificateRequired,
                CantChangeReason.InDLPScanQueue,
                CantChangeReason.InAVSScanQueue,
                CantChangeReason.InAvsAndDlpScanQueue);
        }
    
        /// <summary>
        /// Held back by a DLP or AVS policy: prohibited, classified as sensitive, or waiting for the
        /// policy scan.
        /// </summary>
        public static bool IsFlaggedByPolicy(this CantChangeReason? cantChangeReason)
        {
            return cantChangeReason != null && cantChangeReason.Value.IsAny(
                CantChangeReason.DLPProhibited,
                CantChangeReason.AVSProhibited,
                CantChangeReason.ProhibitedByAVSAndDLP,
                CantChangeReason.FileIsSensitive,
                CantChangeReason.InDLPScanQueue,
                CantChangeReason.InAVSScanQueue,
                CantChangeReason.InAvsAndDlpScanQueue);
        }
    }
}
