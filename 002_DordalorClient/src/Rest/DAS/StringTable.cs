namespace Dordalor.Client.Resources
{
    /// <summary>
    /// Element names of the data security (DLP/AVS) policies in the service's XML: each is the
    /// name of the member it holds, as the stored sync point policy settings also name them.
    /// </summary>
    public static class StringTable
    {
        public static string EnabledElement() { return "Enabled"; }
        public static string ScanAllFileExtensionsElement() { return "ScanAllFileExtensions"; }
        public static string FileExtensionsElement() { return "FileExtensions"; }
        public static string ScanAllFileSizesElement() { return "ScanAllFileSizes"; }
        public static string MaxFileSizeElement() { return "MaxFileSize"; }
        public static string AccessViaFolderElement() { return "AccessViaFolder"; }
        public static string CreateSharedLinkElement() { return "CreateSharedLink"; }
        public static string ShareFolderElement() { return "ShareFolder"; }
        public static string PolicyRestrictionElement() { return "PolicyRestriction"; }

        /// <summary>
        /// Appended to a policy's data contract prefix (e.g. "Dlp") to name its file and folder
        /// parts.
        /// </summary>
        public static string FilePolicySuffix() { return "FileControlPolicy"; }
        public static string FolderPolicySuffix() { return "FolderControlPolicy"; }
    }
}
