namespace Dordalor.Client.Resources
{
    /// <summary>
    /// The names of the entries in Messages.resx, one method a key, as the Messages designer class
    /// looks them up.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// Each method returns its own name through nameof, which gives the bare name with no class
        /// prefix, for example "Shell_Title". Renaming a method therefore renames the key it asks
        /// for, and the Messages.resx entry must be renamed to match. The compiler does not tie the
        /// two together, and resource lookups are case-sensitive by default.
        /// </summary>
        public static string AddFolderErrorMessageFormat()
        {
            return nameof(AddFolderErrorMessageFormat);
        }

        /// <summary>
        /// The upload-error alert has a Message key and a Title key, two entries.
        /// </summary>
        public static string AlertMessage_UploadErrors_Message()
        {
            return nameof(AlertMessage_UploadErrors_Message);
        }

        public static string AlertMessage_UploadErrors_Title()
        {
            return nameof(AlertMessage_UploadErrors_Title);
        }

        public static string Button_ShareLink()
        {
            return nameof(Button_ShareLink);
        }

        /// <summary>
        /// Three keys for cancelling setup: message, title and the unmap action.
        /// </summary>
        public static string CancelSettingUp_Message()
        {
            return nameof(CancelSettingUp_Message);
        }

        public static string CancelSettingUp_Title()
        {
            return nameof(CancelSettingUp_Title);
        }

        public static string CancelSettingUp_Unmap()
        {
            return nameof(CancelSettingUp_Unmap);
        }

        /// <summary>
        /// The four nested-folder keys, CanNotContain and CanNotSave crossed with Shared and
        /// Synced, recur under CanShareSyncPath_ at 439. Changing the text in one family does not
        /// change the other.
        /// </summary>
        public static string CanMapAtPath_AccessDenied()
        {
            return nameof(CanMapAtPath_AccessDenied);
        }

        public static string CanMapAtPath_CanNotContainInOtherSharedFolders()
        {
            return nameof(CanMapAtPath_CanNotContainInOtherSharedFolders);
        }

        public static string CanMapAtPath_CanNotContainInOtherSyncedFolders()
        {
            return nameof(CanMapAtPath_CanNotContainInOtherSyncedFolders);
        }

        public static string CanMapAtPath_CanNotMapDefaultSyncpointLocation()
        {
            return nameof(CanMapAtPath_CanNotMapDefaultSyncpointLocation);
        }

        public static string CanMapAtPath_CanNotMapFromExternalDrive()
        {
            return nameof(CanMapAtPath_CanNotMapFromExternalDrive);
        }

        public static string CanMapAtPath_CanNotMapFromExternalDrive_NewSyncPoint()
        {
            return nameof(CanMapAtPath_CanNotMapFromExternalDrive_NewSyncPoint);
        }

        public static string CanMapAtPath_CanNotMapFromNetworkDrive()
        {
            return nameof(CanMapAtPath_CanNotMapFromNetworkDrive);
        }

        public static string CanMapAtPath_CanNotMapLocalSyncpoint()
        {
            return nameof(CanMapAtPath_CanNotMapLocalSyncpoint);
        }

        public static string CanMapAtPath_CanNotSaveInOtherSharedFolders()
        {
            return nameof(CanMapAtPath_CanNotSaveInOtherSharedFolders);
        }

        public static string CanMapAtPath_CanNotSaveInOtherSyncedFolders()
        {
            return nameof(CanMapAtPath_CanNotSaveInOtherSyncedFolders);
        }

        /// <summary>
        /// Four separate entries, split by singular or plural and by Mac or Windows. A caller that
        /// picks by count and platform needs all four present in Messages.resx.
        /// </summary>
        public static string CanMapAtPath_ChildAlreadyMapped_Plural_Mac()
        {
            return nameof(CanMapAtPath_ChildAlreadyMapped_Plural_Mac);
        }

        public static string CanMapAtPath_ChildAlreadyMapped_Plural_Windows()
        {
            return nameof(CanMapAtPath_ChildAlreadyMapped_Plural_Windows);
        }

        public static string CanMapAtPath_ChildAlreadyMapped_Singular_Mac()
        {
            return nameof(CanMapAtPath_ChildAlreadyMapped_Singular_Mac);
        }

        public static string CanMapAtPath_ChildAlreadyMapped_Singular_Windows()
        {
            return nameof(CanMapAtPath_ChildAlreadyMapped_Singular_Windows);
        }

        public static string CanMapAtPath_ChildAlreadyMapped_Title()
        {
            return nameof(CanMapAtPath_ChildAlreadyMapped_Title);
        }

        public static string CanMapAtPath_ContainedInSyncPoint()
        {
            return nameof(CanMapAtPath_ContainedInSyncPoint);
        }

        public static string CanMapAtPath_ContainsSyncPoint()
        {
            return nameof(CanMapAtPath_ContainsSyncPoint);
        }

        public static string CanMapAtPath_Excluded()
        {
            return nameof(CanMapAtPath_Excluded);
        }

        public static string CanMapAtPath_FolderNameContainsSlash()
        {
            return nameof(CanMapAtPath_FolderNameContainsSlash);
        }

        public static string CanMapAtPath_FolderNameTooLong()
        {
            return nameof(CanMapAtPath_FolderNameTooLong);
        }

        public static string CanMapAtPath_Invalid()
        {
            return nameof(CanMapAtPath_Invalid);
        }

        public static string CanNotDeleteBackupFolder()
        {
            return nameof(CanNotDeleteBackupFolder);
        }

        public static string CanNotDeleteReason_SharedViaGroup()
        {
            return nameof(CanNotDeleteReason_SharedViaGroup);
        }

        /// <summary>
        /// File and Folder each have a plain key and a MandatoryFormat twin; the two are distinct
        /// entries.
        /// </summary>
        public static string CanNotFavoriteReason_FileExcluded()
        {
            return nameof(CanNotFavoriteReason_FileExcluded);
        }

        public static string CanNotFavoriteReason_FileExcludedMandatoryFormat()
        {
            return nameof(CanNotFavoriteReason_FileExcludedMandatoryFormat);
        }

        public static string CanNotFavoriteReason_FolderExcluded()
        {
            return nameof(CanNotFavoriteReason_FolderExcluded);
        }

        public static string CanNotFavoriteReason_FolderExcludedMandatoryFormat()
        {
            return nameof(CanNotFavoriteReason_FolderExcludedMandatoryFormat);
        }

        public static string CanNotFavoriteReason_NotEnoughSpaceOnLocalStorage()
        {
            return nameof(CanNotFavoriteReason_NotEnoughSpaceOnLocalStorage);
        }

        public static string CanNotFavoriteReason_TitleFormat()
        {
            return nameof(CanNotFavoriteReason_TitleFormat);
        }

        public static string CanShareSyncPath_AvsProtected()
        {
            return nameof(CanShareSyncPath_AvsProtected);
        }

