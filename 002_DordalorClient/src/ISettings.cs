using System;
using System.Collections.Generic;
using System.Security;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using Dordalor.Client.SyncStatus;

namespace Dordalor.Client {

    /// <summary>
    /// Each status except CanGenerate is a distinct bit, so several can hold at once; for example
    /// FileExcluded | CheckFileDlpProtection is 4 | 8 = 12.
    /// </summary>
    [Flags]
    public enum ShareFileUrlStatus {
        /// <summary>
        /// Zero means no flag is set. HasFlag(CanGenerate) is true for every value, so test for it
        /// with equality.
        /// </summary>
        CanGenerate = 0,
        FileUploadingError = 1 << 0,
        NotPartOfASyncPoint = 1 << 1,
        FileExcluded = 1 << 2,
        CheckFileDlpProtection = 1 << 3,
        NotAllowedDlpPolicyReaction = 1 << 4,
        CheckFileAvsProtection = 1 << 5,
        /// <summary>
        /// The next free bit is 1 &lt;&lt; 7, which is 128.
        /// </summary>
        NotAllowedAvsPolicyReaction = 1 << 6
    }

    /// <summary>
    /// Bandwidth rates are doubles in bytes per second, kept per NetworkType, with the rate and the
    /// enabled flag set by separate calls; 1 MiB/s is 1,048,576.
    /// </summary>
    public interface ISettings {
        RegistrationMode DefaultRegistrationMode { get; }
        IEnumerable<RegistrationMode> AvailableRegistrationModes { get; }
        string Email { get; set;}
        string FirstName { get; set; }
        string LastName { get; set; }
        /// <summary>
        /// SecureString holds the token outside an ordinary managed string; turning it into a
        /// string puts it back in ordinary memory.
        /// </summary>
        SecureString MachineToken { get; set; }
        DateTime? MachineTokenValidUntilUtc { get; set; }
        string GetStorageEndpointToken(StorageEndpoint storageEndpoint);

        string GetStorageEndpointToken_NoParse(StorageEndpoint storageEndpoint);
        void SetStorageEndpointToken(StorageEndpoint storageEndpoint, string storageEndpointToken);
        bool InvalidateStorageEndpointToken(StorageEndpoint storageEndpoint, string storageEndpointToken);
        IEnumerable<Guid> StorageEndpointIdsWithTokens { get; }
        string Computer { get; set; }
        bool AreGlobalExclusionsUsed { get; set; }
        Guid MachineId { get; set; }
        long NumSuccessesToEnableKeepalive { get; }
        SyncPath DefaultSyncPointLocation { get; set; }
        /// <summary>
        /// Several size and limit settings are nullable, such as this one, NumLogRollBackups and
        /// CachedItemsLimit; callers must handle the absent value rather than read .Value directly.
        /// </summary>
        long? DatabaseCacheSize { get; }
        void Reset();
        string ServiceSubdomain { get; }
        string GlobalOrchestrationLayerUrl { get; }
        string MyWebsiteSubdomain { get; }
        string LogLevel { get; }
        bool LogToConsole { get; }
        string LogFileSize { get; }
        int? NumLogRollBackups { get; }
        bool DebugShellPlugin { get; }
        bool DisableOSIntegration { get; }
        int ServicePort { get; set; }
        int EventPort { get; set; }
        string ServerToken { get; set; }
        string EventUrlPrefix { get; }

        bool IsBusinessAccount { get; set; }
        Guid UserId { get; set; }
        Guid CompanyId { get; set; }
        bool AllowExternalDrives { get; set; }

        string DriveInterfaceTypes { get; set; }

        InstallType InstallationType { get; set; }
        string ThriftKey { get; set; }
        bool UnlinkInitiated { get; set; }
        int DiskFullRetryDuration { get; set; }
        long MinFreeDiskSpaceReqForDownload { get; set; }
        int FileSystemScanIntervalDurationInSeconds { get; set; }

