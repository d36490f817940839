namespace Dordalor.Client.Resources
{
    /// <summary>
    /// Texts of the argument checks in the sync point strategy, written from their names.
    /// </summary>
    public static class AppStrings
    {
        public const string ArgumentSyncPathMustNotBeNull = "Argument sync path must not be null";
        public const string ArgumentSyncPointMustNotBeNull = "Argument sync point must not be null";
        public const string ArgumentShortcutOrFolderPathMustNotBeNull = "Argument shortcut or folder path must not be null";
    }
}
