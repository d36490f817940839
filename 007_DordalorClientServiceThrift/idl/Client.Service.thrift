/*
 * The protocol between the sync process and its user interfaces (007). Written from the callers in
 * ../src (ThriftTypeConverter, ThriftSyncService, ThriftSyncClient, ThriftEventsSender,
 * ThriftEventsReciever); gen.py turns it into ../src/Generated/*.cs. Field ids are part of the wire
 * contract: never renumber, only add.
 */
namespace csharp Dordalor.Client.Service.Thrift.Generated

// Already in src/Generated.
extern struct FileInUse
extern struct FileLock
extern struct FileLockEventArgs
extern struct FileLockRequestEventArgs
extern struct Participant
extern struct ParticipantUser
extern struct Policy
extern struct SyncPointDlpSettings
extern enum SyncPointState
extern enum SyncPointType
extern enum SynchronizationState
extern enum SystemSettingsPolicyType
extern enum TagType
extern enum UploadFailureReason
extern enum UserNotificationMode
extern enum WopiFileLockCase
extern enum WopiOpenFileAction
extern enum WopiPolicy

// Enums without a body take the members of the client's enum of the same name (EnumConverter
// maps the two by member name).
enum AccountStatus
enum AlertPriority
enum AlertType
enum AuthenticationMethod
enum BandwidthRestrictionDownloadPolicy
enum BandwidthRestrictionPolicy
enum BandwidthRestrictionUploadPolicy
enum CanAcceptFolderShareStatus
enum CanChangeFileLock
enum CanDeleteLocalFolderResult
enum CanExcludePath
enum CanMapAtPathStatus
enum CanOpenFileInOfficeOnlineResult
enum CanShareSyncPathStatus
enum CanUnmap
enum CanViewParticipantsResult
enum CancelExitReason
enum CertificateAuthenticationStatus
enum ClientAutoUpdatePolicy
enum ClientPreconfiguredPolicy
enum DasScanResultType
enum DasType
enum DesktopFolderVisibilityPolicy
enum DesktopOpenInOfficeOnlinePolicy
enum DesktopShareLinkFlowPolicy
enum ExclusionType
enum FileInUseStatus
enum FileLockOrigin
enum FileLockTriggeringAction
enum InUseState
enum IncludeOwnerInFolderNamePolicy
enum NetworkType
enum OfficeAppType
enum PauseReason
enum PolicyProtectionState
enum PolicyReaction
enum QuotaAllocationType
enum QuotaOwnership
enum RemoteWipeEndpointPolicy
enum RemoteWipeSyncpointPolicy
enum SFSCreationPolicy
enum ShareLinkExpirationPolicy
enum ShareLinkPasswordComplexity
enum ShareLinkPasswordProtectedPolicy
enum ShareLinkPolicy
enum SharedFolderResharingPolicy
enum SharingPermission
enum SilentOnboardDefaultLocationPolicy
enum SilentOnboardDisplayCustomFolderScreenPolicy
enum SilentOnboardDisplayMachineScreenPolicy
enum SilentOnboardDisplayTutorialScreensPolicy
enum SilentOnboardMacDefaultLocationPolicy
enum SilentOnboardPolicy
enum SilentOnboardWinDefaultLocationPolicy
enum StoragePasswordComplexityPolicy
enum StoragePasswordPolicy
enum SyncPointParticipantResharingPolicy
enum SyncPointResharingPermission

// Client enums that src/Generated lacks: members as the callers name them.
enum AccountType { Unknown, Free, PaidIndividual, PaidPersonal, PaidBusiness, TrialBusiness, LimitedBusiness, LimitedFree, PendingBusiness, Employee, Vip, Press, Reseller, ConsoleAdmin, SupportTools, SupportImpersonate }
enum CanNotDeleteReason { SharedViaGroup, SyncPointSharedViaGroups }
enum CanNotFavoriteReason { Unanticipated, FileExcluded, FileExcludedMandatory, FolderExcluded, FolderExcludedMandatory, NotEnoughSpaceOnLocalStorage }
enum DriveState { NotMounted, Mounted, Unmounting, Unmounted, SyncDriveWeb }

