namespace Dordalor.Client
{
    /// <summary>
    /// The desktop.ini file that gives a folder its icon and tooltip, and the keys it is written with.
    /// </summary>
    internal static class WindowsConstants
    {
        public const string DESKTOP_INI = "desktop.ini";
        public const string DESKTOP_INI_SHELL_CLASS_INFO_SECTION = ".ShellClassInfo";
        public const string DESKTOP_INI_ICON_RESOURCE_KEY = "IconFile";
        public const string DESKTOP_INI_ICON_INDEX_KEY = "IconIndex";
        public const string DESKTOP_INI_INFO_TIP_KEY = "InfoTip";
    }
}