        /// <summary>
        /// This is the same four-key nested-folder set as under CanMapAtPath_, kept as separate
        /// entries.
        /// </summary>
        public static string CanShareSyncPath_CanNotContainInOtherSharedFolders()
        {
            return nameof(CanShareSyncPath_CanNotContainInOtherSharedFolders);
        }

        public static string CanShareSyncPath_CanNotContainInOtherSyncedFolders()
        {
            return nameof(CanShareSyncPath_CanNotContainInOtherSyncedFolders);
        }

        public static string CanShareSyncPath_CanNotSaveInOtherSharedFolders()
        {
            return nameof(CanShareSyncPath_CanNotSaveInOtherSharedFolders);
        }

        public static string CanShareSyncPath_CanNotSaveInOtherSyncedFolders()
        {
            return nameof(CanShareSyncPath_CanNotSaveInOtherSyncedFolders);
        }

        public static string CanShareSyncPath_CanNotShareDefaultSyncpointLocation()
        {
            return nameof(CanShareSyncPath_CanNotShareDefaultSyncpointLocation);
        }

        public static string CanShareSyncPath_CanNotShareFromExternalDrive()
        {
            return nameof(CanShareSyncPath_CanNotShareFromExternalDrive);
        }

        public static string CanShareSyncPath_CanNotShareFromNetworkDrive()
        {
            return nameof(CanShareSyncPath_CanNotShareFromNetworkDrive);
        }

        public static string CanShareSyncPath_ContainsSyncPoint()
        {
            return nameof(CanShareSyncPath_ContainsSyncPoint);
        }

        public static string CanShareSyncPath_DlpProtected()
        {
            return nameof(CanShareSyncPath_DlpProtected);
        }

        public static string CanShareSyncPath_Excluded()
        {
            return nameof(CanShareSyncPath_Excluded);
        }

        public static string CanShareSyncPath_LimitExceeded()
        {
            return nameof(CanShareSyncPath_LimitExceeded);
        }

        public static string CanShareSyncPath_NetworkError()
        {
            return nameof(CanShareSyncPath_NetworkError);
        }

        public static string CanShareSyncPath_NotAllowedByPolicy()
        {
            return nameof(CanShareSyncPath_NotAllowedByPolicy);
        }

        public static string CanShareSyncPath_NotAllowedByPolicy_WithOwnerContacts()
        {
            return nameof(CanShareSyncPath_NotAllowedByPolicy_WithOwnerContacts);
        }

        public static string CanShareSyncPath_NotFound()
        {
            return nameof(CanShareSyncPath_NotFound);
        }

        public static string CanShareSyncPath_NotOwner()
        {
            return nameof(CanShareSyncPath_NotOwner);
        }

        public static string CanShareSyncPath_NotSubmitted()
        {
            return nameof(CanShareSyncPath_NotSubmitted);
        }

        public static string CanShareSyncPath_SyncpointDeleted()
        {
            return nameof(CanShareSyncPath_SyncpointDeleted);
        }

        public static string CanShareSyncPath_SyncpointUnmaped()
        {
            return nameof(CanShareSyncPath_SyncpointUnmaped);
        }

        /// <summary>
        /// Reshare-setting failures have three entries: network error, not an owner, and unknown.
        /// </summary>
        public static string CantChangeReshareSettings_NetworkError()
        {
            return nameof(CantChangeReshareSettings_NetworkError);
        }

        public static string CantChangeReshareSettings_NotAnOwner()
        {
            return nameof(CantChangeReshareSettings_NotAnOwner);
        }

        public static string CantChangeReshareSettings_Unknown()
        {
            return nameof(CantChangeReshareSettings_Unknown);
        }

        /// <summary>
        /// Two unknown-error keys, with and without a conflicting sync point.
        /// </summary>
        public static string CantCreateSyncpointException_UnknownError()
        {
            return nameof(CantCreateSyncpointException_UnknownError);
        }

        public static string CantCreateSyncpointException_UnknownError_NoConflictingSyncpoint()
        {
            return nameof(CantCreateSyncpointException_UnknownError_NoConflictingSyncpoint);
        }

        public static string CantLockFile_NetworkError()
        {
            return nameof(CantLockFile_NetworkError);
        }

        public static string CantUnlockFile_NetworkError()
        {
            return nameof(CantUnlockFile_NetworkError);
        }

        public static string CanUnmap_CanNotUnmapBackupFolder()
        {
            return nameof(CanUnmap_CanNotUnmapBackupFolder);
        }

        public static string CertificateNotFound_Content()
        {
            return nameof(CertificateNotFound_Content);
        }

        public static string CertificateNotFound_Title()
        {
            return nameof(CertificateNotFound_Title);
        }

        public static string CertificatesDialog_Subtitle()
        {
            return nameof(CertificatesDialog_Subtitle);
        }

        public static string CertificatesDialog_Title()
        {
            return nameof(CertificatesDialog_Title);
        }

        /// <summary>
        /// Exclusion dialog keys: title plus cancel, exclude and include buttons.
        /// </summary>
        public static string Common_Exclusions_CancleButton()
        {
            return nameof(Common_Exclusions_CancleButton);
        }

        public static string Common_Exclusions_ExcludeButton()
        {
            return nameof(Common_Exclusions_ExcludeButton);
        }

        public static string Common_Exclusions_IncludeButton()
        {
            return nameof(Common_Exclusions_IncludeButton);
        }

        public static string Common_Exclusions_Title()
        {
            return nameof(Common_Exclusions_Title);
        }

        public static string DeviceRegistrationRequired()
        {
            return nameof(DeviceRegistrationRequired);
        }

        public static string DomainInfoNotAccessibile()
        {
            return nameof(DomainInfoNotAccessibile);
        }

        public static string ExcludeFolder_ErrorOnDefault()
        {
            return nameof(ExcludeFolder_ErrorOnDefault);
        }

        public static string ExcludeFolder_ErrorOnDefault_Title()
        {
            return nameof(ExcludeFolder_ErrorOnDefault_Title);
        }

        /// <summary>
        /// The low-free-space prompt has three entries: question, title and warning.
        /// </summary>
        public static string FavoriteLowFreeSpaceQuestion()
        {
            return nameof(FavoriteLowFreeSpaceQuestion);
        }

        public static string FavoriteLowFreeSpaceTitle()
        {
            return nameof(FavoriteLowFreeSpaceTitle);
        }

        public static string FavoriteLowFreeSpaceWarning()
        {
            return nameof(FavoriteLowFreeSpaceWarning);
        }

        /// <summary>
        /// The File and Folder protection sets do not spell their parts alike. File keys put an
        /// underscore before WarningNotification and Folder keys do not, and one Folder title
        /// writes AVS in capitals. Each key has to be written out as it stands rather than built
        /// from pieces.
        /// </summary>
        public static string FileIsAvsProtected_WarningNotification()
        {
            return nameof(FileIsAvsProtected_WarningNotification);
        }