struct NullableI64 { 1: i64 Value }
struct NullableBool { 1: bool Value }
struct NullableString { 1: string Value }
struct DateTimeStandardizedString { 1: string StandardizedString }
struct SecureString { 1: binary Characters }
struct SyncPointId { 1: i64 RegionalSyncpointId, 2: i32 RegionalOrchestrationId }
struct Tag { 1: string Name, 2: TagType Type }
struct SyncpointMappingType { 1: bool Local, 2: bool DordalorDrive }
struct SyncPointCapabilities {
  1: bool ConfirmDownload, 2: SyncpointMappingType MappingType, 3: bool MovesEnabled, 4: bool RenamesEnabled,
  5: bool FileLockingEnabled, 6: bool IsESLEnabled
}
struct DlpRestriction { 1: PolicyReaction Restricted, 2: PolicyReaction Unrestricted, 3: PolicyReaction Unclassified }
struct SyncPoint {
  1: SyncPointId Id, 2: SyncPointType Type, 3: string Name, 4: string DisplayName, 5: i64 RootFolderId,
  6: binary StorageEndpointId, 7: binary EventServerId, 8: string Path, 9: SyncPointState State,
  10: SharingPermission Permission, 11: SharingPermission EffectivePermission, 12: bool DownloadEnabled,
  13: bool Shared, 14: RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy, 15: string OwnerEmailAddress,
  16: string OwnerFirstName, 17: string OwnerLastName, 18: binary OwnerId, 19: binary OwnerCompanyId,
  20: string OwnerCompanyName, 21: bool IsCurrentUserOwner, 22: bool RequiresStorageAuthentication,
  23: bool IsAuthenticated, 24: list<Tag> Tags, 25: SharedFolderResharingPolicy ResharingPolicy,
  26: ShareLinkPolicy ShareLinkPolicy, 27: StoragePasswordComplexityPolicy StoragePasswordComplexityPolicy,
  28: i32 PasswordComplexityOptions, 29: i32 PasswordComplexityOptionsMinimumLength,
  30: i32 PasswordComplexityOptionsMaximumLength, 31: StoragePasswordPolicy StoragePasswordPolicy,
  32: ShareLinkExpirationPolicy ShareLinkExpirationPolicy, 33: i32 ShareLinkExpireInDays,
  34: SFSCreationPolicy SFSCreationPolicy, 35: bool CanShare, 36: bool IsIrmEnabled, 37: NullableI64 SyncpointSize,
  38: SyncPointId ParentId, 39: string VirtualPath, 40: SyncPointCapabilities Capabilities,
  41: ShareLinkPasswordProtectedPolicy ShareLinkPasswordProtectedPolicy,
  42: ShareLinkPasswordComplexity ShareLinkPasswordComplexity, 43: i32 ShareLinkPasswordLength,
  44: bool RequiresCertificate, 45: bool IsCertificateProvided, 46: SyncPointResharingPermission ResharingPermission,
  47: NullableBool NotifyAboutResharing, 48: WopiPolicy OwnerWopiPolicy
}
struct NullableSyncPoint { 1: SyncPoint SyncPoint }
struct SyncPointModified { 1: SyncPoint Original, 2: SyncPoint Modified }
struct Exclusion { 1: i32 Id, 2: bool Mandatory, 3: string Pattern, 4: ExclusionType ExclusionType }
struct PathAndSize { 1: string Path, 2: i64 Size }
struct TransferItem { 1: string Path, 2: i64 Size, 3: i64 Transferred, 4: SyncPointId SyncPointId }
struct TransferInformation {
  1: bool IsPaused, 2: bool IsScanning, 3: bool IsHashing, 4: bool IsBackgroundMetadataRecoveryInProgress,
  5: bool IsConnected, 6: bool IsStarted, 7: bool IsOverQuota, 8: list<TransferItem> CurrentDownloads,
  9: i32 NumFilesToDownload, 10: i32 NumFilesDownloaded, 11: i64 NumBytesToDownload, 12: i64 NumBytesDownloaded,
  13: list<TransferItem> CurrentUploads, 14: i32 NumFilesToUpload, 15: i32 NumFilesUploaded,
  16: i64 NumBytesToUpload, 17: i64 NumBytesUploaded, 18: i32 NumUploadsToCheck, 19: i32 NumFilesToSubmit,
  20: i32 NumFoldersToSubmit, 21: bool UploadErrors, 22: bool DownloadErrors, 23: bool IsProcessingCloudEvents,
  24: bool IsDiskFull, 25: bool IsDiskSpaceLow
}
struct FileSystemItemState {
  1: bool Mapped, 2: bool Contained, 3: bool Excluded, 4: bool Synchronizing, 5: bool Synchronized, 6: bool Shared,
  7: bool ExcludedExactly, 8: bool ImplicitlyMapped, 9: bool LocalSyncPoint, 10: bool CloudSyncPoint,
  11: bool Favorite, 12: bool InCloud, 13: bool FavoriteInherited, 14: bool DLPProtected, 15: bool Folder,
  16: bool MetadataNotLoaded, 17: bool Locked, 18: bool AVSProtected, 19: bool AVSAndDLPProtected
}
struct AlertMessage {
  1: AlertPriority Priority, 2: AlertType Type, 3: string Path, 4: string Message, 5: string Title,
  6: list<string> Arguments
}
struct DownloadedFile { 1: string Path, 2: string VirtualPath, 3: SyncPointId SyncPointId, 4: bool IsFavorited }
struct DeletedFile { 1: string Path, 2: SyncPointId SyncPointId }
struct UpdateAvailable {
  1: string NewestVersion, 2: string NewestVersionUrl, 3: bool LastSupported, 4: string LastSupportedUrl,
  5: bool ForceClientUpgrade, 6: string UpgradeXml
}
struct Quota {
  1: i64 ActiveBytes, 2: i64 AvailableBytes, 3: binary StorageEndpointId, 4: i32 RegionalOrchestrationLayerId,
  5: i64 PreviousVersionBytes, 6: i64 DeletedBytes, 7: binary UserId, 8: QuotaOwnership QuotaOwnership,
  9: QuotaAllocationType QuotaAllocationType, 10: i64 StorageCapacityInBytes
}
struct SSOParameters {
  1: string StartUrl, 2: string SuccessPath, 3: string TokenArgName, 4: string ErrorPath, 5: string ErrorArgName,
  6: string SsoNotSupportedClause
}
struct StorageEndpoint {
  1: binary Id, 2: string Name, 3: list<string> Urls, 4: bool Secure, 5: SSOParameters SsoParameters,
  6: AuthenticationMethod AuthenticationMethod, 7: double TransferHttpProtocolVersion, 8: bool IsDefault,
  9: i32 RegionalOrchestrationId, 10: string CertificateThumbprint,
  11: CertificateAuthenticationStatus CertificateRequirementStatus, 12: bool SupportsWopi, 13: bool IrmEnabled
}
struct StorageEndpointTokenRequiredMessage { 1: StorageEndpoint StorageEndpoint, 2: bool IsUserRequest, 3: bool Mandatory }
struct Group { 1: binary Id, 2: string Name }
struct InvalidMachineMessage { 1: binary Guid, 2: bool DisplayMessage }
struct CertificateRequiredMessage {
  1: StorageEndpoint StorageEndpoint, 2: SyncPoint SyncPoint, 3: UserNotificationMode UserNotificationMode
}
struct OverQuotaEventArgs { 1: Quota Quota, 2: bool Over, 3: StorageEndpoint StorageEndpoint }
struct UploadFailedEventArgs {
  1: Quota Quota, 2: StorageEndpoint StorageEndpoint, 3: SyncPoint SyncPoint, 4: UploadFailureReason UploadFailureReason
}
struct FileSystemItemChangedEventArgs { 1: string Path, 2: FileSystemItemState FileSystemState }
struct NestedSyncPointInfo { 1: string SyncPointName, 2: binary OwnerId, 3: string Path }
struct MigrateNestedSyncPoints { 1: list<NestedSyncPointInfo> NestedSyncPoints, 2: string NestingCSV }
struct Company { 1: binary Id, 2: string Name }
struct User {
  1: binary Id, 2: string EmailAddress, 3: string FirstName, 4: string LastName, 5: Company Company,
  6: AccountType AccountType
}
struct UserSuggestion { 1: string Id, 2: string EmailAddress, 3: string FirstName, 4: string LastName }
struct BrowseSyncpointDetails { 1: SyncPoint Syncpoint, 2: string PathDetails }
struct RegionalOrchestrationLayer {
  1: i32 Id, 2: string Name, 3: string ExtendedMetadataUrl, 4: string ServiceBaseUrl, 5: string MyWebsiteBaseUrl,
  6: bool IsHome, 7: bool HasData
}
struct FileAndProcess { 1: string FilePath, 2: string ProcessName }
struct CancelExitResult { 1: CancelExitReason Reason, 2: list<FileAndProcess> OpenFiles }
struct CanNotFavoriteEventArgs { 1: string Path, 2: CanNotFavoriteReason Reason }
struct OpenFileInOfficeOnlineEventArgs { 1: string Path, 2: WopiOpenFileAction Action, 3: WopiFileLockCase FileLockCase }
struct UsedStorageSpaceInfo { 1: i64 FilesCount, 2: i64 FoldersCount, 3: i64 UsedBytes }
struct LocalStorageSpaceInfo {
  1: UsedStorageSpaceInfo SyncDriveTrackedFiles, 2: UsedStorageSpaceInfo SyncDriveFavorites, 3: i64 SyncDriveFreeSpace,
  4: UsedStorageSpaceInfo DordalorFolders
}
struct IncludePathMessage { 1: string Path, 2: list<Exclusion> ExclusionsToRemove, 3: list<Exclusion> RemainingExclusions }
struct OriginalPermission { 1: SharingPermission Permission, 2: NullableI64 ParentFolderId, 3: string ParentFolderPath }
struct BandwidthProfile {
  1: string NetworkName, 2: NetworkType NetworkType, 3: double MaxDownloadBytesPerSecond, 4: double MaxUploadBytesPerSecond
}
struct PolicyProtectionStatus { 1: DasType Type, 2: DasScanResultType ScanResult, 3: PolicyProtectionState ProtectionState }
struct SystemSettingsChangedEventArgs { 1: SystemSettingsPolicyType PolicyType, 2: string Area }
struct ClientStartedMessage { 1: bool SetupWasPerformed, 2: bool IsUpgrade }
struct CanMapAtPathResult { 1: CanMapAtPathStatus Result, 2: list<SyncPoint> ConflictingSyncPoints }
struct CanShareSyncPathResult { 1: CanShareSyncPathStatus Result, 2: SyncPoint ConflictingSyncPoint }
struct CanViewParticipantsMessage { 1: CanViewParticipantsResult Result, 2: list<Participant> Participants }
struct TryGetFileLockResult { 1: bool Result, 2: FileLock FileLock }
struct TryGetUserResult { 1: bool Result, 2: User User }
struct TryGetSyncPointByShortcutOrFolderPathResult { 1: bool Result, 2: SyncPoint SyncPoint }
struct AvatarResult { 1: string Email, 2: binary AvatarBytes }

