/*
 * Declares the contract for the client sync service: sync point mapping, exclusions, sharing,
 * favorites, drive cache, storage endpoint tokens, quotas, Office Online files and user prompts.
 * It has no logic of its own, so behaviour depends on the implementing class. Many operations come
 * in pairs: a Can or Check query that returns a result value, and an action or Display method for
 * the same path or sync point. Several queries also report conflicting sync points through out
 * parameters. The Group alias binds the name to the Sync namespace's Group type.
 */
using System;
using System.Collections.Generic;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Drive;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Group = Dordalor.Client.Sync.Group;
using Dordalor.Client.Threading;
using Dordalor.Client.WOPI;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// Extends IDisposable, so whoever creates the service should dispose it when finished.
    /// </summary>
    public interface ISyncService : IDisposable
    {
        /// <summary>
        /// Takes the machine id and its token together, so both are replaced in one call.
        /// </summary>
        void UpdateCredentials(Guid machineId, string machineToken);
        /// <summary>
        /// Returns a CancelExitReason the caller can inspect. Leaving out forceQuit passes false.
        /// </summary>
        CancelExitReason Quit( bool forceQuit = false );
        /// <summary>
        /// Pause and Resume both default to PauseReason.UserRequest, so a caller pausing for
        /// another reason must pass that same reason to Resume.
        /// </summary>
        void Pause(PauseReason reason = PauseReason.UserRequest);
        void Resume(PauseReason reason = PauseReason.UserRequest);
        SyncPoint GetSyncPoint(SyncPointId syncPointId);
        SyncPoint Map(SyncPointId syncPointId, string path);
        /// <summary>
        /// Needs only the id, while Map also needs a path. Both return a SyncPoint.
        /// </summary>
        SyncPoint UnMap(SyncPointId syncPointId);
        void DisplayManage(string path);
        /// <summary>
        /// alsoDeleteLocalFolder has no default, so every caller must choose whether the local
        /// folder goes too.
        /// </summary>
        void Delete( SyncPointId syncPointId, bool alsoDeleteLocalFolder);
        CanUnmap CanUnmapSyncPoint(SyncPointId syncPointId);
        bool ShouldShowDataLossNotification(SyncPointId syncPointId);
        SyncPoint Rename(SyncPointId syncPointId, string newName);
        /// <summary>
        /// C# requires an out parameter to be assigned before a normal return, so callers always
        /// receive a value here, possibly null.
        /// </summary>
        CanMapAtPath CanAdd(string path, out SyncPoint conflictingSyncPoint);
        /// <summary>
        /// Unlike CanAdd, this reports conflicts as a sequence, since a mapping may clash with more
        /// than one sync point.
        /// </summary>
        CanMapAtPath CanMap(SyncPointId syncPointId, string path, out IEnumerable< SyncPoint > conflictingSyncPoints);
        void DisplayAdd( string path);
        SyncPoint Add(string path);
        IEnumerable< SyncPoint > GetSyncPoints();
        void RefreshSyncPoints();
        /// <summary>
        /// Takes a regional orchestration layer id, while RefreshSyncPoints takes none.
        /// </summary>
        void ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId);
        IEnumerable<StorageEndpoint> GetStorageEndpoints();
        IEnumerable<RegionalOrchestrationLayer> GetRegionalOrchestrationLayers();
        string GetMyDordalorUrl();

        string GetOnlineFileBrowserUrl();
        string GetHelpUrl();
        string GetFeedbackUrl();
        void DisplayHelpUrl();
        /// <summary>
        /// CanShare and GetShareUrl are overloaded by path and by SyncPointId, so callers can use
        /// whichever they hold.
        /// </summary>
        CanShareSyncPath CanShare(string path, out SyncPoint conflictingSyncPoint);
        CanShareSyncPath CanShare(SyncPointId id, out SyncPoint conflictingSyncPoint);
        string GetShareUrl(string path);
        string GetShareUrl(SyncPointId id);
        void DisplayShareFolder(string shortcutOrFolderPath);
        void DisplayManageParticipants(string shortcutOrFolderPath);
        CanShareSyncPath CheckCanManageParticipants(string shortcutOrFolderPath);
        CanShareSyncPath CheckCanManageSyncPointParticipants(SyncPointId syncPointId);
        /// <summary>
        /// The password flag and the password, and the expiration policy and the expiry day count,
        /// are passed separately.
        /// </summary>
        string GetShareFileUrl(string path, IEnumerable<string> userEmailAddress, IEnumerable<Guid> companyGroupIds, string passwordForSharedLink, string emailMessage, bool sendEmail, bool vriSettingOn, bool passwordSettingOn, ShareLinkExpirationPolicy expirationPolicy, int expiryInDays, bool irmProtectionOn, IrmRoleType role);
        ShareFileUrlStatus CanGetShareFileUrl(string path);
        void DisplayShareFileUrl(string path);
        void Exclude(ExclusionType exclusionType, string path);
        void ExcludeWithErrorNotification(ExclusionType exclusionType, string path);
        CanExcludePath CanExclude(string path, ExclusionType exclusionType);
        void DisplayExcludeFile( string path );
        void DisplayIncludeFile( string path );
        void DisplayExcludeFolder( string path );
        void DisplayIncludeFolder( string path );
        void DisplayCanNotExcludeDefaultSyncpointLocation( );
        void DisplayCanNotExcludeInFoldersToMapLocation( string path );
        /// <summary>
        /// Takes both the ids to remove and the ids expected to remain, so an implementation can
        /// compare its current list against the caller's view.
        /// </summary>
        void RemoveExclusions( IEnumerable< int > exclusionIdsToRemove, IEnumerable<int> expectedRemainingExclusionIds);
        IEnumerable<Exclusion> GetExclusions();
        bool IsExcluded(string path);
        FileSystemItemState GetStatus( string path );
        TransferInformation GetTransferInformation();
        IEnumerable<PathAndSize> GetUploadQueue();
        IEnumerable<PathAndSize> GetDownloadQueue();
        Quota GetQuota();

        void UnlinkAccount();
        void ResetDataStore(string logMessage);
        
        Policy GetCompanyPolicy();

        string GetBrowseSyncPointUrl(SyncPointId id);

        /// <summary>
        /// Storage endpoint tokens are keyed by the endpoint Guid, and GetStorageEndpointToken
        /// reads back the same key.
        /// </summary>
        void SetStorageEndpointToken(Guid storageEndpointId, string token);

        string GetStorageEndpointToken(Guid storageEndpointId);

        /// <summary>
        /// Sending the confirmation code email, validating the code, and then obtaining the token
        /// through ObtainAndSetStorageEndpointTokenViaConfirmationCode all use the same
        /// storageEndpointId.
        /// </summary>
        void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId);

        /// <summary>
        /// The password route obtains the token in one call, while the confirmation code route also
        /// takes a password.
        /// </summary>
        void ObtainAndSetStorageEndpointTokenViaPassword(Guid storageEndpointId, string password);

        bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode);

        void ObtainAndSetStorageEndpointTokenViaConfirmationCode(Guid storageEndpointId, string confirmationCode, string password);

        IEnumerable<string> GetCompanyUsersEmail();
        IEnumerable<User> GetCompanyUsers();
        /// <summary>
        /// Group here resolves through the alias to Dordalor.Client.Sync.Group.
        /// </summary>
        IEnumerable<Group> GetCompanyGroups();

        /// <summary>
        /// keyword is the search text and count caps the number of suggestions requested.
        /// </summary>
        IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count);
        IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count);

        string ObtainStorageEndpointCookie(Guid storageEndpointId);

        Quota GetDefaultStorageEndpointQuota();

        IEnumerable<Quota> GetOwnedStorageEndpointsQuota();

        IEnumerable<Quota> GetSharedStorageEndpointsQuota();
        void DisplayExcludedByAdminPolicy();
        /// <summary>
        /// The mandatory flag is passed through to the prompt.
        /// </summary>
        void DisplayCanNotIncludeInsideExcludedFolder( string path, bool mandatory);

        bool HasWritePermissionAtPath(string path);
        void DisplayStartupUI();

        SyncPoint GetSyncPointForPath(string path);
        SyncPoint GetSyncPointByShortcutPath(string path);

        SyncPoint GetSyncPointFromMappedPath( string path );

        IEnumerable<SyncPoint> GetDescendentsForSyncPoint( SyncPointId parentSyncPointId );
        IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint( SyncPointId parentSyncPointId );

        InUseState GetInUseState(string path);

        void LoadRegionalOrchestrationLayersDuringInstallation(string email);

        RegionalOrchestrationLayer GetHomeRegionalOrchestrationLayer();

        bool GetSyncPointsInitializedStatus();

        string GetDordalorDrivePath();

        void SetFavorite(string path, bool enabled);

        void SetFavoriteWithConfirmation(string path, bool enabled);

        void ClearFavorites();

        void DisplayCanNotFavorite(string path, CanNotFavoriteReason reason);

        void DisplayFavoriteLowFreeSpace(string path);

        void DisplayNotPartOfASyncPoint(string path);

        /// <summary>
        /// The size is given in bytes as a long, so values above the int range are accepted.
        /// </summary>
        void SetDriveCacheSize(long cacheSizeInBytes);

        void ClearDriveCache();

        /// <summary>
        /// userSelectedName is optional; the result also depends on the sync point id and
        /// parentPath.
        /// </summary>
        string GetSyncPointPath( SyncPointId syncPointId, string parentPath, string userSelectedName = "" );

        LocalStorageSpaceInfo GetLocalStorageSpaceInfo();

        long GetTrackedItemSize(string path );

        void RetryConnecting();

        DlpProtectionStatus GetFolderDlpProtectionStatusForSharing(string shortcutOrFolderPath);
        DlpProtectionStatus GetSyncPointDlpProtectionStatusForSharing(SyncPointId syncPointId);
        DlpProtectionStatus GetDlpProtectionStatus(string path);

        /// <summary>
        /// Folder and sync point variants return CanAcceptFolderShare, but the link variant returns
        /// only a bool.
        /// </summary>
        CanAcceptFolderShare CanAcceptFolderShare(string folderPath, string recipient);
        CanAcceptFolderShare CanAcceptSyncPointShare(SyncPointId syncPointId, string recipient);
        bool CanAcceptLinkShare(string path, string recipient);

        void RefreshStorageEndpointSet(bool getNow);
        void SetStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint);
        string GetDordalorEntryFolderPath();
        bool IsSyncPointUploading(SyncPointId syncPointId);
        void UnMapSyncPointWithConfirmation(SyncPointId syncPointId);
        void BrowseSyncPointOnlineById(SyncPointId syncPointId);
        bool BrowseSyncPointOnlineByPath(string shortcutOrFolderPath);
        void DisplayMapSyncPointUI(SyncPointId syncPointId);
        bool IsSyncPointMappingAllowed(SyncPointId syncPointId);
        void DisplayDeleteSyncPointUI(string shortcutOrFolderPath);
        bool CanDeleteSyncPoint(SyncPointId syncPointId);
        bool CanDeleteSyncPointByPath(string shortcutOrFolderPath);
        bool CanDeleteLocalFolder(SyncPointId syncPointId);
        void EndObservingFolderInShell(string path);

        /// <summary>
        /// Try pattern: the result value says whether participants could be viewed, and the list
        /// comes back through the out parameter.
        /// </summary>
        CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId, out IEnumerable<Participant> participants);

        BandwidthProfile GetBandwidthProfile();

        SyncPoint UpdateSyncPointResharingSettings(SyncPointId syncPointId, SyncPointResharingPermission syncPointResharingPermission, bool notifyOnResharing);

        /// <summary>
        /// WopiOpenFileAction selects how the file is opened, both when building the URL and when
        /// opening directly.
        /// </summary>
        string GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action);
        CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(string path);
        void OpenFileInOfficeOnline(string path, WopiOpenFileAction action);
        /// <summary>
        /// closeAppIfNoOpenFiles lets the caller also request that the application be closed.
        /// </summary>
        void CloseFileInOffice(string path, bool closeAppIfNoOpenFiles);
        SyncPoint ShareFolder(string folderPath, IEnumerable<Participant> participants);
        SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants);
        /// <summary>
        /// Sits beside GetSyncPointForPath and GetSyncPointFromMappedPath as a separate path
        /// lookup.
        /// </summary>
        SyncPoint GetImmediateSyncPointForPath(string path);
    }
}
