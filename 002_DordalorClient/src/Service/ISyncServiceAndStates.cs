/*
 * Declares the main service contract that the client's interface and shell code call into, along
 * with two status enums. ISyncService covers the sync point lifecycle (add, map, unmap, rename,
 * delete), sharing and participants, exclusions, file locks, storage endpoint tokens, the drive
 * cache and favorites, Office Online opening, and status and queue queries. Most capability checks
 * are Can* or Check* methods that return an enum from the Sync namespace, often with an out
 * parameter naming a conflicting sync point. They sit beside a matching action method or a
 * Display* method that shows UI. The interface extends IDisposable, so implementations release
 * their resources through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.WOPI;
using FileLock = Dordalor.Client.Cache.FileLock;
using Group = Dordalor.Client.Sync.Group;
using Participant = Dordalor.Client.Sync.Participant;
using RegionalOrchestrationLayer = Dordalor.Client.Sync.RegionalOrchestrationLayer;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// Per-path state returned by GetInUseState: offline, synced or syncing, edited on the local or
    /// the remote side, warning and issue states, paths not in Dordalor, and Branching.
    /// </summary>
    public enum InUseState
    {
        Offline,
        Synced,
        Syncing,
        EditedLocally,
        EditedRemotely,
        Warning,
        Issue,
        NotInDordalor,
        Branching
    }

    /// <summary>
    /// Overall synchronization status; besides the offline, starting, paused, syncing, working and
    /// synced states, it gives the quota and disk space conditions (OverQuota, DiskFull,
    /// DiskSpaceLow) their own values, separate from the generic SyncError.
    /// </summary>
    public enum SynchronizationState
    {
        Offline,
        Starting,
        Paused,
        Syncing,
        Working,
        Synced,
        OverQuota,
        DiskFull,
        DiskSpaceLow,
        SyncError
    }

    public interface ISyncService : IDisposable
    {
        /// <summary>
        /// Replaces the machine credentials; the token arrives as a SecureString and its expiry is
        /// given in UTC.
        /// </summary>
        void UpdateCredentials(Guid machineId, SecureString machineToken, DateTime machineTokenValidUntilUtc);

        /// <summary>
        /// Asks the service to quit and reports the outcome as a CancelExitResult; forceQuit is
        /// false when omitted.
        /// </summary>
        CancelExitResult Quit(bool forceQuit = false);

        /// <summary>
        /// Pause and Resume both take a PauseReason and default to ByUser, so a call with no
        /// argument counts as a user-initiated pause or resume.
        /// </summary>
        void Pause(PauseReason reason = PauseReason.ByUser);

        void Resume(PauseReason reason = PauseReason.ByUser);

        SyncPoint GetSyncPoint(SyncPointId syncPointId);

        /// <summary>
        /// Map attaches an existing sync point id to a local path and returns the resulting
        /// SyncPoint; UnMap below detaches it by id.
        /// </summary>
        SyncPoint Map(SyncPointId syncPointId, string path);

        SyncPoint UnMap(SyncPointId syncPointId);

        /// <summary>
        /// Displays a web page that allows managing this syncpoint.
        /// </summary>
        void DisplayManage(string path);

        /// <summary>
        /// alsoDeleteLocalFolder chooses whether the local folder goes along with the sync point;
        /// CanDeleteLocalFolder reports whether removing that folder is possible.
        /// </summary>
        void Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder);

        CanUnmap CanUnmapSyncPoint(SyncPointId syncPointId);

        bool ShouldShowDataLossNotification(SyncPointId syncPointId);

        SyncPoint Rename(SyncPointId syncPointId, string newName);

        /// <summary>
        /// CanAdd checks a new sync point at a path and hands back a single conflicting sync point,
        /// while CanMap below checks an existing id against a path and hands back a sequence of
        /// conflicts.
        /// </summary>
        CanMapAtPathStatus CanAdd(string path, out SyncPoint conflictingSyncPoint);

        CanMapAtPathStatus CanMap(SyncPointId syncPointId, string path,
                                  out IEnumerable<SyncPoint> conflictingSyncPoints);

        void DisplayAdd(string path);

        SyncPoint Add(string path);

        IEnumerable<SyncPoint> GetSyncPoints();

        /// <summary>
        /// RefreshSyncPoints takes no scope, while ScheduleRefreshSyncPoints below takes a regional
        /// orchestration layer id that limits the refresh.
        /// </summary>
        void RefreshSyncPoints();

        void ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId);

        IEnumerable<StorageEndpoint> GetStorageEndpoints();

        IEnumerable<RegionalOrchestrationLayer> GetRegionalOrchestrationLayers();

        string GetMyDordalorUrl();

        string GetOnlineFileBrowserUrl();

        string GetHelpUrl();

        string GetFeedbackUrl();

        void DisplayHelpUrl();

        /// <summary>
        /// The two overloads check sharing, one by path with an isDirectory flag and one by sync
        /// point id, and both report a conflicting sync point through the out parameter.
        /// </summary>
        CanShareSyncPathStatus CanShare(string path, bool isDirectory, out SyncPoint conflictingSyncPoint);

        CanShareSyncPathStatus CanShare(SyncPointId id, out SyncPoint conflictingSyncPoint);

        void DisplayShareFolder(string shortcutOrFolderPath);

        /// <summary>
        /// Displays a web page that allows managing this sharefolder.
        /// </summary>
        void DisplayManageParticipants(string shortcutOrFolderPath);

        /// <summary>
        /// Returns the same status enum as CanShare, applied to managing the participants of a
        /// folder or shortcut path.
        /// </summary>
        CanShareSyncPathStatus CheckCanManageParticipants(string shortcutOrFolderPath);

        /// <summary>
        /// Determines whether the sync point owner has the option of managing participants.
        /// </summary>
        CanShareSyncPathStatus CheckCanManageSyncPointParticipants(SyncPointId syncPointId);

        void DisplayShareFileUrl(string path);

        /// <summary>
        /// Exclude and ExcludeWithErrorNotification take the same arguments; the second also
        /// surfaces failures to the user as a notification.
        /// </summary>
        void Exclude(ExclusionType exclusionType, string path);

        void ExcludeWithErrorNotification(ExclusionType exclusionType, string path);

        CanExcludePath CanExclude(string path, ExclusionType exclusionType);

        void DisplayExcludeFile(string path);

        void DisplayIncludeFile(string path);

        void DisplayExcludeFolder(string path);

        void DisplayIncludeFolder(string path);

        void DisplayCanNotExcludeDefaultSyncpointLocation();

        void DisplayCanNotExcludeInFoldersToMapLocation(string path);

        /// <summary>
        /// Takes the exclusion ids to remove together with the ids the caller expects to remain
        /// afterwards.
        /// </summary>
        void RemoveExclusions(IEnumerable<int> exclusionIdsToRemove, IEnumerable<int> expectedRemainingExclusionIds);

        IEnumerable<Exclusion> GetExclusions();

        /// <summary>
        /// IsExcluded and GetStatus default isDirectory to false, so folder paths need the flag set
        /// explicitly.
        /// </summary>
        bool IsExcluded(string path, bool isDirectory = false);

        FileSystemItemState GetStatus(string path, bool isDirectory = false);

        /// <summary>
        /// Transfer progress comes with separate upload and download queues, and each queued entry
        /// pairs a path with its size.
        /// </summary>
        TransferInformation GetTransferInformation();

        IEnumerable<PathAndSize> GetUploadQueue();

        IEnumerable<PathAndSize> GetDownloadQueue();

        /// <summary>
        /// Sync.Quota is qualified so it picks the Sync type; this returns one quota, while the
        /// methods further down split quotas into default, owned and shared storage endpoints.
        /// </summary>
        Sync.Quota GetQuota();

        /// <summary>
        /// isFromProcessClose defaults to false and marks an unlink made while the process is
        /// closing.
        /// </summary>
        void UnlinkAccount(bool isFromProcessClose = false);

        void ResetDataStore(string logMessage);

        /// <summary>
        /// Storage endpoint tokens are set and read per endpoint Guid; the methods below obtain a
        /// token either from a password or from an emailed confirmation code given together with a
        /// password.
        /// </summary>
        void SetStorageEndpointToken(Guid storageEndpointId, string token);

        string GetStorageEndpointToken(Guid storageEndpointId);
        
        void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId);

        void ObtainAndSetStorageEndpointTokenViaPassword(Guid storageEndpointId, string password);

        /// <summary>
        /// Returns whether a confirmation code is valid for the endpoint, as a step separate from
        /// ObtainAndSetStorageEndpointTokenViaConfirmationCode below.
        /// </summary>
        bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode);

        void ObtainAndSetStorageEndpointTokenViaConfirmationCode(Guid storageEndpointId, string confirmationCode, string password);

        Policy GetCompanyPolicy();

        string GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails);

        string GetSelectInOnlineBrowserUrl(string fileOrFolderPath);

        IEnumerable<string> GetCompanyUsersEmail();

        /// <summary>
        /// Rest.User is written qualified here and in TryGetUserById, so the name resolves to the
        /// REST user type.
        /// </summary>
        IEnumerable<Rest.User> GetCompanyUsers();

        IEnumerable<Group> GetCompanyGroups();

        /// <summary>
        /// Suggestion lookups take a search keyword and a count for the number of results
        /// requested.
        /// </summary>
        IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count);

        IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count);

        string ObtainStorageEndpointCookie(Guid storageEndpointId);

        Sync.Quota GetDefaultStorageEndpointQuota();

        IEnumerable<Sync.Quota> GetOwnedStorageEndpointsQuota();

        IEnumerable<Sync.Quota> GetSharedStorageEndpointsQuota();

        void DisplayExcludedByAdminPolicy();

        void DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory);

        bool HasWritePermissionAtPath(string path);

        void DisplayStartupUI();

        /// <summary>
        /// These sync point lookups differ in the kind of path they start from: a general path, a
        /// shortcut path, or a mapped path; GetImmediateSyncPointForPath further down is one more
        /// variant.
        /// </summary>
        SyncPoint GetSyncPointForPath(string path);

        SyncPoint GetSyncPointByShortcutPath(string path);

        SyncPoint GetSyncPointFromMappedPath(string path);

        /// <summary>
        /// Returns the descendant sync points under a parent id; the Explicitly variant narrows the
        /// result to explicitly mapped ones.
        /// </summary>
        IEnumerable<SyncPoint> GetDescendentsForSyncPoint(SyncPointId parentSyncPointId);

        IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId);

        InUseState GetInUseState(string path);

        /// <summary>
        /// Loads regional orchestration layers from an email during installation; the layer set
        /// interface exposes the same step as LoadDuringInstallation.
        /// </summary>
        void LoadRegionalOrchestrationLayersDuringInstallation(string email);

        RegionalOrchestrationLayer GetHomeRegionalOrchestrationLayer();

        bool GetSyncPointsInitializedStatus();

        string GetDordalorDrivePath();

        DriveState GetDordalorDriveState();

        /// <summary>
        /// Favorite and offline-availability setters take a path, an enabled flag, and an
        /// isDirectory flag that defaults to false.
        /// </summary>
        void SetFavorite(string path, bool enabled, bool isDirectory = false);

        void SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory = false);

        void ClearFavorites();

        void DisplayCanNotFavorite(string path, CanNotFavoriteReason reason);

        void DisplayFavoriteLowFreeSpace(string path);

        void DisplayNotPartOfASyncPoint(string path);

        /// <summary>
        /// The cache size is given in bytes as a long.
        /// </summary>
        void SetDriveCacheSize(long cacheSizeInBytes);

        void ClearDriveCache();

        /// <summary>
        /// Builds the local path for a sync point under parentPath; userSelectedName is optional.
        /// </summary>
        string GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName = "");

        LocalStorageSpaceInfo GetLocalStorageSpaceInfo();

        long GetTrackedItemSize(string path);

        void RetryConnecting();

        /// <summary>
        /// Protection status comes back as a sequence of PolicyProtectionStatus values and can be
        /// queried by folder or shortcut path, by sync point id, or by any path.
        /// </summary>
        IEnumerable<PolicyProtectionStatus> GetFolderProtectionStatusForSharing(string shortcutOrFolderPath);
        
        IEnumerable<PolicyProtectionStatus> GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId);

        IEnumerable<PolicyProtectionStatus> GetProtectionStatus(string path);

        /// <summary>
        /// Accept checks take the recipient as a string; the folder and sync point variants return
        /// CanAcceptFolderShareStatus, while link shares return only a bool.
        /// </summary>
        CanAcceptFolderShareStatus CanAcceptFolderShare(string folderPath, string recipient);

        CanAcceptFolderShareStatus CanAcceptSyncPointShare(SyncPointId syncPointId, string recipient);

        bool CanAcceptLinkShare(string path, string recipient);

        /// <summary>
        /// getNow selects whether the storage endpoint set is refreshed immediately.
        /// </summary>
        void RefreshStorageEndpointSet(bool getNow);

        void SetStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint);

        string GetDordalorEntryFolderPath();

        bool IsSyncPointUploading(SyncPointId syncPointId);

        void UnMapSyncPointWithConfirmation(SyncPointId syncPointId);

        void BrowseSyncPointOnlineById(SyncPointId syncPointId);

        bool BrowseSyncPointOnlineByPath(string shortcutOrFolderPath);

        void DisplayMapSyncPointUI(SyncPointId syncPointId);

        void DisplayMigrateLocalFolderToSyncDriveDialog(string path);

        void MigrateFolderToSyncDrive(string path);

        bool IsSyncPointMappingAllowed(SyncPointId syncPointId);

        void DisplayDeleteSyncPointUI(string shortcutOrFolderPath);

        bool CanDeleteSyncPoint(SyncPointId syncPointId);

        bool CanDeleteSyncPointByPath(string shortcutOrFolderPath);

        CanDeleteLocalFolderResult CanDeleteLocalFolder(SyncPointId syncPointId);

        void EndObservingFolderInShell(string path);

        /// <summary>
        /// Returns whether participants may be viewed and passes the participants themselves out
        /// through the out parameter.
        /// </summary>
        CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId, out IEnumerable<Participant> participants);

        BandwidthProfile GetBandwidthProfile();

        /// <summary>
        /// Changes who may reshare a sync point and whether resharing sends a notification, then
        /// returns the updated SyncPoint.
        /// </summary>
        SyncPoint UpdateSyncPointResharingSettings(SyncPointId syncPointId, SyncPointResharingPermission syncPointResharingPermission,
            bool notifyOnResharing);

        /// <summary>
        /// The Office Online methods take a WOPI open action, and the opening methods also take a
        /// lock case; CanOpenFileInOfficeOnline reports whether a file qualifies.
        /// </summary>
        string GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase);

        CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(string path);

        void OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase);

        void RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action);

        void CloseFileInOffice(string path, bool closeAppIfNoOpenFiles);

        /// <summary>
        /// Sharing a folder or an existing sync point with participants returns the resulting
        /// SyncPoint.
        /// </summary>
        SyncPoint ShareFolder(string folderPath, IEnumerable<Participant> participants);

        SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants);

        SyncPoint GetImmediateSyncPointForPath(string path);

        /// <summary>
        /// Lock checks return CanChangeFileLock; LockFile and UpdateFileLock take a lock duration
        /// and the triggering action, and they return a FileLock from the Cache namespace.
        /// </summary>
        CanChangeFileLock CanLockFile(string path);

        CanChangeFileLock CanUnlockFile(string path);

        CanChangeFileLock CanUpdateFileLock(string path);

        void DisplayLockFileDialog(string path);

        void RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction);

        void DisplayLockSettingsDialog(string path, FileLock fileLock);

        FileLock LockFile(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);

        FileLock UpdateFileLock(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);

        void UnlockFile(string path, FileLockTriggeringAction triggeringAction);

        FileLock GetFileLock(string path);
        
        /// <summary>
        /// Returns true, with the sync point in the out parameter, when the path is a shortcut or
        /// folder belonging to one.
        /// </summary>
        bool TryGetSyncPointByShortcutOrFolderPath(string path, out SyncPoint syncPoint);

        /// <summary>
        /// Gets a cached version of the <see cref="TrackedFile"/>'s <see cref="FileLock"/> given it's path.
        /// </summary>
        bool TryGetCachedFileLock(string path, out FileLock fileLock);

        /// <summary>
        /// Gets information about current lock origin for a given <see cref="FileLock"/>.
        /// </summary>
        FileLockOrigin GetFileLockOrigin(FileLock fileLock);

        void SetShowLinksToSubFolderSharesInDriveSetting(bool showLinksToSubFolderSharesInDrive);

        /// <summary>
        /// shouldSaveLocalChanges chooses whether local changes are kept when the file switches to
        /// its latest version.
        /// </summary>
        void SwitchToLatestVersion(string path, bool shouldSaveLocalChanges);

        FileInUse FindLocalFileInUse(string path); 

        IEnumerable<FileInUse> GetFileInUseInformation(string path);
        
        /// <summary>
        /// Users are resolved by Guid, either one at a time within a regional orchestration layer
        /// id or as a batch for a path.
        /// </summary>
        bool TryGetUserById(int regionalOrchestrationLayerId, Guid userId, out Dordalor.Client.Rest.User user);

        IEnumerable<Dordalor.Client.Rest.User> GetUsersById(Guid[] userIds, string path);

        /// <summary>
        /// Returns avatar bytes keyed by string; size is a uint that defaults to 80.
        /// </summary>
        IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = 80);
        
        bool IsFileInCache(string path);

        /// <summary>
        /// Checks for remote edits against an optional file-in-use version id.
        /// </summary>
        bool FileHasRemoteEdits(string path, long? fileinUseVersionId);

        FileInUse GetFileInUseToSwitchVersion(string path);
        
        /// <summary>
        /// Narrows the given sync points down to those that have opened files.
        /// </summary>
        IEnumerable<SyncPoint> GetSyncPointsWithOpenedFiles(IEnumerable<SyncPoint> syncPoints);

        bool HasDirectoryExcludedFiles(string path);
        
        bool HasDirectoryOpenFiles(string path);
    }
}