        public static string FileIsAvsProtectedNotification()
        {
            return nameof(FileIsAvsProtectedNotification);
        }

        public static string FileIsAvsProtectedTitle()
        {
            return nameof(FileIsAvsProtectedTitle);
        }

        public static string FileIsDlpAndAvsProtected_WarningNotification()
        {
            return nameof(FileIsDlpAndAvsProtected_WarningNotification);
        }

        public static string FileIsDlpAndAvsProtectedNotification()
        {
            return nameof(FileIsDlpAndAvsProtectedNotification);
        }

        public static string FileIsDlpAndAvsProtectedTitle()
        {
            return nameof(FileIsDlpAndAvsProtectedTitle);
        }

        public static string FileIsDlpProtected_WarningNotification()
        {
            return nameof(FileIsDlpProtected_WarningNotification);
        }

        public static string FileIsDlpProtectedNotification()
        {
            return nameof(FileIsDlpProtectedNotification);
        }

        public static string FileIsDlpProtectedTitle()
        {
            return nameof(FileIsDlpProtectedTitle);
        }

        /// <summary>
        /// The policy title reads AvsAndDlp, while the notification keys above read DlpAndAvs; the
        /// word order differs between the two families.
        /// </summary>
        public static string FileIsPolicyAvsAndDlpProtected_WarningTitle()
        {
            return nameof(FileIsPolicyAvsAndDlpProtected_WarningTitle);
        }

        public static string FileIsPolicyProtected_WarningTitle()
        {
            return nameof(FileIsPolicyProtected_WarningTitle);
        }

        /// <summary>
        /// FileLock_ and FileUnlock_ at 799 both carry FileLockedElsewhere and UnexpectedError.
        /// These are four distinct entries, not shared ones.
        /// </summary>
        public static string FileLock_FileLockedElsewhere()
        {
            return nameof(FileLock_FileLockedElsewhere);
        }

        public static string FileLock_UnexpectedError()
        {
            return nameof(FileLock_UnexpectedError);
        }

        public static string FileLockingError_FileInReadonlyFolder()
        {
            return nameof(FileLockingError_FileInReadonlyFolder);
        }

        public static string FileLockingError_FileRemoved()
        {
            return nameof(FileLockingError_FileRemoved);
        }

        public static string FileLockingError_NewerVersionInCloud()
        {
            return nameof(FileLockingError_NewerVersionInCloud);
        }

        public static string FileLockingError_NotDordalorFolder()
        {
            return nameof(FileLockingError_NotDordalorFolder);
        }

        public static string FileLockingError_TryAgainLater()
        {
            return nameof(FileLockingError_TryAgainLater);
        }

        /// <summary>
        /// Captions come in pairs, a plain key and an _UnknownError key, for each of lock, unlock
        /// and update lock.
        /// </summary>
        public static string FileLockingErrorCaption_UnableToLock()
        {
            return nameof(FileLockingErrorCaption_UnableToLock);
        }

        public static string FileLockingErrorCaption_UnableToLock_UnknownError()
        {
            return nameof(FileLockingErrorCaption_UnableToLock_UnknownError);
        }

        public static string FileLockingErrorCaption_UnableToUnlock()
        {
            return nameof(FileLockingErrorCaption_UnableToUnlock);
        }

        public static string FileLockingErrorCaption_UnableToUnlock_UnknownError()
        {
            return nameof(FileLockingErrorCaption_UnableToUnlock_UnknownError);
        }

        public static string FileLockingErrorCaption_UnableToUpdateLock()
        {
            return nameof(FileLockingErrorCaption_UnableToUpdateLock);
        }

        public static string FileLockingErrorCaption_UnableToUpdateLock_UnknownError()
        {
            return nameof(FileLockingErrorCaption_UnableToUpdateLock_UnknownError);
        }

        /// <summary>
        /// The FileUnexclusion_Exactly keys are five entries: description, individual, name format,
        /// title and type format.
        /// </summary>
        public static string FileUnexcluded_ParentFormat()
        {
            return nameof(FileUnexcluded_ParentFormat);
        }

        public static string FileUnexclusion_Exactly_Desription()
        {
            return nameof(FileUnexclusion_Exactly_Desription);
        }

        public static string FileUnexclusion_Exactly_Individual()
        {
            return nameof(FileUnexclusion_Exactly_Individual);
        }

        public static string FileUnexclusion_Exactly_NameFormat()
        {
            return nameof(FileUnexclusion_Exactly_NameFormat);
        }

        public static string FileUnexclusion_Exactly_Title()
        {
            return nameof(FileUnexclusion_Exactly_Title);
        }

        public static string FileUnexclusion_Exactly_TypeFormat()
        {
            return nameof(FileUnexclusion_Exactly_TypeFormat);
        }

        public static string FileUnlock_CantUnlockNotSyncedFile()
        {
            return nameof(FileUnlock_CantUnlockNotSyncedFile);
        }

        public static string FileUnlock_FileLockedElsewhere()
        {
            return nameof(FileUnlock_FileLockedElsewhere);
        }

        public static string FileUnlock_UnexpectedError()
        {
            return nameof(FileUnlock_UnexpectedError);
        }

        public static string FolderExclusion_Mapped()
        {
            return nameof(FolderExclusion_Mapped);
        }

        public static string FolderIsAvsProtectedNotification()
        {
            return nameof(FolderIsAvsProtectedNotification);
        }

        public static string FolderIsAvsProtectedTitle()
        {
            return nameof(FolderIsAvsProtectedTitle);
        }

        public static string FolderIsAvsProtectedWarningNotification()
        {
            return nameof(FolderIsAvsProtectedWarningNotification);
        }

        public static string FolderIsDlpAndAvsProtectedNotification()
        {
            return nameof(FolderIsDlpAndAvsProtectedNotification);
        }

        public static string FolderIsDlpAndAVSProtectedTitle()
        {
            return nameof(FolderIsDlpAndAVSProtectedTitle);
        }

        public static string FolderIsDlpAndAvsProtectedWarningNotification()
        {
            return nameof(FolderIsDlpAndAvsProtectedWarningNotification);
        }

        public static string FolderIsDlpProtectedNotification()
        {
            return nameof(FolderIsDlpProtectedNotification);
        }

        public static string FolderIsDlpProtectedTitle()
        {
            return nameof(FolderIsDlpProtectedTitle);
        }

        public static string FolderIsDlpProtectedWarningNotification()
        {
            return nameof(FolderIsDlpProtectedWarningNotification);
        }

        public static string FolderUnexclusion_Exactly_Mapped()
        {
            return nameof(FolderUnexclusion_Exactly_Mapped);
        }

        public static string InvalidPathExceptionMessageFormat()
        {
            return nameof(InvalidPathExceptionMessageFormat);
        }

