namespace Dordalor.Client.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dordalor.Client.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string FILE_NAME_IS_INVALID_CANT_DOWNLOAD {
            get {
                return ResourceManager.GetString("FILE_NAME_IS_INVALID_CANT_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string PARTIALLY_DOWNLOADED_FILE_SUFIX {
            get {
                return ResourceManager.GetString("PARTIALLY_DOWNLOADED_FILE_SUFIX", resourceCulture);
            }
        }
        
        internal static string AssertTrackedFolder {
            get {
                return ResourceManager.GetString("AssertTrackedFolder", resourceCulture);
            }
        }
        
        internal static string BatchModifySyncDataFailed {
            get {
                return ResourceManager.GetString("BatchModifySyncDataFailed", resourceCulture);
            }
        }
        
        internal static string BatchModifySyncDataFiberMessage {
            get {
                return ResourceManager.GetString("BatchModifySyncDataFiberMessage", resourceCulture);
            }
        }
        
        internal static string CantGetFileLockException_Format {
            get {
                return ResourceManager.GetString("CantGetFileLockException_Format", resourceCulture);
            }
        }
        
        internal static string CantLockFileException_Format {
            get {
                return ResourceManager.GetString("CantLockFileException_Format", resourceCulture);
            }
        }
        
        internal static string CantUnlockFileException_Format {
            get {
                return ResourceManager.GetString("CantUnlockFileException_Format", resourceCulture);
            }
        }
        
        internal static string CantUpdateFileLockException_Format {
            get {
                return ResourceManager.GetString("CantUpdateFileLockException_Format", resourceCulture);
            }
        }
        
        internal static string Check_the_log_for_prior_errors_ {
            get {
                return ResourceManager.GetString("Check_the_log_for_prior_errors_", resourceCulture);
            }
        }
        
        internal static string ClearingStorageEndpointToken {
            get {
                return ResourceManager.GetString("ClearingStorageEndpointToken", resourceCulture);
            }
        }
        
        internal static string CommaAndSpace {
            get {
                return ResourceManager.GetString("CommaAndSpace", resourceCulture);
            }
        }
        
        internal static string CommaSeparator {
            get {
                return ResourceManager.GetString("CommaSeparator", resourceCulture);
            }
        }
        
        internal static string ConfirmationCodeValidationThrew {
            get {
                return ResourceManager.GetString("ConfirmationCodeValidationThrew", resourceCulture);
            }
        }
        
        internal static string Could_not_find_sync_point_for_folder__0 {
            get {
                return ResourceManager.GetString("Could_not_find_sync_point_for_folder__0", resourceCulture);
            }
        }
        
        internal static string CreateFileRecord_SyncPath___found_new_file_to_create_that_has_inconsistencies_in_the_lock_data___ {
            get {
                return ResourceManager.GetString("CreateFileRecord_SyncPath___found_new_file_to_create_that_has_inconsistencies_in_the_lock_data___", resourceCulture);
            }
        }
        
        internal static string Debug_CouldNotDetermineTheNameOfTheOpenDocumentFormat {
            get {
                return ResourceManager.GetString("Debug_CouldNotDetermineTheNameOfTheOpenDocumentFormat", resourceCulture);
            }
        }
        
        internal static string DefaultFolderName {
            get {
                return ResourceManager.GetString("DefaultFolderName", resourceCulture);
            }
        }
        
        internal static string DeletedRetainingToken {
            get {
                return ResourceManager.GetString("DeletedRetainingToken", resourceCulture);
            }
        }
        
        internal static string DirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("DirectoryDoesNotExist", resourceCulture);
            }
        }
        
        internal static string DirectoryExcludedFormat {
            get {
                return ResourceManager.GetString("DirectoryExcludedFormat", resourceCulture);
            }
        }
        
        internal static string DirectoryIsDefaultSyncPointLocation {
            get {
                return ResourceManager.GetString("DirectoryIsDefaultSyncPointLocation", resourceCulture);
            }
        }
        
        internal static string DirectoryIsReparsePoint {
            get {
                return ResourceManager.GetString("DirectoryIsReparsePoint", resourceCulture);
            }
        }
        
        internal static string DirectoryIsSyncPoint {
            get {
                return ResourceManager.GetString("DirectoryIsSyncPoint", resourceCulture);
            }
        }
        
        internal static string DownloadAbortedDueToDriveUnmountException {
            get {
                return ResourceManager.GetString("DownloadAbortedDueToDriveUnmountException", resourceCulture);
            }
        }
        
        internal static string DownloadAbortedInDriveExceptionMessage {
            get {
                return ResourceManager.GetString("DownloadAbortedInDriveExceptionMessage", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_DestinationFileIsLocked {
            get {
                return ResourceManager.GetString("DownloadQueueItem_DestinationFileIsLocked", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_DestinationFileIsLocked_With_Exception {
            get {
                return ResourceManager.GetString("DownloadQueueItem_DestinationFileIsLocked_With_Exception", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_ProcessDrownloadedFile_DestinationFileIsLocked {
            get {
                return ResourceManager.GetString("DownloadQueueItem_ProcessDrownloadedFile_DestinationFileIsLocked", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_ProcessDrownloadedFile_DestinationPathTooLong {
            get {
                return ResourceManager.GetString("DownloadQueueItem_ProcessDrownloadedFile_DestinationPathTooLong", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_ProcessUnauthorizedError {
            get {
                return ResourceManager.GetString("DownloadQueueItem_ProcessUnauthorizedError", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_ProcessUnknownError {
            get {
                return ResourceManager.GetString("DownloadQueueItem_ProcessUnknownError", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_RejectReason_Failure {
            get {
                return ResourceManager.GetString("DownloadQueueItem_RejectReason_Failure", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_RejectReason_FileLock {
            get {
                return ResourceManager.GetString("DownloadQueueItem_RejectReason_FileLock", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_RejectReason_PathTooLong {
            get {
                return ResourceManager.GetString("DownloadQueueItem_RejectReason_PathTooLong", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_RejectReason_Unauthorized {
            get {
                return ResourceManager.GetString("DownloadQueueItem_RejectReason_Unauthorized", resourceCulture);
            }
        }
        
        internal static string DownloadQueueItem_RejectReason_Unknown {
            get {
                return ResourceManager.GetString("DownloadQueueItem_RejectReason_Unknown", resourceCulture);
            }
        }
        
        internal static string DuplicatePathException {
            get {
                return ResourceManager.GetString("DuplicatePathException", resourceCulture);
            }
        }
        
        internal static string ErrorUpdatingExclusionsDictionary {
            get {
                return ResourceManager.GetString("ErrorUpdatingExclusionsDictionary", resourceCulture);
            }
        }
        
        internal static string ErrorWhileDownloading {
            get {
                return ResourceManager.GetString("ErrorWhileDownloading", resourceCulture);
            }
        }
        
        internal static string ExceptionCanNotExcludeDefaultSyncpointLocation {
            get {
                return ResourceManager.GetString("ExceptionCanNotExcludeDefaultSyncpointLocation", resourceCulture);
            }
        }
        
        internal static string ExceptionCanNotExcludeInFoldersToMapLocation {
            get {
                return ResourceManager.GetString("ExceptionCanNotExcludeInFoldersToMapLocation", resourceCulture);
            }
        }
        
        internal static string ExceptionPathExcluded {
            get {
                return ResourceManager.GetString("ExceptionPathExcluded", resourceCulture);
            }
        }
        
        internal static string ExceptionUnknownXmlExclusionType {
            get {
                return ResourceManager.GetString("ExceptionUnknownXmlExclusionType", resourceCulture);
            }
        }
        
        internal static string ExclusionSeparator {
            get {
                return ResourceManager.GetString("ExclusionSeparator", resourceCulture);
            }
        }
        
        internal static string FailedToCheckWhetherAccessDeniedFile {
            get {
                return ResourceManager.GetString("FailedToCheckWhetherAccessDeniedFile", resourceCulture);
            }
        }
        
        internal static string FileDoesNotExist {
            get {
                return ResourceManager.GetString("FileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string FileExcluded {
            get {
                return ResourceManager.GetString("FileExcluded", resourceCulture);
            }
        }
        
        internal static string FileIsDirectory {
            get {
                return ResourceManager.GetString("FileIsDirectory", resourceCulture);
            }
        }
        
        internal static string FileIsReparsePoint {
            get {
                return ResourceManager.GetString("FileIsReparsePoint", resourceCulture);
            }
        }
        
        internal static string FileLockOperation {
            get {
                return ResourceManager.GetString("FileLockOperation", resourceCulture);
            }
        }
        
        internal static string FileTooLargeForDriveExceptionMessage {
            get {
                return ResourceManager.GetString("FileTooLargeForDriveExceptionMessage", resourceCulture);
            }
        }
        
        internal static string FolderCannotBeMigrated {
            get {
                return ResourceManager.GetString("FolderCannotBeMigrated", resourceCulture);
            }
        }
        
        internal static string FolderFailedToMigrate {
            get {
                return ResourceManager.GetString("FolderFailedToMigrate", resourceCulture);
            }
        }
        
        internal static string Folder_cant_move_file_to_unknown_location {
            get {
                return ResourceManager.GetString("Folder_cant_move_file_to_unknown_location", resourceCulture);
            }
        }
        
        internal static string IncompleteMigration {
            get {
                return ResourceManager.GetString("IncompleteMigration", resourceCulture);
            }
        }
        
        internal static string InfoExclusionSetBase_SessionLog_GlobalExclusionFileBeingUsed {
            get {
                return ResourceManager.GetString("InfoExclusionSetBase_SessionLog_GlobalExclusionFileBeingUsed", resourceCulture);
            }
        }
        
        internal static string InfoExclusionSetBase_SessionLog_GlobalExclusionFileIsRemoved {
            get {
                return ResourceManager.GetString("InfoExclusionSetBase_SessionLog_GlobalExclusionFileIsRemoved", resourceCulture);
            }
        }
        
        internal static string Invalid {
            get {
                return ResourceManager.GetString("Invalid", resourceCulture);
            }
        }
        
        internal static string LOCAL_CONFLICT__FILENAME_RECORD_DELETED {
            get {
                return ResourceManager.GetString("LOCAL_CONFLICT__FILENAME_RECORD_DELETED", resourceCulture);
            }
        }
        
        internal static string LOCAL_CONFLICT__FILENAME_RECORD_DELETED_ON_DISK {
            get {
                return ResourceManager.GetString("LOCAL_CONFLICT__FILENAME_RECORD_DELETED_ON_DISK", resourceCulture);
            }
        }
        
        internal static string LOCAL_CONFLICT__FOLDER_DELETED {
            get {
                return ResourceManager.GetString("LOCAL_CONFLICT__FOLDER_DELETED", resourceCulture);
            }
        }
        
        internal static string LOCAL_CONFLICT__LOCAL_MODIFICATIONS_DISCARDED {
            get {
                return ResourceManager.GetString("LOCAL_CONFLICT__LOCAL_MODIFICATIONS_DISCARDED", resourceCulture);
            }
        }
        
        internal static string LOCAL_READ_ONLY__CHANGED_LOCALLY {
            get {
                return ResourceManager.GetString("LOCAL_READ_ONLY__CHANGED_LOCALLY", resourceCulture);
            }
        }
        
        internal static string LOCAL_READ_ONLY__CONFLICTING {
            get {
                return ResourceManager.GetString("LOCAL_READ_ONLY__CONFLICTING", resourceCulture);
            }
        }
        
        internal static string LoadingStorageEndpointsThrew {
            get {
                return ResourceManager.GetString("LoadingStorageEndpointsThrew", resourceCulture);
            }
        }
        
        internal static string LockOwnerDeviceId_lockOwnerAppId__both_are_assigned {
            get {
                return ResourceManager.GetString("LockOwnerDeviceId_lockOwnerAppId__both_are_assigned", resourceCulture);
            }
        }
        
        internal static string LockOwnerDeviceId_lockOwnerAppId__both_are_not_assigned {
            get {
                return ResourceManager.GetString("LockOwnerDeviceId_lockOwnerAppId__both_are_not_assigned", resourceCulture);
            }
        }
        
        internal static string LongTransactionsDetected {
            get {
                return ResourceManager.GetString("LongTransactionsDetected", resourceCulture);
            }
        }
        
        internal static string MapInSyncDrive_Migrated {
            get {
                return ResourceManager.GetString("MapInSyncDrive_Migrated", resourceCulture);
            }
        }
        
        internal static string MigrateFolder_Cancelled {
            get {
                return ResourceManager.GetString("MigrateFolder_Cancelled", resourceCulture);
            }
        }
        
        internal static string MigrateFolder_SyncpointIds {
            get {
                return ResourceManager.GetString("MigrateFolder_SyncpointIds", resourceCulture);
            }
        }
        
        internal static string MigrationError {
            get {
                return ResourceManager.GetString("MigrationError", resourceCulture);
            }
        }
        
        internal static string MigrationIdFailedWithoutConnection {
            get {
                return ResourceManager.GetString("MigrationIdFailedWithoutConnection", resourceCulture);
            }
        }
        
        internal static string ModifiedHashDifferentThanDatabase {
            get {
                return ResourceManager.GetString("ModifiedHashDifferentThanDatabase", resourceCulture);
            }
        }
        
        internal static string ModifiedIsDifferentThanDatabase {
            get {
                return ResourceManager.GetString("ModifiedIsDifferentThanDatabase", resourceCulture);
            }
        }
        
        internal static string ModifiedLastWriteTimeUtcDifferentThanDatabase {
            get {
                return ResourceManager.GetString("ModifiedLastWriteTimeUtcDifferentThanDatabase", resourceCulture);
            }
        }
        
        internal static string ModifiedLengthDifferentThanDatabase {
            get {
                return ResourceManager.GetString("ModifiedLengthDifferentThanDatabase", resourceCulture);
            }
        }
        
        internal static string ModifiedNotFoundInDatabase {
            get {
                return ResourceManager.GetString("ModifiedNotFoundInDatabase", resourceCulture);
            }
        }
        
        internal static string ModifiedSyncStateDifferentThanDatabase {
            get {
                return ResourceManager.GetString("ModifiedSyncStateDifferentThanDatabase", resourceCulture);
            }
        }
        
        internal static string NoDefaultStorageEndpoint {
            get {
                return ResourceManager.GetString("NoDefaultStorageEndpoint", resourceCulture);
            }
        }
        
        internal static string NotADirectory {
            get {
                return ResourceManager.GetString("NotADirectory", resourceCulture);
            }
        }
        
        internal static string NotInDrivePointExceptionMessage {
            get {
                return ResourceManager.GetString("NotInDrivePointExceptionMessage", resourceCulture);
            }
        }
        
        internal static string NotInSyncPointException {
            get {
                return ResourceManager.GetString("NotInSyncPointException", resourceCulture);
            }
        }
        
        internal static string ObtainAndSetTokenViaConfirmationCodeStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("ObtainAndSetTokenViaConfirmationCodeStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string ObtainAndSetTokenViaPasswordStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("ObtainAndSetTokenViaPasswordStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string ObtainingAndSettingTokenViaConfirmationCode {
            get {
                return ResourceManager.GetString("ObtainingAndSettingTokenViaConfirmationCode", resourceCulture);
            }
        }
        
        internal static string ObtainingAndSettingTokenViaPassword {
            get {
                return ResourceManager.GetString("ObtainingAndSettingTokenViaPassword", resourceCulture);
            }
        }
        
        internal static string ObtainingStorageEndpointTokenThrew {
            get {
                return ResourceManager.GetString("ObtainingStorageEndpointTokenThrew", resourceCulture);
            }
        }
        
        internal static string ObtainingStorageEndpointTokenViaConfirmationCodeThrew {
            get {
                return ResourceManager.GetString("ObtainingStorageEndpointTokenViaConfirmationCodeThrew", resourceCulture);
            }
        }
        
        internal static string PassedStorageEndpointListIsNull {
            get {
                return ResourceManager.GetString("PassedStorageEndpointListIsNull", resourceCulture);
            }
        }
        
        internal static string PathTooLong {
            get {
                return ResourceManager.GetString("PathTooLong", resourceCulture);
            }
        }
        
        internal static string RefreshSyncPoint_Migrated {
            get {
                return ResourceManager.GetString("RefreshSyncPoint_Migrated", resourceCulture);
            }
        }
        
        internal static string RemoveFromMigrationsInProgress {
            get {
                return ResourceManager.GetString("RemoveFromMigrationsInProgress", resourceCulture);
            }
        }
        
        internal static string RequestStorageEndpointCookie {
            get {
                return ResourceManager.GetString("RequestStorageEndpointCookie", resourceCulture);
            }
        }
        
        internal static string RequestStorageEndpointCookieStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("RequestStorageEndpointCookieStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string RootFoldersMayNotBeDeletedException {
            get {
                return ResourceManager.GetString("RootFoldersMayNotBeDeletedException", resourceCulture);
            }
        }
        
        internal static string RunAfterCommit {
            get {
                return ResourceManager.GetString("RunAfterCommit", resourceCulture);
            }
        }
        
        internal static string SendConfirmationCodeEmailStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("SendConfirmationCodeEmailStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string SendingEmailWithConfirmationCodeThrew {
            get {
                return ResourceManager.GetString("SendingEmailWithConfirmationCodeThrew", resourceCulture);
            }
        }
        
        internal static string SendingExternalUserConfirmationCodeEmail {
            get {
                return ResourceManager.GetString("SendingExternalUserConfirmationCodeEmail", resourceCulture);
            }
        }
        
        internal static string SetStorageEndpointTokenStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("SetStorageEndpointTokenStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string SettingStorageEndpointToken {
            get {
                return ResourceManager.GetString("SettingStorageEndpointToken", resourceCulture);
            }
        }
        
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }
        
        internal static string StorageEndpointCertificateValidationThrew {
            get {
                return ResourceManager.GetString("StorageEndpointCertificateValidationThrew", resourceCulture);
            }
        }
        
        internal static string StorageEndpointCookieRequestThrew {
            get {
                return ResourceManager.GetString("StorageEndpointCookieRequestThrew", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_GetRandomUrl_No_URLs_in_StorageEndpoint {
            get {
                return ResourceManager.GetString("StorageEndpoint_GetRandomUrl_No_URLs_in_StorageEndpoint", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_GetThumbnailUrl_FormatString {
            get {
                return ResourceManager.GetString("StorageEndpoint_GetThumbnailUrl_FormatString", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_NotSupportedStorageAccessToken {
            get {
                return ResourceManager.GetString("StorageEndpoint_NotSupportedStorageAccessToken", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_SsoParamsAzureHeader {
            get {
                return ResourceManager.GetString("StorageEndpoint_SsoParamsAzureHeader", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_SsoParamsAzurePath {
            get {
                return ResourceManager.GetString("StorageEndpoint_SsoParamsAzurePath", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_SsoParamsOtherPath {
            get {
                return ResourceManager.GetString("StorageEndpoint_SsoParamsOtherPath", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_SsoParamsOtherQueryParameters {
            get {
                return ResourceManager.GetString("StorageEndpoint_SsoParamsOtherQueryParameters", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_SsoParamsSharepointPath {
            get {
                return ResourceManager.GetString("StorageEndpoint_SsoParamsSharepointPath", resourceCulture);
            }
        }
        
        internal static string StorageEndpoint_ToString {
            get {
                return ResourceManager.GetString("StorageEndpoint_ToString", resourceCulture);
            }
        }
        
        internal static string StorageEndpointsIsNull {
            get {
                return ResourceManager.GetString("StorageEndpointsIsNull", resourceCulture);
            }
        }
        
        internal static string SyncDataCacheModificationRolledbackFromMemory {
            get {
                return ResourceManager.GetString("SyncDataCacheModificationRolledbackFromMemory", resourceCulture);
            }
        }
        
        internal static string SyncDataCacheModifier_AfterDataStoreCommitException_Cant_apply_in_memory_modifications_because_data_store_was_already_committed_ {
            get {
                return ResourceManager.GetString("SyncDataCacheModifier_AfterDataStoreCommitException_Cant_apply_in_memory_modifications_because_data_store_was_already_committed_", resourceCulture);
            }
        }
        
        internal static string SyncDataCacheModifier_Commit_Data_store_was_committed__in_memory_changes_cannot_be_applied_as_the_service_is_about_to_crash {
            get {
                return ResourceManager.GetString("SyncDataCacheModifier_Commit_Data_store_was_committed__in_memory_changes_cannot_be_applied_as_the_service_is_about_to_crash", resourceCulture);
            }
        }
        
        internal static string SyncDataCacheRestoredFromDatabase {
            get {
                return ResourceManager.GetString("SyncDataCacheRestoredFromDatabase", resourceCulture);
            }
        }
        
        internal static string SyncPath {
            get {
                return ResourceManager.GetString("SyncPath", resourceCulture);
            }
        }
        
        internal static string SyncPointDeletedFiberMessage {
            get {
                return ResourceManager.GetString("SyncPointDeletedFiberMessage", resourceCulture);
            }
        }
        
        internal static string SyncPointNotFound {
            get {
                return ResourceManager.GetString("SyncPointNotFound", resourceCulture);
            }
        }
        
        internal static string SyncPointNotMapped {
            get {
                return ResourceManager.GetString("SyncPointNotMapped", resourceCulture);
            }
        }
        
        internal static string SyncPointUnMappedFiberMessage {
            get {
                return ResourceManager.GetString("SyncPointUnMappedFiberMessage", resourceCulture);
            }
        }
        
        internal static string SyncpointFolderAtMovedToBin {
            get {
                return ResourceManager.GetString("SyncpointFolderAtMovedToBin", resourceCulture);
            }
        }
        
        internal static string TrackedItemCantBeNull {
            get {
                return ResourceManager.GetString("TrackedItemCantBeNull", resourceCulture);
            }
        }
        
        internal static string Tracked__0____1_ {
            get {
                return ResourceManager.GetString("Tracked__0____1_", resourceCulture);
            }
        }
        
        internal static string UnableToAddSyncpointForMigration {
            get {
                return ResourceManager.GetString("UnableToAddSyncpointForMigration", resourceCulture);
            }
        }
        
        internal static string UnmapLocalSyncpoint_Migrated {
            get {
                return ResourceManager.GetString("UnmapLocalSyncpoint_Migrated", resourceCulture);
            }
        }
        
        internal static string UpdateStorageEndpointCertificateStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("UpdateStorageEndpointCertificateStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string UpdateSyncPoint_Migrated {
            get {
                return ResourceManager.GetString("UpdateSyncPoint_Migrated", resourceCulture);
            }
        }
        
        internal static string UserClosedFileWhileDownloading {
            get {
                return ResourceManager.GetString("UserClosedFileWhileDownloading", resourceCulture);
            }
        }
        
        internal static string Usually_this_means_that_one_or_more_a_SyncDataModified_channel_subscribers_has_thrown_an_uncaught_exception {
            get {
                return ResourceManager.GetString("Usually_this_means_that_one_or_more_a_SyncDataModified_channel_subscribers_has_thrown_an_uncaught_exception", resourceCulture);
            }
        }
        
        internal static string ValidateConfirmationCodeStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("ValidateConfirmationCodeStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string ValidateStorageEndpointCertificateStorageEndpointNotFound {
            get {
                return ResourceManager.GetString("ValidateStorageEndpointCertificateStorageEndpointNotFound", resourceCulture);
            }
        }
        
        internal static string ValidatingConfirmationCode {
            get {
                return ResourceManager.GetString("ValidatingConfirmationCode", resourceCulture);
            }
        }
        
        internal static string ValidatingStorageEndpointCertificate {
            get {
                return ResourceManager.GetString("ValidatingStorageEndpointCertificate", resourceCulture);
            }
        }
        
        internal static string ValidatingStorageEndpointCertificateCertNotFound {
            get {
                return ResourceManager.GetString("ValidatingStorageEndpointCertificateCertNotFound", resourceCulture);
            }
        }
        
        internal static string WarnExcludedSyncPointLocation {
            get {
                return ResourceManager.GetString("WarnExcludedSyncPointLocation", resourceCulture);
            }
        }
        
        internal static string ___ {
            get {
                return ResourceManager.GetString("___", resourceCulture);
            }
        }
        
        internal static string fc_formatEndLengthIsLast {
            get {
                return ResourceManager.GetString("fc_formatEndLengthIsLast", resourceCulture);
            }
        }
        
        internal static string file {
            get {
                return ResourceManager.GetString("file", resourceCulture);
            }
        }
        
        internal static string folder {
            get {
                return ResourceManager.GetString("folder", resourceCulture);
            }
        }
        
        internal static string lockOwnerAppName_is_not_assigned_but_lockOwnerAppId_is {
            get {
                return ResourceManager.GetString("lockOwnerAppName_is_not_assigned_but_lockOwnerAppId_is", resourceCulture);
            }
        }
        
        internal static string lockOwnerUserId_is_not_assigned_but_lockOwnerDeviceId_is {
            get {
                return ResourceManager.GetString("lockOwnerUserId_is_not_assigned_but_lockOwnerDeviceId_is", resourceCulture);
            }
        }
        
        internal static string CANT_DOWNLOAD_ON_DRIVE__ERROR_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CANT_DOWNLOAD_ON_DRIVE__ERROR_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_CONTROLLER_WAS_INTERRUPTED_TO_BRING_GUI_IO_THREAD_RESPONSIVE_RETRYING_DOWNLOAD_TRACKED_FILES_PLACEHOLDER {
            get {
                return ResourceManager.GetString("DOWNLOAD_CONTROLLER_WAS_INTERRUPTED_TO_BRING_GUI_IO_THREAD_RESPONSIVE_RETRYING_DOWNLOAD_TRACKED_FILES_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_CONTROLLER_CLEARING_TRACKED_FILE {
            get {
                return ResourceManager.GetString("DOWNLOAD_CONTROLLER_CLEARING_TRACKED_FILE", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_QUERY_AVAILABLE_DISK_SPACE__PLACEHOLDER {
            get {
                return ResourceManager.GetString("COULD_NOT_QUERY_AVAILABLE_DISK_SPACE__PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string FILE_IS_TOO_LARGE_FOR_PLACEHOLDER__AVAILABLE_FREE_SPACE_PLACEHOLDER {
            get {
                return ResourceManager.GetString("FILE_IS_TOO_LARGE_FOR_PLACEHOLDER__AVAILABLE_FREE_SPACE_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string ADDING_FILE_TO_DOWNLOADS__PLACEHOLDER {
            get {
                return ResourceManager.GetString("ADDING_FILE_TO_DOWNLOADS__PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string REMOVING_FILE_FROM_DOWNLOADS__PLACEHOLDER {
            get {
                return ResourceManager.GetString("REMOVING_FILE_FROM_DOWNLOADS__PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string NO_STORAGE_ENDPOINT_AVAILABLE__PAUSING_DOWNLOADS {
            get {
                return ResourceManager.GetString("NO_STORAGE_ENDPOINT_AVAILABLE__PAUSING_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string LOG_CANT_BE_NULL_PLACEHOLDER {
            get {
                return ResourceManager.GetString("LOG_CANT_BE_NULL_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string FILE_IS_TOO_LARGE_FOR_DRIVE__FOREGROUND_PLACEHOLDER {
            get {
                return ResourceManager.GetString("FILE_IS_TOO_LARGE_FOR_DRIVE__FOREGROUND_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_STATUS_INCONSISTENT_PLACEHOLDER {
            get {
                return ResourceManager.GetString("DOWNLOAD_STATUS_INCONSISTENT_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string FileNotInUseButNeverDownloadedDueToExclusionPlaceholder {
            get {
                return ResourceManager.GetString("FileNotInUseButNeverDownloadedDueToExclusionPlaceholder", resourceCulture);
            }
        }
        
        internal static string Tracked_item_object_of_type__0__has_been_found_but_it_is_neither_a_tracked_file_nor_a_tracked_folder {
            get {
                return ResourceManager.GetString("Tracked_item_object_of_type__0__has_been_found_but_it_is_neither_a_tracked_file_nor_a_tracked_folder", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        internal static string Error_constructing_tracked_item_data__trackedItem____Continuing_processing_other_items_ {
            get {
                return ResourceManager.GetString("Error_constructing_tracked_item_data__trackedItem____Continuing_processing_other_items_", resourceCulture);
            }
        }
        
        internal static string Error_constructing_tracked_item_data__syncPointLink___ {
            get {
                return ResourceManager.GetString("Error_constructing_tracked_item_data__syncPointLink___", resourceCulture);
            }
        }
        
        internal static string Directory_listing_stopped_due_to_server_error {
            get {
                return ResourceManager.GetString("Directory_listing_stopped_due_to_server_error", resourceCulture);
            }
        }
        
        internal static string Failed_to_delete_file__0_it_is_read_only_ {
            get {
                return ResourceManager.GetString("Failed_to_delete_file__0_it_is_read_only_", resourceCulture);
            }
        }
        
        internal static string Failed_to_delete_directory__0__it_is_not_empty_ {
            get {
                return ResourceManager.GetString("Failed_to_delete_directory__0__it_is_not_empty_", resourceCulture);
            }
        }
        
        internal static string Renaming_directory__trackedFolder__trackedFolder_SyncPath__to__destinationSyncPath__destinationSyncPath_ {
            get {
                return ResourceManager.GetString("Renaming_directory__trackedFolder__trackedFolder_SyncPath__to__destinationSyncPath__destinationSyncPath_", resourceCulture);
            }
        }
        
        internal static string Cannot_get_file_info__sync_point_not_found_for_folder_ {
            get {
                return ResourceManager.GetString("Cannot_get_file_info__sync_point_not_found_for_folder_", resourceCulture);
            }
        }
        
        internal static string Cannot_refresh_folder {
            get {
                return ResourceManager.GetString("Cannot_refresh_folder", resourceCulture);
            }
        }
        
        internal static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }
        
        internal static string CanNotDeleteDriveFile {
            get {
                return ResourceManager.GetString("CanNotDeleteDriveFile", resourceCulture);
            }
        }
        
        internal static string CanNotDeleteDriveFolder {
            get {
                return ResourceManager.GetString("CanNotDeleteDriveFolder", resourceCulture);
            }
        }
        
        internal static string CanNotDeleteSyncPoint {
            get {
                return ResourceManager.GetString("CanNotDeleteSyncPoint", resourceCulture);
            }
        }
        
        internal static string CancelAt_ApplicationExitingFilesOpened {
            get {
                return ResourceManager.GetString("CancelAt_ApplicationExitingFilesOpened", resourceCulture);
            }
        }
        
        internal static string CannotBeginDownloadDueToDisconnected {
            get {
                return ResourceManager.GetString("CannotBeginDownloadDueToDisconnected", resourceCulture);
            }
        }
        
        internal static string CannotBeginDownloadDueToStateChange {
            get {
                return ResourceManager.GetString("CannotBeginDownloadDueToStateChange", resourceCulture);
            }
        }
        
        internal static string CannotDeleteFolderWithContents {
            get {
                return ResourceManager.GetString("CannotDeleteFolderWithContents", resourceCulture);
            }
        }
        
        internal static string CannotDownloadDueToFileIsSensitive {
            get {
                return ResourceManager.GetString("CannotDownloadDueToFileIsSensitive", resourceCulture);
            }
        }
        
        internal static string CannotFilePerformActionDueToExcluded {
            get {
                return ResourceManager.GetString("CannotFilePerformActionDueToExcluded", resourceCulture);
            }
        }
        
        internal static string CantChangeDriveSizeOnVdi {
            get {
                return ResourceManager.GetString("CantChangeDriveSizeOnVdi", resourceCulture);
            }
        }
        
        internal static string CantCommunicateWithDrive {
            get {
                return ResourceManager.GetString("CantCommunicateWithDrive", resourceCulture);
            }
        }
        
        internal static string CantCreateFileReadWriterSyncpointConsideredForUnmap {
            get {
                return ResourceManager.GetString("CantCreateFileReadWriterSyncpointConsideredForUnmap", resourceCulture);
            }
        }
        
        internal static string ChangeDriveSize {
            get {
                return ResourceManager.GetString("ChangeDriveSize", resourceCulture);
            }
        }
        
        internal static string ClearFileFavoriteFailture {
            get {
                return ResourceManager.GetString("ClearFileFavoriteFailture", resourceCulture);
            }
        }
        
        internal static string CloudDriveVolumeName {
            get {
                return ResourceManager.GetString("CloudDriveVolumeName", resourceCulture);
            }
        }
        
        internal static string CommandOfflineDownloadAlreadyStarted {
            get {
                return ResourceManager.GetString("CommandOfflineDownloadAlreadyStarted", resourceCulture);
            }
        }
        
        internal static string DeleteBlockedFolder {
            get {
                return ResourceManager.GetString("DeleteBlockedFolder", resourceCulture);
            }
        }
        
        internal static string DeleteLocalFileWithRemote {
            get {
                return ResourceManager.GetString("DeleteLocalFileWithRemote", resourceCulture);
            }
        }
        
        internal static string DeleteLocalFolderWithRemote {
            get {
                return ResourceManager.GetString("DeleteLocalFolderWithRemote", resourceCulture);
            }
        }
        
        internal static string DeleteLocalOnlyFile {
            get {
                return ResourceManager.GetString("DeleteLocalOnlyFile", resourceCulture);
            }
        }
        
        internal static string DeleteLocalOnlyFolder {
            get {
                return ResourceManager.GetString("DeleteLocalOnlyFolder", resourceCulture);
            }
        }
        
        internal static string DownloadDataReadyDriveError {
            get {
                return ResourceManager.GetString("DownloadDataReadyDriveError", resourceCulture);
            }
        }
        
        internal static string DownloadThreadStillActive {
            get {
                return ResourceManager.GetString("DownloadThreadStillActive", resourceCulture);
            }
        }
        
        internal static string DriveCacheSizePolicyChanged {
            get {
                return ResourceManager.GetString("DriveCacheSizePolicyChanged", resourceCulture);
            }
        }
        
        internal static string DriveCauseToRetryUpload {
            get {
                return ResourceManager.GetString("DriveCauseToRetryUpload", resourceCulture);
            }
        }
        
        internal static string DriveCheckModificationFailedOnSyncPointRoot {
            get {
                return ResourceManager.GetString("DriveCheckModificationFailedOnSyncPointRoot", resourceCulture);
            }
        }
        
        internal static string DriveCheckModificationFailedWithNoSyncPoint {
            get {
                return ResourceManager.GetString("DriveCheckModificationFailedWithNoSyncPoint", resourceCulture);
            }
        }
        
        internal static string DriveCheckModificationFailedWithReadOnly {
            get {
                return ResourceManager.GetString("DriveCheckModificationFailedWithReadOnly", resourceCulture);
            }
        }
        
        internal static string DriveDownloadOperation {
            get {
                return ResourceManager.GetString("DriveDownloadOperation", resourceCulture);
            }
        }
        
        internal static string DriveDownloadQuarantined {
            get {
                return ResourceManager.GetString("DriveDownloadQuarantined", resourceCulture);
            }
        }
        
        internal static string DriveDownloadThread {
            get {
                return ResourceManager.GetString("DriveDownloadThread", resourceCulture);
            }
        }
        
        internal static string DriveDownloadThreadFormat {
            get {
                return ResourceManager.GetString("DriveDownloadThreadFormat", resourceCulture);
            }
        }
        
        internal static string DriveHandlerApplicationExitingThread {
            get {
                return ResourceManager.GetString("DriveHandlerApplicationExitingThread", resourceCulture);
            }
        }
        
        internal static string DriveKextBlocked {
            get {
                return ResourceManager.GetString("DriveKextBlocked", resourceCulture);
            }
        }
        
        internal static string EArrorWhileUnmounting {
            get {
                return ResourceManager.GetString("EArrorWhileUnmounting", resourceCulture);
            }
        }
        
        internal static string ErrorClearingFolderFavorite {
            get {
                return ResourceManager.GetString("ErrorClearingFolderFavorite", resourceCulture);
            }
        }
        
        internal static string FailedToDownloadFavorite {
            get {
                return ResourceManager.GetString("FailedToDownloadFavorite", resourceCulture);
            }
        }
        
        internal static string FailedToProcessFilesForFavoritedFolder {
            get {
                return ResourceManager.GetString("FailedToProcessFilesForFavoritedFolder", resourceCulture);
            }
        }
        
        internal static string FailedToResetDrive {
            get {
                return ResourceManager.GetString("FailedToResetDrive", resourceCulture);
            }
        }
        
        internal static string File {
            get {
                return ResourceManager.GetString("file", resourceCulture);
            }
        }
        
        internal static string FileClosedDuringDownload {
            get {
                return ResourceManager.GetString("FileClosedDuringDownload", resourceCulture);
            }
        }
        
        internal static string FileMissingDuringDownload {
            get {
                return ResourceManager.GetString("FileMissingDuringDownload", resourceCulture);
            }
        }
        
        internal static string FileNotReadyForOfflineDownload {
            get {
                return ResourceManager.GetString("FileNotReadyForOfflineDownload", resourceCulture);
            }
        }
        
        internal static string Folder {
            get {
                return ResourceManager.GetString("folder", resourceCulture);
            }
        }
        
        internal static string Foreground {
            get {
                return ResourceManager.GetString("Foreground", resourceCulture);
            }
        }
        
        internal static string InformWatchersFileDeleted {
            get {
                return ResourceManager.GetString("InformWatchersFileDeleted", resourceCulture);
            }
        }
        
        internal static string InformWatchersFileMoved {
            get {
                return ResourceManager.GetString("InformWatchersFileMoved", resourceCulture);
            }
        }
        
        internal static string InformWatchersFileUpdated {
            get {
                return ResourceManager.GetString("InformWatchersFileUpdated", resourceCulture);
            }
        }
        
        internal static string InformWatchersFolderCreated {
            get {
                return ResourceManager.GetString("InformWatchersFolderCreated", resourceCulture);
            }
        }
        
        internal static string InformWatchersFolderDeleted {
            get {
                return ResourceManager.GetString("InformWatchersFolderDeleted", resourceCulture);
            }
        }
        
        internal static string InformWatchersFolderMoved {
            get {
                return ResourceManager.GetString("InformWatchersFolderMoved", resourceCulture);
            }
        }
        
        internal static string InfromWatchersFileCreated {
            get {
                return ResourceManager.GetString("InfromWatchersFileCreated", resourceCulture);
            }
        }
        
        internal static string MarkRemovedFileAsExcludedExternally {
            get {
                return ResourceManager.GetString("MarkRemovedFileAsExcludedExternally", resourceCulture);
            }
        }
        
        internal static string OutOfForegroundDownloadThreadNames {
            get {
                return ResourceManager.GetString("OutOfForegroundDownloadThreadNames", resourceCulture);
            }
        }
        
        internal static string RemoveFavoritedFileError {
            get {
                return ResourceManager.GetString("RemoveFavoritedFileError", resourceCulture);
            }
        }
        
        internal static string RemoveFavoritedFileTask {
            get {
                return ResourceManager.GetString("RemoveFavoritedFileTask", resourceCulture);
            }
        }
        
        internal static string SkippingZeroByteDownload {
            get {
                return ResourceManager.GetString("SkippingZeroByteDownload", resourceCulture);
            }
        }
        
        internal static string StartFavoriteFileDownload {
            get {
                return ResourceManager.GetString("StartFavoriteFileDownload", resourceCulture);
            }
        }
        
        internal static string SwitchingCurrentlyDownloadingFile {
            get {
                return ResourceManager.GetString("SwitchingCurrentlyDownloadingFile", resourceCulture);
            }
        }
        
        internal static string TaskClearCache {
            get {
                return ResourceManager.GetString("TaskClearCache", resourceCulture);
            }
        }
        
        internal static string TaskClearFavorites {
            get {
                return ResourceManager.GetString("TaskClearFavorites", resourceCulture);
            }
        }
        
        internal static string TaskDeleteFile {
            get {
                return ResourceManager.GetString("TaskDeleteFile", resourceCulture);
            }
        }
        
        internal static string TaskDownloadComplete {
            get {
                return ResourceManager.GetString("TaskDownloadComplete", resourceCulture);
            }
        }
        
        internal static string TaskDownloadIncomplete {
            get {
                return ResourceManager.GetString("TaskDownloadIncomplete", resourceCulture);
            }
        }
        
        internal static string TaskFavoriteFile {
            get {
                return ResourceManager.GetString("TaskFavoriteFile", resourceCulture);
            }
        }
        
        internal static string TaskOfflineDownload {
            get {
                return ResourceManager.GetString("TaskOfflineDownload", resourceCulture);
            }
        }
        
        internal static string TaskOpenFileWithPolicyControl {
            get {
                return ResourceManager.GetString("TaskOpenFileWithPolicyControl", resourceCulture);
            }
        }
        
        internal static string TaskRecoverUnloadedOrPurgedFolder {
            get {
                return ResourceManager.GetString("TaskRecoverUnloadedOrPurgedFolder", resourceCulture);
            }
        }
        
        internal static string TaskSwitchChangedToInherited {
            get {
                return ResourceManager.GetString("TaskSwitchChangedToInherited", resourceCulture);
            }
        }
        
        internal static string UnknownDriveCacheMode {
            get {
                return ResourceManager.GetString("UnknownDriveCacheMode", resourceCulture);
            }
        }
        
        internal static string UnmountingStarted {
            get {
                return ResourceManager.GetString("UnmountingStarted", resourceCulture);
            }
        }
        
        internal static string WriteDataForDownloadFailure {
            get {
                return ResourceManager.GetString("WriteDataForDownloadFailure", resourceCulture);
            }
        }
        
        internal static string Warning_UnrecognizedMouseInputType {
            get {
                return ResourceManager.GetString("Warning_UnrecognizedMouseInputType", resourceCulture);
            }
        }
    }
}
