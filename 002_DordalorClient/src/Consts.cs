namespace Dordalor.Client
{
    /// <summary>
    /// Names of the program's files and of the shortcuts it puts in the user's Links folder.
    /// </summary>
    internal static class Consts
    {
        public static class Windows
        {
            public static class Local
            {
                /// <summary>
                /// The program's executable (003's assembly), beside this library; its first icon
                /// marks the default sync folder.
                /// </summary>
                public const string ExeFileName = "Dordalor.Client.App.exe";

                /// <summary>
                /// The shell extension library that holds the Explorer icons.
                /// </summary>
                public const string FileExplorerIconsFileName = "DordalorShellExt.dll";

                /// <summary>
                /// The Links folder shortcut to the drive, or to the default sync folder when the
                /// drive is off.
                /// </summary>
                public const string SyncDriveShortcutName = "SyncDrive.lnk";
            }
        }
    }
}