        public static string LoadParticipantsErrorMessageFormat()
        {
            return nameof(LoadParticipantsErrorMessageFormat);
        }

        public static string LoadParticipantsWebErrorMessageFormat()
        {
            return nameof(LoadParticipantsWebErrorMessageFormat);
        }

        public static string MapExcludedFolderErrorMessageFormat()
        {
            return nameof(MapExcludedFolderErrorMessageFormat);
        }

        public static string MapExcludedFolderErrorTitle()
        {
            return nameof(MapExcludedFolderErrorTitle);
        }

        public static string MapFolderErrorMessage_LongPath()
        {
            return nameof(MapFolderErrorMessage_LongPath);
        }

        public static string MapFolderErrorMessageFormat()
        {
            return nameof(MapFolderErrorMessageFormat);
        }

        public static string NotPartOfASyncPointMessage()
        {
            return nameof(NotPartOfASyncPointMessage);
        }

        public static string NotPartOfASyncPointTitle()
        {
            return nameof(NotPartOfASyncPointTitle);
        }

        public static string OpenFileInOfficeOnline_FileHasUnsavedEditsMessage()
        {
            return nameof(OpenFileInOfficeOnline_FileHasUnsavedEditsMessage);
        }

        public static string OpenFileInOfficeOnline_FileUnsyncedMessage()
        {
            return nameof(OpenFileInOfficeOnline_FileUnsyncedMessage);
        }

        public static string OpenFileInOfficeOnline_Info_Title()
        {
            return nameof(OpenFileInOfficeOnline_Info_Title);
        }

        public static string RebootRequired_Caption()
        {
            return nameof(RebootRequired_Caption);
        }

        public static string RebootRequired_Text()
        {
            return nameof(RebootRequired_Text);
        }

        public static string RecreateDatabase()
        {
            return nameof(RecreateDatabase);
        }

        public static string RemoveFolderErrorMessageFormat()
        {
            return nameof(RemoveFolderErrorMessageFormat);
        }

        public static string SchemaListener_CantShareExcludedFileFormat()
        {
            return nameof(SchemaListener_CantShareExcludedFileFormat);
        }

        public static string SecondLayerAuth_WarnAboutSessionExpiration()
        {
            return nameof(SecondLayerAuth_WarnAboutSessionExpiration);
        }

        public static string SetupLogin_NoEmailFound()
        {
            return nameof(SetupLogin_NoEmailFound);
        }

        public static string SetupLogin_NoEmailFound_SSO()
        {
            return nameof(SetupLogin_NoEmailFound_SSO);
        }

        public static string SetupLogin_UnexpectedError()
        {
            return nameof(SetupLogin_UnexpectedError);
        }

        /// <summary>
        /// Three link-policy keys, Avs, Dlp and DlpAndAvs, matching the three protection cases of
        /// the notice keys.
        /// </summary>
        public static string SharableLink_NotAllowedAvsPolicy_Exception()
        {
            return nameof(SharableLink_NotAllowedAvsPolicy_Exception);
        }

        public static string SharableLink_NotAllowedDlpAndAvsPolicy_Exception()
        {
            return nameof(SharableLink_NotAllowedDlpAndAvsPolicy_Exception);
        }

        public static string SharableLink_NotAllowedDlpPolicy_Exception()
        {
            return nameof(SharableLink_NotAllowedDlpPolicy_Exception);
        }

        public static string ShareFolder_UnconfirmedUsersNotAllowed()
        {
            return nameof(ShareFolder_UnconfirmedUsersNotAllowed);
        }

        public static string ShareFolderErrorMessageFormat()
        {
            return nameof(ShareFolderErrorMessageFormat);
        }

        public static string ShareLink_IrmSharingToForeignUserForbiden()
        {
            return nameof(ShareLink_IrmSharingToForeignUserForbiden);
        }

        /// <summary>
        /// Shell_ keys hold one entry per menu item plus the menu title.
        /// </summary>
        public static string Shell_AddFolder()
        {
            return nameof(Shell_AddFolder);
        }

        public static string Shell_ExcludeFile()
        {
            return nameof(Shell_ExcludeFile);
        }

        public static string Shell_ExcludeFolder()
        {
            return nameof(Shell_ExcludeFolder);
        }

        public static string Shell_GetHelp()
        {
            return nameof(Shell_GetHelp);
        }

        public static string Shell_IncludeFile()
        {
            return nameof(Shell_IncludeFile);
        }

        public static string Shell_IncludeFolder()
        {
            return nameof(Shell_IncludeFolder);
        }

        public static string Shell_RemoveFolder()
        {
            return nameof(Shell_RemoveFolder);
        }

        public static string Shell_ShareFile()
        {
            return nameof(Shell_ShareFile);
        }

        public static string Shell_ShareFolder()
        {
            return nameof(Shell_ShareFolder);
        }

        public static string Shell_Title()
        {
            return nameof(Shell_Title);
        }

        public static string ShortcutManager_Description_DefaultFolder()
        {
            return nameof(ShortcutManager_Description_DefaultFolder);
        }

        public static string ShortcutManager_Description_Drive()
        {
            return nameof(ShortcutManager_Description_Drive);
        }

        /// <summary>
        /// Three shutdown warnings: uploads only, exclusions only, and both together, each a
        /// separate entry.
        /// </summary>
        public static string ShutdownUi_ExclusionsWarning()
        {
            return nameof(ShutdownUi_ExclusionsWarning);
        }

        public static string ShutdownUi_UploadsAndExclusionsWarning()
        {
            return nameof(ShutdownUi_UploadsAndExclusionsWarning);
        }

        public static string ShutdownUi_UploadsWarning()
        {
            return nameof(ShutdownUi_UploadsWarning);
        }

        public static string Sync_CantAddFormat()
        {
            return nameof(Sync_CantAddFormat);
        }

        public static string Sync_CantIncludeFormat()
        {
            return nameof(Sync_CantIncludeFormat);
        }

        public static string Sync_CantShareFormat()
        {
            return nameof(Sync_CantShareFormat);
        }

        public static string Sync_FolderExcludedByAdminFormat()
        {
            return nameof(Sync_FolderExcludedByAdminFormat);
        }

        public static string Sync_FolderExcludedFormat()
        {
            return nameof(Sync_FolderExcludedFormat);
        }

        /// <summary>
        /// Lookup is by name only, so a method's place in this list has no effect, and the list is
        /// not kept in strict alphabetical order.
        /// </summary>
        public static string DordalorTitlePrefix()
        {
            return nameof(DordalorTitlePrefix);
        }

        /// <summary>
        /// The default-location key and three location checks: empty, invalid and not rooted.
        /// </summary>
        public static string SyncPointStrategy_DefaultLocationFormat()
        {
            return nameof(SyncPointStrategy_DefaultLocationFormat);
        }

        public static string SyncPointStrategy_EmptyLocation()
        {
            return nameof(SyncPointStrategy_EmptyLocation);
        }

