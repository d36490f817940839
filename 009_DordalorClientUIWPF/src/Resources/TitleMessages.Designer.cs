namespace Dordalor.Client.UI.WPF.Resources {
    public static class TitleMessages {
        
        public static string AddFolderErrorTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.AddFolderErrorTitle); } }

        public static string CredentialsExpiredTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.CredentialsExpired_Title); } }

        public static string DiskSpace_Exceeded_Alert_Caption { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.DiskSpace_Exceeded_Alert_Caption); } }

        public static string ExcludeFile_Error_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ExcludeFile_Error_Title); } }

        public static string ExcludeFileType_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ExcludeFileType_Title); } }

        public static string ExternalSyncpointsSaveFileDialogTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ExternalSyncpointsSaveFileDialogTitle); } }

        public static string Include_ErrorOnDefault_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.Include_ErrorOnDefault_Title); } }

        public static string InUsePopup_Message_Hide_Caption { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.InUsePopup_Message_Hide_Caption); } }

        public static string ManageFolders_StorageVaultUnknownTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ManageFolders_StorageVaultUnknownTitle); } }

        public static string MappingUnmappingErrorTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.MappingUnmappingErrorTitle); } }

        public static string MessageBoxTitle_UpgradeFailure { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.MessageBoxTitle_UpgradeFailure); } }

        public static string MigrateNestedSyncPoints_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.MigrateNestedSyncPoints_Title); } }

        public static string NewSyncPoint_MergeCaption { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.NewSyncPoint_MergeCaption); } }

        public static string NewPasswordControl_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.NewPasswordControl_Title); } }

        public static string ParticipantsTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ManageSyncPointParticipants); } }

        public static string QuitClientTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.QuitClientTitle); } }

        public static string RemoveFolderErrorTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.RemoveFolderErrorTitle); } }

        public static string ProxySettingsWindow_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ProxySettingsWindow_Title); } }

        public static string ResendConfirmationCodeWindow_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ResendConfirmationCodeWindow_Title); } }

        public static string ResetPasswordWindow_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ResetPasswordWindow_Title); } }

        public static string ShareFolderErrorTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ShareFolderErrorTitle); } }

        public static string ShareFolder_WindowTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ShareFolder_WindowTitle); } }

        public static string SharedLink_MainTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.SharedLink_MainTitle); } }

        public static string ShutdownUI_MainTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.ShutdownUI_MainTitle); } }

        public static string SyncPointRemoval_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.SyncPointRemoval_Title); } }

        public static string UnableToSendConfirmationCodeTitle { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.UnableToSendConfirmationCodeTitle); } }

        public static string WindowTitle_About { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_About); } }

        public static string WindowTitle_Authentication_StorageEndpoint { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Authentication_StorageEndpoint); } }

        public static string WindowTitle_ChangeLocation { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ChangeLocation); } }

        public static string WindowTitle_ContactList { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ContactList); } }

        public static string WindowTitle_CopySharedLink { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_CopySharedLink); } }

        public static string WindowTitle_EmailSharedLink { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_EmailSharedLink); } }

        public static string WindowTitle_ExcludeFile { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ExcludeFile); } }

        public static string WindowTitle_ExcludeSubfolders { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ExcludeSubfolders); } }

        public static string WindowTitle_Install { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Install); } }

        public static string WindowTitle_Install_Configuration { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Install_Configuration); } }

        public static string WindowTitle_Install_FoldersToSync { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Install_FoldersToSync); } }

        public static string WindowTitle_Install_Login { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Install_Login); } }

        public static string WindowTitle_ManageBandwidthUsage { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ManageBandwidthUsage); } }

        public static string WindowTitle_ManageExcludedFileTypes { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ManageExcludedFileTypes); } }

        public static string WindowTitle_ManageFolders { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ManageFolders); } }

        public static string WindowTitle_MigrateNestedSyncPoints { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_MigrateNestedSyncPoints); } }

        public static string WindowTitle_OverQuota { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_OverQuota); } }

        public static string PasswordAuthControl_Title { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.PasswordAuthControl_Title); } }

        public static string WindowTitle_ShareFolder { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ShareFolder); } }

        public static string WindowTitle_ShareableLink { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ShareableLink); } }

        public static string WindowTitle_ShellIcons { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_ShellIcons); } }

        public static string WindowTitle_StorageAuth { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_StorageAuth); } }

        public static string WindowTitle_StorageVaultDetails { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_StorageVaultDetails); } }

        public static string WindowTitle_SyncFolders { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_SyncFolders); } }

        public static string WindowTitle_Settings { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Settings); } }

        public static string WindowTitle_Trace { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Trace); } }

        public static string WindowTitle_Unlinking { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_Unlinking); } }

        public static string WindowTitle_UpdateAvailable { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_UpdateAvailable); } }

        public static string WindowTitle_UploadFailed { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_UploadFailed); } }

        public static string WindowTitle_UpgradeToPolicyExclusions { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_UpgradeToPolicyExclusions); } }

        public static string WindowTitle_LockFile { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_LockFile); } }

        public static string WindowTitle_NonOwnerFileLockDetails { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_NonOwnerFileLockDetails); } }

        public static string WindowTitle_OwnerFileLockDetails { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_OwnerFileLockDetails); } }

        public static string OfflineNetworkConnection { get { return DordalorTitleHelper.AddDordalorPrefix(Messages.WindowsTitle_Offline); } }
    }
}
