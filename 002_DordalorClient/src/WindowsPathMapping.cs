namespace Dordalor.Client
{
    /// <summary>
    /// How the drive letter the drive is mounted on is kept: the registry value holding the letter
    /// last used (RegistrySettings.ActualUsedDrivePath), stored without the suffix that makes the
    /// letter a drive path ("S" for "S:").
    /// </summary>
    public static class WindowsPathMapping
    {
        public const string WINDOWS_DRIVE_NAME = RegistrySettings.LAST_USED_DRIVE_LETTER_NAME;
        public const string KNOWN_DRIVE_LETTER_SUFFIX = ":";
    }
}