        public static string SyncPointStrategy_InvalidLocationFormat()
        {
            return nameof(SyncPointStrategy_InvalidLocationFormat);
        }

        public static string SyncPointStrategy_LocationNotRooted()
        {
            return nameof(SyncPointStrategy_LocationNotRooted);
        }

        /// <summary>
        /// Nested-location keys: Shared and Synchronized, each with WillBeNested and
        /// WillContainNested.
        /// </summary>
        public static string SyncPointStrategy_SharedWillBeNested()
        {
            return nameof(SyncPointStrategy_SharedWillBeNested);
        }

        public static string SyncPointStrategy_SharedWillContainNested()
        {
            return nameof(SyncPointStrategy_SharedWillContainNested);
        }

        public static string SyncPointStrategy_SynchronizedWillBeNested()
        {
            return nameof(SyncPointStrategy_SynchronizedWillBeNested);
        }

        public static string SyncPointStrategy_SynchronizedWillContainNested()
        {
            return nameof(SyncPointStrategy_SynchronizedWillContainNested);
        }

        public static string SyncStatus_ClearAllFilters()
        {
            return nameof(SyncStatus_ClearAllFilters);
        }

        public static string SyncStatus_Columns_Folder()
        {
            return nameof(SyncStatus_Columns_Folder);
        }

        public static string SyncStatus_Columns_Issue()
        {
            return nameof(SyncStatus_Columns_Issue);
        }

        public static string SyncStatus_Columns_Item()
        {
            return nameof(SyncStatus_Columns_Item);
        }

        public static string SyncStatus_Columns_Operation()
        {
            return nameof(SyncStatus_Columns_Operation);
        }

        public static string SyncStatus_Columns_ShowWarnings()
        {
            return nameof(SyncStatus_Columns_ShowWarnings);
        }

        public static string SyncStatus_Columns_Time()
        {
            return nameof(SyncStatus_Columns_Time);
        }

        /// <summary>
        /// Local and UTC column headers are separate entries.
        /// </summary>
        public static string SyncStatus_Columns_Time_Utc()
        {
            return nameof(SyncStatus_Columns_Time_Utc);
        }

        public static string SyncStatus_Columns_Type()
        {
            return nameof(SyncStatus_Columns_Type);
        }

        public static string SyncStatus_Entry_Tooltip()
        {
            return nameof(SyncStatus_Entry_Tooltip);
        }

        /// <summary>
        /// The type-filter caption varies with the count selected: none, one, several or all, one
        /// key each.
        /// </summary>
        public static string SyncStatus_ErrorTypeFilter_AllTypes()
        {
            return nameof(SyncStatus_ErrorTypeFilter_AllTypes);
        }

        public static string SyncStatus_ErrorTypeFilter_Caption()
        {
            return nameof(SyncStatus_ErrorTypeFilter_Caption);
        }

        public static string SyncStatus_ErrorTypeFilter_NoTypes()
        {
            return nameof(SyncStatus_ErrorTypeFilter_NoTypes);
        }

        public static string SyncStatus_ErrorTypeFilter_OneTypes()
        {
            return nameof(SyncStatus_ErrorTypeFilter_OneTypes);
        }

        public static string SyncStatus_ErrorTypeFilter_SeveralTypes()
        {
            return nameof(SyncStatus_ErrorTypeFilter_SeveralTypes);
        }

        /// <summary>
        /// ExclusionReasons and ExclusionType, at 1264, share the same eight suffixes, split into
        /// User, Admin and Platform. A new exclusion kind needs a key in both.
        /// </summary>
        public static string SyncStatus_ExclusionReasons_File_User()
        {
            return nameof(SyncStatus_ExclusionReasons_File_User);
        }

        public static string SyncStatus_ExclusionReasons_FileName_User()
        {
            return nameof(SyncStatus_ExclusionReasons_FileName_User);
        }

        public static string SyncStatus_ExclusionReasons_FileType_Admin()
        {
            return nameof(SyncStatus_ExclusionReasons_FileType_Admin);
        }

        public static string SyncStatus_ExclusionReasons_FileType_User()
        {
            return nameof(SyncStatus_ExclusionReasons_FileType_User);
        }

        public static string SyncStatus_ExclusionReasons_Folder_Admin()
        {
            return nameof(SyncStatus_ExclusionReasons_Folder_Admin);
        }

        public static string SyncStatus_ExclusionReasons_Folder_User()
        {
            return nameof(SyncStatus_ExclusionReasons_Folder_User);
        }

        public static string SyncStatus_ExclusionReasons_Pattern_User()
        {
            return nameof(SyncStatus_ExclusionReasons_Pattern_User);
        }

        public static string SyncStatus_ExclusionReasons_Platform()
        {
            return nameof(SyncStatus_ExclusionReasons_Platform);
        }

        /// <summary>
        /// These mirror the ExclusionReasons keys suffix for suffix.
        /// </summary>
        public static string SyncStatus_ExclusionType_File_User()
        {
            return nameof(SyncStatus_ExclusionType_File_User);
        }

        public static string SyncStatus_ExclusionType_FileName_User()
        {
            return nameof(SyncStatus_ExclusionType_FileName_User);
        }

        public static string SyncStatus_ExclusionType_FileType_Admin()
        {
            return nameof(SyncStatus_ExclusionType_FileType_Admin);
        }

        public static string SyncStatus_ExclusionType_FileType_User()
        {
            return nameof(SyncStatus_ExclusionType_FileType_User);
        }

        public static string SyncStatus_ExclusionType_Folder_Admin()
        {
            return nameof(SyncStatus_ExclusionType_Folder_Admin);
        }

        public static string SyncStatus_ExclusionType_Folder_User()
        {
            return nameof(SyncStatus_ExclusionType_Folder_User);
        }

        public static string SyncStatus_ExclusionType_Pattern_User()
        {
            return nameof(SyncStatus_ExclusionType_Pattern_User);
        }

        public static string SyncStatus_ExclusionType_Platform()
        {
            return nameof(SyncStatus_ExclusionType_Platform);
        }

        public static string SyncStatus_Export_Caption()
        {
            return nameof(SyncStatus_Export_Caption);
        }

        public static string SyncStatus_Export_FilterName()
        {
            return nameof(SyncStatus_Export_FilterName);
        }

        public static string SyncStatus_Export_Tooltip()
        {
            return nameof(SyncStatus_Export_Tooltip);
        }

        public static string SyncStatus_Info_ContainingFolder()
        {
            return nameof(SyncStatus_Info_ContainingFolder);
        }

        public static string SyncStatus_Info_Exclusion()
        {
            return nameof(SyncStatus_Info_Exclusion);
        }

        public static string SyncStatus_Info_ExclusionPolicyType()
        {
            return nameof(SyncStatus_Info_ExclusionPolicyType);
        }