exception ThriftException { 1: string ErrorDetails }
exception SyncPointNotFoundException { 1: required SyncPointId SyncPointId }
exception InvalidPathException { 1: required string Path, 2: required string Reason }
exception ConcurrencyException { 1: required string Message }
exception FileUploadingException { 1: required string Path }
exception NotPartOfASyncPointException { 1: required string Path }
exception CanNotExcludeDefaultSyncpointLocationException { }
exception CanNotExcludeInFoldersToMapLocationException { }
exception CantLoadSyncPointParticipantsException { }
exception InvalidPasswordException { }
exception NoConnectionException { }
exception InvalidStorageEndpointToken { 1: string Reason }
exception CantCreateSyncpointException {
  1: CanMapAtPathStatus Reason, 2: string Path, 3: SyncPoint CurrentSyncPoint, 4: list<SyncPoint> ConflictingSyncPoints
}
exception PathAlreadyMappedException { 1: required string Message, 2: SyncPoint SyncPoint }
exception CantShareException { 1: string Path, 2: CanShareSyncPathStatus Reason, 3: SyncPoint ConflictingSyncPoint }
exception CanNotDeleteSyncPointException { 1: SyncPointId SyncPointId, 2: CanNotDeleteReason Reason }
exception CanNotFavoriteException { 1: CanNotFavoriteReason Reason, 2: string Path, 3: list<string> Rules }
exception PolicyProtectedShareException { 1: string Reason }
exception CantUnmapException { 1: string Reason }
exception ArgumentNullException { 1: string Message }

