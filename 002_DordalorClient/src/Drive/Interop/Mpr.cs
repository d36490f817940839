using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// mpr.dll's network connection calls (winnetwk.h), through which the drive letter is mapped.
    /// </summary>
    public static class Mpr
    {
        public enum RESOURCETYPE : uint
        {
            ANY = 0x00000000,
            DISK = 0x00000001,
            PRINT = 0x00000002,
        }

        /// <summary>
        /// Bits that may be combined. TEMPORARY leaves the connection unremembered at the next
        /// logon, while UPDATE_PROFILE stores it in the user profile.
        /// </summary>
        [Flags]
        public enum CONNECT : uint
        {
            UPDATE_PROFILE = 0x00000001,
            TEMPORARY = 0x00000004,
        }

        /// <summary>
        /// Field order must match the native structure. CharSet.Unicode marshals each string as a
        /// wide-character pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NETRESOURCE
        {
            public uint scope;
            public RESOURCETYPE type;
            public uint displayType;
            public uint usage;
            public string localName;
            public string remoteName;
            public string comment;
            public string provider;
        }

        /// <summary>
        /// The error comes back as the return value rather than through the last error.
        /// CharSet.Unicode binds the W entry point.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern Win32Error WNetAddConnection2(ref NETRESOURCE netResource, string password, string username, CONNECT flags);

        /// <summary>
        /// A force of true drops the connection even while files on it are open.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern Win32Error WNetCancelConnection2(string name, CONNECT flags, [MarshalAs(UnmanagedType.Bool)] bool force);
    }
}