        public static string SyncStatus_Info_OpenFolder_Caption()
        {
            return nameof(SyncStatus_Info_OpenFolder_Caption);
        }

        public static string SyncStatus_Info_OpenFolder_Tooltip()
        {
            return nameof(SyncStatus_Info_OpenFolder_Tooltip);
        }

        public static string SyncStatus_Info_OwnedBy()
        {
            return nameof(SyncStatus_Info_OwnedBy);
        }

        public static string SyncStatus_Info_Support_Caption()
        {
            return nameof(SyncStatus_Info_Support_Caption);
        }

        public static string SyncStatus_Info_Support_Tooltip()
        {
            return nameof(SyncStatus_Info_Support_Tooltip);
        }

        public static string SyncStatus_Info_SyncError()
        {
            return nameof(SyncStatus_Info_SyncError);
        }

        public static string SyncStatus_LimitFilter_All()
        {
            return nameof(SyncStatus_LimitFilter_All);
        }

        /// <summary>
        /// The numbers live only in the key names; a different limit needs new keys, not a new
        /// value under these.
        /// </summary>
        public static string SyncStatus_LimitFilter_First100()
        {
            return nameof(SyncStatus_LimitFilter_First100);
        }

        public static string SyncStatus_LimitFilter_First50()
        {
            return nameof(SyncStatus_LimitFilter_First50);
        }

        public static string SyncStatus_Operation_Download()
        {
            return nameof(SyncStatus_Operation_Download);
        }

        public static string SyncStatus_Operation_Upload()
        {
            return nameof(SyncStatus_Operation_Upload);
        }

        public static string SyncStatus_OperationFilter_Caption()
        {
            return nameof(SyncStatus_OperationFilter_Caption);
        }

        public static string SyncStatus_OperationFilter_Download()
        {
            return nameof(SyncStatus_OperationFilter_Download);
        }

        public static string SyncStatus_OperationFilter_DownloadAndUpload()
        {
            return nameof(SyncStatus_OperationFilter_DownloadAndUpload);
        }

        public static string SyncStatus_OperationFilter_Upload()
        {
            return nameof(SyncStatus_OperationFilter_Upload);
        }

        /// <summary>
        /// The ReasonLong family has 26 suffixes, and the Reasons family at 1539 repeats each of
        /// them. Adding a sync reason means adding a key in both families. Reasons also has
        /// UserModifiedFolderInReadOnlySyncPoint, which has no ReasonLong twin.
        /// </summary>
        public static string SyncStatus_ReasonLong_AVSInfected()
        {
            return nameof(SyncStatus_ReasonLong_AVSInfected);
        }

        public static string SyncStatus_ReasonLong_Branched()
        {
            return nameof(SyncStatus_ReasonLong_Branched);
        }

        public static string SyncStatus_ReasonLong_CanNotModify()
        {
            return nameof(SyncStatus_ReasonLong_CanNotModify);
        }

        public static string SyncStatus_ReasonLong_CertificateRequired_Download()
        {
            return nameof(SyncStatus_ReasonLong_CertificateRequired_Download);
        }

        public static string SyncStatus_ReasonLong_CertificateRequired_Upload()
        {
            return nameof(SyncStatus_ReasonLong_CertificateRequired_Upload);
        }

        public static string SyncStatus_ReasonLong_ConflictingFile()
        {
            return nameof(SyncStatus_ReasonLong_ConflictingFile);
        }

        public static string SyncStatus_ReasonLong_ConflictingFolder()
        {
            return nameof(SyncStatus_ReasonLong_ConflictingFolder);
        }

        public static string SyncStatus_ReasonLong_DLPSensitive()
        {
            return nameof(SyncStatus_ReasonLong_DLPSensitive);
        }

        public static string SyncStatus_ReasonLong_DriveIsFull()
        {
            return nameof(SyncStatus_ReasonLong_DriveIsFull);
        }

        public static string SyncStatus_ReasonLong_Excluded()
        {
            return nameof(SyncStatus_ReasonLong_Excluded);
        }

        public static string SyncStatus_ReasonLong_FileInUse()
        {
            return nameof(SyncStatus_ReasonLong_FileInUse);
        }

        public static string SyncStatus_ReasonLong_FileTooLargeForDrive()
        {
            return nameof(SyncStatus_ReasonLong_FileTooLargeForDrive);
        }

        public static string SyncStatus_ReasonLong_InAVSScanQueue()
        {
            return nameof(SyncStatus_ReasonLong_InAVSScanQueue);
        }

        public static string SyncStatus_ReasonLong_InDLPScanQueue()
        {
            return nameof(SyncStatus_ReasonLong_InDLPScanQueue);
        }

        public static string SyncStatus_ReasonLong_InfectedAndSensitive()
        {
            return nameof(SyncStatus_ReasonLong_InfectedAndSensitive);
        }

        public static string SyncStatus_ReasonLong_InPolicyScanQueue()
        {
            return nameof(SyncStatus_ReasonLong_InPolicyScanQueue);
        }

        public static string SyncStatus_ReasonLong_InvalidPath()
        {
            return nameof(SyncStatus_ReasonLong_InvalidPath);
        }

        public static string SyncStatus_ReasonLong_NetworkErrors_Download()
        {
            return nameof(SyncStatus_ReasonLong_NetworkErrors_Download);
        }

        public static string SyncStatus_ReasonLong_NetworkErrors_Upload()
        {
            return nameof(SyncStatus_ReasonLong_NetworkErrors_Upload);
        }

        public static string SyncStatus_ReasonLong_OverQuota()
        {
            return nameof(SyncStatus_ReasonLong_OverQuota);
        }

        public static string SyncStatus_ReasonLong_ParentFolderMissing()
        {
            return nameof(SyncStatus_ReasonLong_ParentFolderMissing);
        }

        public static string SyncStatus_ReasonLong_PathTooLong()
        {
            return nameof(SyncStatus_ReasonLong_PathTooLong);
        }

        public static string SyncStatus_ReasonLong_SyncDriveError()
        {
            return nameof(SyncStatus_ReasonLong_SyncDriveError);
        }

        public static string SyncStatus_ReasonLong_TooLargeForRemainingQuota()
        {
            return nameof(SyncStatus_ReasonLong_TooLargeForRemainingQuota);
        }

        public static string SyncStatus_ReasonLong_Unanticipated()
        {
            return nameof(SyncStatus_ReasonLong_Unanticipated);
        }

        public static string SyncStatus_ReasonLong_UserModifiedInReadOnlySyncPoint()
        {
            return nameof(SyncStatus_ReasonLong_UserModifiedInReadOnlySyncPoint);
        }

        /// <summary>
        /// These short forms carry the same suffixes as the ReasonLong keys, including the separate
        /// Download and Upload variants for certificate and network errors.
        /// </summary>
        public static string SyncStatus_Reasons_AVSInfected()
        {
            return nameof(SyncStatus_Reasons_AVSInfected);
        }

