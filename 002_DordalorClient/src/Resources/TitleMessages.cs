/*
 * Exposes dialog and window titles as read-only static properties, each built by passing one
 * Messages entry through DordalorTitleHelper.AddDordalorPrefix. Nothing is cached: every read
 * calls the helper again on whatever the Messages member returns at that moment, so callers get
 * the prefixed form without repeating the call. The class holds no state of its own and needs no
 * setup or call order.
 */
namespace Dordalor.Client.Resources
{
    public static class TitleMessages
    {
        public static string AlertMessage_UploadErrors_Title => DordalorTitleHelper.AddDordalorPrefix(Messages.AlertMessage_UploadErrors_Title);
        public static string CancelSettingUp_Title => DordalorTitleHelper.AddDordalorPrefix(Messages.CancelSettingUp_Title);
        public static string CanMapAtPath_ChildAlreadyMapped_Title => DordalorTitleHelper.AddDordalorPrefix(Messages.CanMapAtPath_ChildAlreadyMapped_Title);
        /// <summary>
        /// The prefix is applied to the format template itself, before any placeholders are filled,
        /// so callers format the returned string.
        /// </summary>
        public static string CanNotFavoriteReason_TitleFormat => DordalorTitleHelper.AddDordalorPrefix(Messages.CanNotFavoriteReason_TitleFormat);
        public static string FavoriteLowFreeSpaceTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FavoriteLowFreeSpaceTitle);
        public static string FileIsDlpProtectedTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FileIsDlpProtectedTitle);
        public static string FileIsPolicyProtected_WarningTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FileIsPolicyProtected_WarningTitle);
        public static string FileIsPolicyAvsAndDlpProtected_WarningTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FileIsPolicyAvsAndDlpProtected_WarningTitle);
        public static string FolderIsDlpProtectedTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FolderIsDlpProtectedTitle);
        /// <summary>
        /// The backing Messages member spells AVS in capitals, while this property keeps the Avs
        /// casing used by its neighbours.
        /// </summary>
        public static string FolderIsDlpAndAvsProtectedTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FolderIsDlpAndAVSProtectedTitle);
        public static string FileIsAvsProtectedTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FileIsAvsProtectedTitle);
        public static string FileIsDlpAndAvsProtectedTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FileIsDlpAndAvsProtectedTitle);
        public static string FolderIsAvsProtectedTitle => DordalorTitleHelper.AddDordalorPrefix(Messages.FolderIsAvsProtectedTitle);
        public static string OpenFileInOfficeOnline_Info_Title => DordalorTitleHelper.AddDordalorPrefix(Messages.OpenFileInOfficeOnline_Info_Title);
        public static string SyncStatus_Window_Caption => DordalorTitleHelper.AddDordalorPrefix(Messages.SyncStatus_Window_Caption);
        public static string Unexpected_Error_Title => DordalorTitleHelper.AddDordalorPrefix(Messages.Unexpected_Error_Title);
        public static string WindowTitle_SharedLink => DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_SharedLink);
        public static string WindowTitle_SharedLinkWithFile => DordalorTitleHelper.AddDordalorPrefix(Messages.WindowTitle_SharedLinkWithFile);
        /// <summary>
        /// A new title needs only another property of this shape that points at its own Messages
        /// entry.
        /// </summary>
        public static string RebootRequired_Caption => DordalorTitleHelper.AddDordalorPrefix(Messages.RebootRequired_Caption);
    }
}
