using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    /// <summary>
    /// One entry of a drive listing as the native drive hands it over (ListDirectoryAddItem,
    /// CreateDirectory, ListCacheContents): its name and whether it is a directory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WebDriveFileItem
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;

        [MarshalAs(UnmanagedType.Bool)]
        public bool IsDirectory;
    }
}