        public static string SyncStatus_Reasons_Branched()
        {
            return nameof(SyncStatus_Reasons_Branched);
        }

        public static string SyncStatus_Reasons_CanNotModify()
        {
            return nameof(SyncStatus_Reasons_CanNotModify);
        }

        public static string SyncStatus_Reasons_CertificateRequired_Download()
        {
            return nameof(SyncStatus_Reasons_CertificateRequired_Download);
        }

        public static string SyncStatus_Reasons_CertificateRequired_Upload()
        {
            return nameof(SyncStatus_Reasons_CertificateRequired_Upload);
        }

        public static string SyncStatus_Reasons_ConflictingFile()
        {
            return nameof(SyncStatus_Reasons_ConflictingFile);
        }

        public static string SyncStatus_Reasons_ConflictingFolder()
        {
            return nameof(SyncStatus_Reasons_ConflictingFolder);
        }

        public static string SyncStatus_Reasons_DLPSensitive()
        {
            return nameof(SyncStatus_Reasons_DLPSensitive);
        }

        public static string SyncStatus_Reasons_DriveIsFull()
        {
            return nameof(SyncStatus_Reasons_DriveIsFull);
        }

        public static string SyncStatus_Reasons_Excluded()
        {
            return nameof(SyncStatus_Reasons_Excluded);
        }

        public static string SyncStatus_Reasons_FileInUse()
        {
            return nameof(SyncStatus_Reasons_FileInUse);
        }

        public static string SyncStatus_Reasons_FileTooLargeForDrive()
        {
            return nameof(SyncStatus_Reasons_FileTooLargeForDrive);
        }

        public static string SyncStatus_Reasons_InAVSScanQueue()
        {
            return nameof(SyncStatus_Reasons_InAVSScanQueue);
        }

        public static string SyncStatus_Reasons_InDLPScanQueue()
        {
            return nameof(SyncStatus_Reasons_InDLPScanQueue);
        }

        public static string SyncStatus_Reasons_InfectedAndSensitive()
        {
            return nameof(SyncStatus_Reasons_InfectedAndSensitive);
        }

        public static string SyncStatus_Reasons_InPolicyScanQueue()
        {
            return nameof(SyncStatus_Reasons_InPolicyScanQueue);
        }

        public static string SyncStatus_Reasons_InvalidPath()
        {
            return nameof(SyncStatus_Reasons_InvalidPath);
        }

        public static string SyncStatus_Reasons_NetworkErrors_Download()
        {
            return nameof(SyncStatus_Reasons_NetworkErrors_Download);
        }

        public static string SyncStatus_Reasons_NetworkErrors_Upload()
        {
            return nameof(SyncStatus_Reasons_NetworkErrors_Upload);
        }

        public static string SyncStatus_Reasons_OverQuota()
        {
            return nameof(SyncStatus_Reasons_OverQuota);
        }

        public static string SyncStatus_Reasons_ParentFolderMissing()
        {
            return nameof(SyncStatus_Reasons_ParentFolderMissing);
        }

        public static string SyncStatus_Reasons_PathTooLong()
        {
            return nameof(SyncStatus_Reasons_PathTooLong);
        }

        public static string SyncStatus_Reasons_SyncDriveError()
        {
            return nameof(SyncStatus_Reasons_SyncDriveError);
        }

        public static string SyncStatus_Reasons_TooLargeForRemainingQuota()
        {
            return nameof(SyncStatus_Reasons_TooLargeForRemainingQuota);
        }

        public static string SyncStatus_Reasons_Unanticipated()
        {
            return nameof(SyncStatus_Reasons_Unanticipated);
        }

        /// <summary>
        /// The one Reasons key with no ReasonLong counterpart; a lookup that swaps the family
        /// prefix on this suffix finds no entry.
        /// </summary>
        public static string SyncStatus_Reasons_UserModifiedFolderInReadOnlySyncPoint()
        {
            return nameof(SyncStatus_Reasons_UserModifiedFolderInReadOnlySyncPoint);
        }

        public static string SyncStatus_Reasons_UserModifiedInReadOnlySyncPoint()
        {
            return nameof(SyncStatus_Reasons_UserModifiedInReadOnlySyncPoint);
        }

        public static string SyncStatus_Refresh_Caption()
        {
            return nameof(SyncStatus_Refresh_Caption);
        }

        public static string SyncStatus_Refresh_Tooltip()
        {
            return nameof(SyncStatus_Refresh_Tooltip);
        }

        /// <summary>
        /// Singular and plural forms of the status text are separate entries.
        /// </summary>
        public static string SyncStatus_Status_Plural()
        {
            return nameof(SyncStatus_Status_Plural);
        }

        public static string SyncStatus_Status_Single()
        {
            return nameof(SyncStatus_Status_Single);
        }

        public static string SyncStatus_StatusFilter()
        {
            return nameof(SyncStatus_StatusFilter);
        }

        public static string SyncStatus_StatusSorted_Template()
        {
            return nameof(SyncStatus_StatusSorted_Template);
        }

        public static string SyncStatus_SyncpointType_Drive()
        {
            return nameof(SyncStatus_SyncpointType_Drive);
        }

        public static string SyncStatus_SyncpointType_Local()
        {
            return nameof(SyncStatus_SyncpointType_Local);
        }

        public static string SyncStatus_TextFilter_Watermark()
        {
            return nameof(SyncStatus_TextFilter_Watermark);
        }

        public static string SyncStatus_Type_AllTypes()
        {
            return nameof(SyncStatus_Type_AllTypes);
        }

        public static string SyncStatus_Type_Custom()
        {
            return nameof(SyncStatus_Type_Custom);
        }

        public static string SyncStatus_Type_Error()
        {
            return nameof(SyncStatus_Type_Error);
        }

        public static string SyncStatus_Type_Exclusion()
        {
            return nameof(SyncStatus_Type_Exclusion);
        }

        public static string SyncStatus_Type_Exclusions()
        {
            return nameof(SyncStatus_Type_Exclusions);
        }

        public static string SyncStatus_Type_None()
        {
            return nameof(SyncStatus_Type_None);
        }

        public static string SyncStatus_TypeFilter_AdminExclusions()
        {
            return nameof(SyncStatus_TypeFilter_AdminExclusions);
        }

        public static string SyncStatus_TypeFilter_Caption()
        {
            return nameof(SyncStatus_TypeFilter_Caption);
        }

        public static string SyncStatus_TypeFilter_Errors()
        {
            return nameof(SyncStatus_TypeFilter_Errors);
        }

        public static string SyncStatus_TypeFilter_UserExclusions()
        {
            return nameof(SyncStatus_TypeFilter_UserExclusions);
        }

        public static string SyncStatus_Window_Caption()
        {
            return nameof(SyncStatus_Window_Caption);
        }

