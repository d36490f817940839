namespace Dordalor.Client.Drive.Interop.Shell
{
    /// <summary>
    /// Names and texts the shell wrapper uses: the Quick Access folder's class id, the shell
    /// namespace path format and its log texts.
    /// </summary>
    internal static class Strings
    {
        public const string s_quickAccessFolderClsId = "679f85cb-0220-4080-b29b-5540cc05aab6";
        public const string s_virtualFolderFormat = "shell:::{0}";
        public const string s_guidFormat = "B";
        public const string s_shell = "Shell.Application";
        public const string s_expectingQuickAccessFolder = "Expected the Quick Access folder, but the shell returned none.";
        public const string paramName_path = "path";
        public const string shell_folderNotFound = "Shell folder not found: ";
        public const string onDotSuffix = ".";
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
