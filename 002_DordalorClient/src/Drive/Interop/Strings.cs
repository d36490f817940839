namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// Names and texts of the interop wrappers: the Quick Access folder's class id, the shell
    /// namespace path format, and the texts of their log lines and exceptions.
    /// </summary>
    internal static class Strings
    {
        public const string s_quickAccessFolderClsId = "679f85cb-0220-4080-b29b-5540cc05aab6";
        public const string s_virtualFolderFormat = "shell:::{0}";
        public const string s_guidFormat = "B";
        public const string s_shell = "Shell.Application";
        // The window name of the Office ribbon control (ExcelHelper looks for it under the command bar dock).
        public const string RibbonControlName = "Ribbon";
        public const string s_expectingQuickAccessFolder = "Expected the Quick Access folder, but the shell returned none.";
        public const string paramName_path = "path";
        public const string shell_folderNotFound = "Shell folder not found: ";
        public const string onDotSuffix = ".";
        public const string se_acquireNativeResource = "The native event source could not be created.";
        public const string se_acquireInvalidNativeResource = "The native event source returned an invalid handle.";
        public const string se_pinDelegate = "The event callback could not be pinned.";
        public const string se_onEventRaised = "e";
    }

    internal static class GuardExtensions
    {
        /// <summary>
        /// Throws ArgumentNullException naming paramName when value is null.
        /// </summary>
        public static void Guard(this object value, string paramName)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(paramName);
            }
        }
    }
}