        /// <summary>
        /// The confirmation dialog keys pair Hide and Show for Title, Description and Confirm, with
        /// Download and Upload operation labels.
        /// </summary>
        public static string SyncStatusIgnoreConfirmationDialog_Cancel()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Cancel);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Confirm()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Confirm);
        }

        public static string SyncStatusIgnoreConfirmationDialog_ConfirmHideWarningsOfThisType()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_ConfirmHideWarningsOfThisType);
        }

        public static string SyncStatusIgnoreConfirmationDialog_ConfirmShowWarningsOfThisType()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_ConfirmShowWarningsOfThisType);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Description_HideWarnings()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Description_HideWarnings);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Description_ShowWarnings()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Description_ShowWarnings);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Operation_Download()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Operation_Download);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Operation_Upload()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Operation_Upload);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Title_HideWarnings()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Title_HideWarnings);
        }

        public static string SyncStatusIgnoreConfirmationDialog_Title_ShowWarnings()
        {
            return nameof(SyncStatusIgnoreConfirmationDialog_Title_ShowWarnings);
        }

        public static string SyncStatusView_IgnoreWarningCurrentFile()
        {
            return nameof(SyncStatusView_IgnoreWarningCurrentFile);
        }

        public static string TrayIconStatus_SyncError()
        {
            return nameof(TrayIconStatus_SyncError);
        }

        public static string UnauthorizedDomainErrorMessage()
        {
            return nameof(UnauthorizedDomainErrorMessage);
        }

        public static string Unexpected_Error_Message()
        {
            return nameof(Unexpected_Error_Message);
        }

        public static string Unexpected_Error_Title()
        {
            return nameof(Unexpected_Error_Title);
        }

        public static string Upgrade_FromNestedSyncPointsCSV()
        {
            return nameof(Upgrade_FromNestedSyncPointsCSV);
        }

        public static string UsrMsg_FailedToDeleteSyncPointFormat()
        {
            return nameof(UsrMsg_FailedToDeleteSyncPointFormat);
        }

        public static string UsrMsg_FailedToNavigateToMySite_Error()
        {
            return nameof(UsrMsg_FailedToNavigateToMySite_Error);
        }

        public static string UsrMsg_FailedToNavigateToMySite_Offline()
        {
            return nameof(UsrMsg_FailedToNavigateToMySite_Offline);
        }

        public static string UsrMsg_OfflineNetworkConnection()
        {
            return nameof(UsrMsg_OfflineNetworkConnection);
        }

        public static string WindowTitle_SharedLink()
        {
            return nameof(WindowTitle_SharedLink);
        }

        public static string WindowTitle_SharedLinkWithFile()
        {
            return nameof(WindowTitle_SharedLinkWithFile);
        }

        /// <summary>
        /// Version notes are three separate entries, for Vista or higher, Vista or higher without a
        /// Links folder, and any other version; Win10 or higher follows at 1929.
        /// </summary>
        public static string WindowsVersionDetectedVistaOrHigherNoteText()
        {
            return nameof(WindowsVersionDetectedVistaOrHigherNoteText);
        }

        public static string WindowsVistaOrHigherDetectedButNoLinksFolderNoteText()
        {
            return nameof(WindowsVistaOrHigherDetectedButNoLinksFolderNoteText);
        }

        public static string WindowsVersionOthersNoteText()
        {
            return nameof(WindowsVersionOthersNoteText);
        }

        public static string FailedToCreateOrUpdateShortcutLink()
        {
            return nameof(FailedToCreateOrUpdateShortcutLink);
        }

        /// <summary>
        /// One key per null parameter: the whole link, its path, its target path and its icon path.
        /// </summary>
        public static string FailedToCreateLinkParamNullError()
        {
            return nameof(FailedToCreateLinkParamNullError);
        }

        public static string FailedToCreateLinkLinkPathParamNullError()
        {
            return nameof(FailedToCreateLinkLinkPathParamNullError);
        }

        public static string FailedToCreateLinkLinkTargetPathParamNullError()
        {
            return nameof(FailedToCreateLinkLinkTargetPathParamNullError);
        }

        public static string FailedToCreateLinkLinkIconPathParamNullError()
        {
            return nameof(FailedToCreateLinkLinkIconPathParamNullError);
        }

        public static string FailedToCreateOrUpdateDesktopIniFileParamNullError()
        {
            return nameof(FailedToCreateOrUpdateDesktopIniFileParamNullError);
        }

        public static string WindowsVersionDetectedWin10OrHigherNoteText()
        {
            return nameof(WindowsVersionDetectedWin10OrHigherNoteText);
        }

        public static string FailedToDeleteShurcutLinkMessageText()
        {
            return nameof(FailedToDeleteShurcutLinkMessageText);
        }

        public static string IconNotFoundForDesktopIniNoteText()
        {
            return nameof(IconNotFoundForDesktopIniNoteText);
        }

        public static string UnableToCreateDesktopIniFileMessageText()
        {
            return nameof(UnableToCreateDesktopIniFileMessageText);
        }

        public static string FolderIconTooltipMessageText()
        {
            return nameof(FolderIconTooltipMessageText);
        }

        public static string DoPreExitCleanup()
        {
            return nameof(DoPreExitCleanup);
        }

        /// <summary>
        /// Shutdown-reason keys cover setting the reason on a window, creating it and destroying
        /// it.
        /// </summary>
        public static string ShutdownDblockReasonSetHwnd()
        {
            return nameof(ShutdownDblockReasonSetHwnd);
        }

        public static string ShutdownReasonCreateFailed()
        {
            return nameof(ShutdownReasonCreateFailed);
        }

        public static string ShutdownReasonDestroyFailed()
        {
            return nameof(ShutdownReasonDestroyFailed);
        }

        public static string SpaceInDriveError()
        {
            return nameof(SpaceInDriveError);
        }

        public static string InvalidRegionalOrchestrationNumber_Exception()
        {
            return nameof(InvalidRegionalOrchestrationNumber_Exception);
        }

        /// <summary>
        /// Export keys for the header rows: yes and no values, the account's email and computer,
        /// and the version.
        /// </summary>
        public static string SyncStatus_Export_Yes()
        {
            return nameof(SyncStatus_Export_Yes);
        }

        public static string SyncStatus_Export_No()
        {
            return nameof(SyncStatus_Export_No);
        }

        public static string SyncStatus_Export_AccountEmail()
        {
            return nameof(SyncStatus_Export_AccountEmail);
        }

        public static string SyncStatus_Export_AccountComputer()
        {
            return nameof(SyncStatus_Export_AccountComputer);
        }

        public static string SyncStatus_Export_Version()
        {
            return nameof(SyncStatus_Export_Version);
        }

        public static string SyncStatus_Error_RowAndColumnLengthsDontMatch()
        {
            return nameof(SyncStatus_Error_RowAndColumnLengthsDontMatch);
        }
    }
}