// Every SyncService call may throw these (ThriftSyncService.CallServiceMethod maps the engine's
// exceptions to them; ThriftSyncClient.CallThriftMethod maps them back).
const throws (
  1: ThriftException ex1, 2: SyncPointNotFoundException ex2, 3: InvalidPathException ex3,
  4: ConcurrencyException ex4, 5: FileUploadingException ex5, 6: NotPartOfASyncPointException ex6,
  7: CanNotExcludeDefaultSyncpointLocationException ex7, 8: CanNotExcludeInFoldersToMapLocationException ex8,
  9: CantLoadSyncPointParticipantsException ex9, 10: InvalidPasswordException ex10, 11: NoConnectionException ex11,
  12: InvalidStorageEndpointToken ex12, 13: CantCreateSyncpointException ex13, 14: PathAlreadyMappedException ex14,
  15: CantShareException ex15, 16: CanNotDeleteSyncPointException ex16, 17: CanNotFavoriteException ex17,
  18: PolicyProtectedShareException ex18, 19: ArgumentNullException ex19
)

service SyncService {
  void S_Dispose();
  void S_UpdateCredentials(1: binary machineIdBytes, 2: SecureString machineToken, 3: string machineTokenValidUntilUtcString);
  CancelExitResult S_Quit(1: bool forceQuit);
  void S_Pause(1: PauseReason reason);
  void S_Resume(1: PauseReason reason);
  SyncPoint S_GetSyncPoint(1: SyncPointId syncPointId);
  SyncPoint S_Map(1: SyncPointId syncPointId, 2: string path);
  SyncPoint S_UnMap(1: SyncPointId syncPointId);
  void S_Delete(1: SyncPointId syncPointId, 2: bool alsoDeleteLocalFolder);
  SyncPoint S_Rename(1: SyncPointId syncPointId, 2: string newName);
  SyncPoint S_Add(1: string path);
  void S_DisplayAdd(1: string path);
  list<SyncPoint> S_GetSyncPoints();
  void S_RefreshSyncPoints();
  void S_ScheduleRefreshSyncPoints(1: i32 regionalOrchestrationLayerId);
  list<StorageEndpoint> S_GetStorageEndpoints();
  list<RegionalOrchestrationLayer> S_GetRegionalOrchestrationLayers();
  RegionalOrchestrationLayer S_GetHomeRegionalOrchestrationLayer();
  string S_GetMyDordalorUrl();
  string S_GetOnlineFileBrowserUrl();
  string S_GetHelpUrl();
  string S_GetFeedbackUrl();
  void S_DisplayShareFolder(1: string shareFolder);
  list<PolicyProtectionStatus> S_GetFolderProtectionStatusForSharing(1: string path);
  list<PolicyProtectionStatus> S_GetSyncPointProtectionStatusForSharing(1: SyncPointId syncPointId);
  void S_DisplayShareFileUrl(1: string path);
  CanExcludePath S_CanExclude(1: string path, 2: ExclusionType exclusionType);
  void S_Exclude(1: ExclusionType exclusionType, 2: string path);
  void S_ExcludeWithErrorNotification(1: ExclusionType exclusionType, 2: string path);
  void S_DisplayExcludeFile(1: string path);
  void S_DisplayCanNotExcludeDefaultSyncpointLocation();
  void S_DisplayCanNotExcludeInFoldersToMapLocation(1: string path);
  void S_DisplayCanNotIncludeInsideExcludedFolder(1: string path, 2: bool mandatory);
  void S_RemoveExclusions(1: list<i32> exclusionIdsToRemove, 2: list<i32> expectedRemainingExclusionIds);
  list<Exclusion> S_GetExclusions();
  bool S_IsExcluded(1: string path, 2: bool isDirectory);
  FileSystemItemState S_GetStatus(1: string path, 2: bool isDirectory);
  TransferInformation S_GetTransferInformation();
  list<PathAndSize> S_GetUploadQueue();
  list<PathAndSize> S_GetDownloadQueue();
  Quota S_GetQuota();
  void S_UnlinkAccount(1: bool skipUnlinkMachineWhenNetworkOff);
  void S_ResetDataStore(1: string logMessage);
  Policy S_GetCompanyPolicy();
  string S_GetBrowseSyncPointUrl(1: BrowseSyncpointDetails browseSyncpointDetails);
  string S_GetSelectInOnlineBrowserUrl(1: string folderPath);
  void S_SetStorageEndpointToken(1: binary storageEndpointId, 2: string token);
  string S_GetStorageEndpointToken(1: binary storageEndpointId);
  void S_SendExternalUserConfirmationCodeEmail(1: binary storageEndpointId, 2: SyncPointId syncPointId);
  void S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(1: binary storageEndpointId, 2: string confirmationCode, 3: string password);
  string S_ObtainStorageEndpointCookie(1: binary storageEndpointId);
  bool S_ValidateConfirmationCode(1: binary storageEndpointId, 2: string confirmationCode);
  void S_ObtainAndSetStorageEndpointTokenViaPassword(1: binary storageEndpointId, 2: string password);
  list<string> S_GetCompanyUsersEmail();
  list<Group> S_GetCompanyGroups();
  list<Group> S_GetCompanyGroupSuggestions(1: string keyword, 2: i32 count);
  CanMapAtPathResult S_CanMap(1: SyncPointId syncPointId, 2: string path);
  CanMapAtPathResult S_CanAdd(1: string path);
  CanShareSyncPathResult S_CanShare(1: string path, 2: bool isDirectory);
  CanShareSyncPathResult S_CanShareById(1: SyncPointId id);
  Quota S_GetDefaultStorageEndpointQuota();
  list<Quota> S_GetOwnedStorageEndpointsQuota();
  list<Quota> S_GetSharedStorageEndpointsQuota();
  void S_DisplayExcludedByAdminPolicy();
  void S_DisplayManage(1: string path);
  void S_DisplayIncludeFile(1: string path);
  void S_DisplayExcludeFolder(1: string path);
  void S_DisplayIncludeFolder(1: string path);
  SyncPoint S_GetSyncPointFromMappedPath(1: string path);
  void S_DisplayHelpUrl();
  bool S_HasWritePermissionAtPath(1: string path);
  list<User> S_GetCompanyUsers();
  list<UserSuggestion> S_GetCompanyUserSuggestions(1: string keyword, 2: i32 count);
  NullableSyncPoint S_GetSyncPointForPath(1: string path);
  NullableSyncPoint S_GetSyncPointByShortcutPath(1: string path);
  CanUnmap S_CanUnmapSyncPoint(1: SyncPointId syncPointId);
  void S_DisplayStartupUI();
  list<SyncPoint> S_GetDescendentsForSyncPoint(1: SyncPointId parentSyncPointId);
  list<SyncPoint> S_GetExplicitlyMappedDescendentsForSyncPoint(1: SyncPointId parentSyncPointId);
  InUseState S_GetInUseState(1: string path);
  NullableString S_GetDordalorDrivePath();
  DriveState S_GetDordalorDriveState();
  string S_GetDordalorEntryFolderPath();
  void S_SetDriveCacheSize(1: i64 cacheSizeInBytes);
  string S_GetSyncPointPath(1: SyncPointId syncPointId, 2: string parentPath, 3: string userSelectedName);
  void S_SetFavorite(1: string path, 2: bool enabled, 3: bool isDirectory);
  void S_SetAvailableOfflineWithConfirmation(1: string path, 2: bool enabled, 3: bool isDirectory);
  void S_DisplayCanNotFavorite(1: string path, 2: CanNotFavoriteReason reason);
  void S_DisplayFavoriteLowFreeSpace(1: string path);
  void S_DisplayNotPartOfASyncPoint(1: string path);
  void S_LoadRegionalOrchestrationLayersDuringInstallation(1: string email);
  bool S_GetSyncPointsInitializedStatus();
  LocalStorageSpaceInfo S_GetLocalStorageSpaceInfo();
  void S_ClearFavorites();
  void S_ClearDriveCache();
  i64 S_GetTrackedItemSize(1: string path);
  void S_RetryConnecting();
  list<PolicyProtectionStatus> S_GetProtectionStatus(1: string path);
  CanAcceptFolderShareStatus S_CanAcceptFolderShare(1: string path, 2: string recipientEmail);
  CanAcceptFolderShareStatus S_CanAcceptSyncPointShare(1: SyncPointId syncPointId, 2: string recipientEmail);
  bool S_CanAcceptLinkShare(1: string path, 2: string recipientEmail);
  void S_RefreshStorageEndpointSet(1: bool getNow);
  void S_SetStorageEndpointCertificate(1: binary storageEndpointId, 2: string certificateThumbprint);
  bool S_IsSyncPointUploading(1: SyncPointId syncPointId);
  void S_UnMapSyncPointWithConfirmation(1: SyncPointId syncPointId);
  void S_BrowseSyncPointOnlineById(1: SyncPointId syncPointId);
  bool S_BrowseSyncPointOnlineByPath(1: string shortcutOrFolderPath);
  void S_DisplayMapSyncPointUI(1: SyncPointId syncPointId);
  void S_DisplayDeleteSyncPointUI(1: string shortcutOrFolderPath);
  bool S_CanDeleteSyncPoint(1: SyncPointId syncPointId);
  bool S_CanDeleteSyncPointByPath(1: string shortcutOrFolderPath);
  CanDeleteLocalFolderResult S_CanDeleteLocalFolder(1: SyncPointId syncPointId);
  bool S_ShouldShowDataLossNotification(1: SyncPointId syncPointId);
  bool S_IsSyncPointMappingAllowed(1: SyncPointId syncPointId);
  void S_EndObservingFolderInShell(1: string path);
  CanViewParticipantsMessage S_TryGetSyncPointParticipants(1: SyncPointId syncPointId);
  BandwidthProfile S_GetBandwidthProfile();
  SyncPoint S_UpdateSyncPointResharingSettings(1: SyncPointId syncPointId, 2: SyncPointResharingPermission permission, 3: bool notifyOnReshare);
  string S_GetOpenFileInOfficeOnlineUrl(1: string path, 2: WopiOpenFileAction action, 3: WopiFileLockCase fileLockCase);
  CanOpenFileInOfficeOnlineResult S_CanOpenFileInOfficeOnline(1: string path);
  void S_OpenFileInOfficeOnline(1: string path, 2: WopiOpenFileAction action, 3: WopiFileLockCase wopiFileLockCase);
  void S_RequestOpenFileInOfficeOnline(1: string path, 2: WopiOpenFileAction action);
  void S_DisplayManageParticipants(1: string path);
  CanShareSyncPathStatus S_CheckCanManageParticipants(1: string path);
  CanShareSyncPathStatus S_CheckCanManageSyncPointParticipants(1: SyncPointId syncPointId);
  void S_CloseFileInOffice(1: string path, 2: bool closeAppIfNoOpenFiles);
  SyncPoint S_ShareFolder(1: string folderPath, 2: list<Participant> participants);
  SyncPoint S_ShareSyncPoint(1: SyncPointId syncPointId, 2: list<Participant> participants);
  NullableSyncPoint S_GetImmediateSyncPointForPath(1: string path);
  CanChangeFileLock S_CanLockFile(1: string path);
  CanChangeFileLock S_CanUnlockFile(1: string path);
  CanChangeFileLock S_CanUpdateFileLock(1: string path);
  void S_DisplayLockFileDialog(1: string path);
  void S_RequestUnlockFile(1: string path, 2: FileLockTriggeringAction triggeringAction);
  void S_DisplayLockSettingsDialog(1: string path, 2: FileLock fileLock);
  FileLock S_LockFile(1: string path, 2: i64 lockDuration, 3: FileLockTriggeringAction triggeringAction);
  FileLock S_GetFileLock(1: string path);
  FileLock S_UpdateFileLock(1: string path, 2: i64 lockDuration, 3: FileLockTriggeringAction triggeringAction);
  void S_UnlockFile(1: string path, 2: FileLockTriggeringAction triggeringAction);
  TryGetFileLockResult S_TryGetCachedFileLock(1: string path);
  FileLockOrigin S_GetFileLockOrigin(1: FileLock fileLock);
  void S_SetShowLinksToSubFolderSharesInDriveSetting(1: bool setShowLinksToSubFolderSharesInDrive);
  void S_SwitchToLatestVersion(1: string path, 2: bool shouldSaveLocalChanges);
  FileInUse S_FindLocalFileInUse(1: string path);
  list<FileInUse> S_GetFileInUseInformation(1: string path);
  TryGetUserResult S_TryGetUserById(1: i32 regionalOrchestrationLayerId, 2: binary userId);
  list<User> S_GetUsersById(1: list<binary> userIds, 2: string path);
  list<AvatarResult> S_GetAvatars(1: list<string> emails, 2: i32 size);
  bool S_IsFileInCache(1: string path);
  FileInUse S_GetFileInUseToSwitchVersion(1: string path);
  bool S_FileHasRemoteEdits(1: string path, 2: NullableI64 fileinUseVersionId);
  void S_DisplayMigrateLocalFolderToSyncDriveDialog(1: string path);
  TryGetSyncPointByShortcutOrFolderPathResult S_TryGetSyncPointByShortcutOrFolderPath(1: string path);
  void S_MigrateFolderToSyncDrive(1: string path);
  list<SyncPoint> S_GetSyncPointsWithOpenedFiles(1: list<SyncPoint> syncPoints);
  bool S_HasDirectoryExcludedFiles(1: string path);
  bool S_HasDirectoryOpenFiles(1: string path);
}