        int RedisplaySyncErrorNotificationDurationInSeconds { get; set; }
        bool HideSyncErrorNotifications { get; set; }
        bool HideDownloadNotifications { get; set; }
        bool DisableFileDownloadedNotifications { get; set; }
        bool HideInUseBadge { get; set; }
        bool DisableInUseNotifications { get; set; }
        bool HideOpenInOfficeOnlineLinkInAppTab { get; set; }
        int MaxDelayOnDownloadErrorInSeconds { get; set; }
        IEnumerable<string> FoldersToMap { get; }
        bool AllowUserToUnmap { get; }
        /// <summary>
        /// Unlike FoldersToMap and FoldersToExclude, this list has a setter, so it is the one the
        /// client can write back.
        /// </summary>
        IEnumerable<string> FoldersMappedPreviously { get; set; }
        IEnumerable<string> FoldersToExclude { get; }
        int MaxDelayForGettingDownloadListInSeconds { get; set; }
        int MaxDelayOnUploadErrorInSeconds { get; set; }
        double InUseBadgePositionOffsetRatio { get; set; }
        int InUseBadgePositionSide { get; set; }
    	bool AllowUserToChangeMapLocation { get; }
        bool IsDriveEnabled { get; set; }
        SyncPath DefaultDrivePath { get; }
        /// <summary>
        /// DefaultDrivePath is read-only while this path is settable, so the two can differ.
        /// </summary>
        SyncPath ActualUsedDrivePath { get; set; }
        int? DriveCacheSize { get; set; }
        string DriveLogLevel { get; }
        int DriveLogFileSize { get; }
        bool DisableLocalSyncPointMapping { get; }
        bool DisableAddToDordalor { get; }
        CacheSizeRestrictionMode DriveCacheMode { get; }
        DateTime? DriveCreatedDate { get; set; }
        DateTime? DriveLastModifiedDate { get; set; }
        /// <summary>
        /// Cache sizes use different units: this is gigabytes, VdiDriveCacheSizeInKilobytes is
        /// kilobytes, and DriveCacheSize carries no unit in its name; convert before comparing.
        /// </summary>
        int ProvidedDriveCacheSizeInGigabytes { get; }
        bool IsFavoritesEnabled { get; }
        bool IsSyncStatusEnabled { get; }
        bool IsThumbnailsForOfficeFilesEnabled { get; }
        IEnumerable<string> SupportedImageFilesFromThumbnailApi { get; }

        IEnumerable<SyncIssueReason> ExcludedSyncStatusDownloadIssueTypes { get; }

        /// <summary>
        /// Each save call changes one reason at a time; the matching Excluded property is the read
        /// side.
        /// </summary>
        void SaveDownloadSyncIssueReason(SyncIssueReason syncIssueReason, bool include);

        IEnumerable<SyncIssueReason> ExcludedSyncStatusUploadIssueTypes { get; }

        void SaveUploadSyncIssueReason(SyncIssueReason syncIssueReason, bool include);

        bool ShowCertificateSelectionDialog { get; }
        bool IsRunningOnVDI { get; }
        bool ClearCacheOnLogoff { get; }
        int? VdiDriveCacheSizeInKilobytes { get; }
        string DisposedWebDriveCacheFolderPath { get; set; }
        int? CachedItemsLimit { get; }
        int? MaxNonPurgeableItemsInDb { get; }
        int? MaxNumberOfFolderItemsRequestsPerSecond { get; }
        bool DatabaseExclusiveLock { get; }
        DatabaseSynchronousMode? DatabaseSynchronousMode { get; }

       /// <summary>
        /// Returns the download rate in bytes/sec for the specified network type
        /// </summary>
        double GetDownloadBytesPerSecond(NetworkType type);

        /// <summary>
        /// Indicates for the specified network type whether download rate limiting is enabled
        /// </summary>
        bool GetDownloadLimitEnabled(NetworkType type);

        /// <summary>
        /// Enabled or disabled download rate limiting for the specified network type
        /// </summary>
        void SetDownloadLimitEnabled(NetworkType type, bool enabled);

        /// <summary>
        /// Sets the download rate in bytes/sec for the specified network type
        /// </summary>
        void SetDownloadBytesPerSecond(NetworkType type, double rate);

        /// <summary>
        /// Returns the upload rate in bytes/sec for the specified network type
        /// </summary>
        double GetUploadBytesPerSecond(NetworkType type);

        /// <summary>
        /// Sets the upload rate in bytes/sec for the specified network type
        /// </summary>
        void SetUploadBytesPerSecond(NetworkType type, double rate);

        /// <summary>
        /// Enabled or disabled upload rate limiting for the specified network type
        /// </summary>
        void SetUploadLimitEnabled(NetworkType type, bool enabled);

        /// <summary>
        /// Indicates for the specified network type whether upload rate limiting is enabled
        /// </summary>
        bool GetUploadLimitEnabled(NetworkType type);

        /// <summary>
        /// Indicates for the specified network type whether sync transfers should be paused or not
        /// </summary>
        bool GetPauseOnNetworkType(NetworkType type);

        /// <summary>
        /// Changes whether sync transfers should be paused or not for the specified network type
        /// </summary>
        void SetPauseOnNetworkType(NetworkType type, bool shouldPause);

        bool? ShowAllFoldersInDrive { get; }
        bool? ShowLinksToSubFolderSharesInDrive { get; set; }
        bool AddedShortcutToDordalorFolder { get; set; }
        bool IsImageRotationEnabled(string fileExtention);
        bool IsAppDataFolderSyncingEnabled { get; }
    }
}