service Events {
  binary E_GetReconnectId();
  void E_EventsRunning(1: i64 eventId, 2: binary reconnectId);
  void E_SyncPointAdded(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_SyncPointDeleted(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_SyncPointModified(1: i64 eventId, 2: SyncPointModified syncPointModified);
  void E_SyncPointMapped(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_SyncPointUnMapped(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_SyncPointImplicitlyMapped(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_SyncPointImplicitlyUnMapped(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_PathsExcludedStateChanged(1: i64 eventId, 2: list<string> paths);
  void E_ExclusionAdded(1: i64 eventId, 2: Exclusion exclusion);
  void E_ExclusionsRemoved(1: i64 eventId, 2: list<Exclusion> exclusions);
  void E_Quitting(1: i64 eventId);
  void E_ApplicationStateChanged(1: i64 eventId);
  void E_CredentialsExpired(1: i64 eventId);
  void E_MachineUnlinked(1: i64 eventId, 2: InvalidMachineMessage invalidMachineMessage);
  void E_DisplayAdd(1: i64 eventId, 2: string path);
  void E_DisplayShareFolder(1: i64 eventId, 2: string path);
  void E_DisplaySharableLink(1: i64 eventId, 2: string path);
  void E_DisplayExcludeFile(1: i64 eventId, 2: string path);
  void E_DisplayCanNotExcludeDefaultSyncpointLocation(1: i64 eventId);
  void E_DisplayAlertMessage(1: i64 eventId, 2: AlertMessage alertMessage);
  void E_FileDownloaded(1: i64 eventId, 2: DownloadedFile downloadedFile);
  void E_FileDeleted(1: i64 eventId, 2: DeletedFile deletedFile);
  void E_UpdateAvailable(1: i64 eventId, 2: UpdateAvailable updateAvailable);
  void E_StorageEndpointTokenRequired(1: i64 eventId, 2: StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage);
  void E_StorageEndpointCertificateRequired(1: i64 eventId, 2: CertificateRequiredMessage message);
  void E_StorageEndpointCertificateNotFound(1: i64 eventId, 2: CertificateRequiredMessage message);
  void E_MigrateNestedSyncPoints(1: i64 eventId, 2: MigrateNestedSyncPoints migrateNestedSyncPoints);
  void E_IsOverQuota(1: i64 eventId, 2: OverQuotaEventArgs overQuotaEventArgs);
  void E_UploadFailed(1: i64 eventId, 2: UploadFailedEventArgs uploadFailedEventArgs);
  void E_SyncpointsOnExternalDrive(1: i64 eventId, 2: list<SyncPoint> syncpointsOnExternalDrives);
  void E_UpgradeToPolicyExclusions(1: i64 eventId);
  void E_DisplayExcludedByAdminPolicy(1: i64 eventId);
  void E_DisplayManage(1: i64 eventId, 2: string path);
  void E_DisplayIncludeFile(1: i64 eventId, 2: IncludePathMessage message);
  void E_DisplayExcludeFolder(1: i64 eventId, 2: string path);
  void E_DisplayIncludeFolder(1: i64 eventId, 2: IncludePathMessage message);
  void E_DisplayHelpUrl(1: i64 eventId);
  void E_FileSystemItemStatesChanged(1: i64 eventId, 2: list<FileSystemItemChangedEventArgs> itemChangedEventArgs);
  void E_ClientStarted(1: i64 eventId, 2: ClientStartedMessage clientStartedMessage);
  void E_DisplayUI(1: i64 eventId);
  void E_DisplayCanNotFavorite(1: i64 eventId, 2: CanNotFavoriteEventArgs canNotFavoriteEventArgs);
  void E_DisplayFavoriteLowFreeSpace(1: i64 eventId, 2: string path);
  void E_DisplayNotPartOfASyncPoint(1: i64 eventId, 2: string path);
  void E_BrowseSyncPointOnline(1: i64 eventId, 2: BrowseSyncpointDetails browseSyncpointDetails);
  void E_DisplayDeleteSyncPointUI(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_UnMapSyncPointWithConfirmation(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_DisplayNotConnectedToNetwork(1: i64 eventId);
  void E_BandwidthProfileChanged(1: i64 eventId, 2: BandwidthProfile bandwidthProfile);
  void E_OpenFileInOfficeOnline(1: i64 eventId, 2: OpenFileInOfficeOnlineEventArgs args);
  void E_DisplayManageParticipants(1: i64 eventId, 2: SyncPoint syncPoint);
  void E_FileLocked(1: i64 eventId, 2: FileLockEventArgs fileLockEventArgs);
  void E_FileLockUpdated(1: i64 eventId, 2: FileLockEventArgs fileLockEventArgs);
  void E_FileUnlocked(1: i64 eventId, 2: FileLockEventArgs fileLockEventArgs);
  void E_FileUnlockRequested(1: i64 eventId, 2: FileLockRequestEventArgs fileLockRequestEventArgs);
  void E_MachineTimeChanged(1: i64 eventId);
  void E_SystemSettingsChanged(1: i64 eventId, 2: SystemSettingsChangedEventArgs systemSettingsChangedEventArgs);
}
