using System;

namespace Dordalor.Client.Drive.Interop.Shell
{
    /// <summary>
    /// SLDF_ bits of a shortcut's header; they must match the native values exactly.
    /// </summary>
    [Flags]
    public enum ShellLinkDataFlags : uint
    {
        SLDF_DEFAULT = 0x00000000,
        SLDF_HAS_ID_LIST = 0x00000001, // Contains an ItemIDList
        SLDF_HAS_LINK_INFO = 0x00000002, // Contains LinkInfo structure
        SLDF_HAS_NAME = 0x00000004, // Contains a name
        SLDF_HAS_RELPATH = 0x00000008, // Contains a relative path
        SLDF_HAS_WORKINGDIR = 0x00000010, // Contains a working directory
        SLDF_HAS_ARGS = 0x00000020, // Contains command line args
        SLDF_HAS_ICONLOCATION = 0x00000040, // Contains a custom icon
        SLDF_UNICODE = 0x00000080, // Characters are stored as Unicode
        SLDF_FORCE_NO_LINKINFO = 0x00000100, // Don't use LinkInfo
        SLDF_HAS_EXP_SZ = 0x00000200, // Contains expandable strings
        SLDF_RUN_IN_SEPARATE = 0x00000400, // Run in separate VDM/WOW
        SLDF_HAS_LOGO3ID =0x00000800, // Not used by Windows
        SLDF_HAS_DARWINID = 0x00001000, // Logo3/MSICD Installer ID
        SLDF_RUNAS_USER = 0x00002000, // Run as another user
        SLDF_HAS_EXP_ICON_SZ = 0x00004000, // Contains expandable icon
        SLDF_NO_PIDL_ALIAS = 0x00008000, // No alisa resolveing
        SLDF_FORCE_UNCNAME = 0x00010000, // *May* use UNC name instead of driveletter
        SLDF_RUN_WITH_SHIMLAYER = 0x00020000, // Launch link using shim layer
        SLDF_FORCE_NO_LINKTRACK = 0x00040000, // Don't use link tracking, overrides UNCNAME
        // New in XP SP2
        SLDF_ENABLE_TARGET_METADATA = 0x00080000, // Enable extended metadata lookup
        SLDF_DISABLE_LINK_PATH_TRACKING = 0x00100000, // Disable the file tracker
        // New in Vista
        SLDF_DISABLE_KNOWNFOLDER_RELATIVE_TRACKING = 0x00200000, // Disable the file tracker to use the target KF

        // New for Win7
        SLDF_NO_KF_ALIAS = 0x00400000, // Don't contain alias. AND this to re-enable KF alias tracker
        /// <summary>
        /// Allows the shortcut's target to be another shortcut.
        /// </summary>
        SLDF_ALLOW_LINK_TO_LINK = 0x00800000, // Allow target to be a shortcut
        SLDF_UNALIAS_ON_SAVE = 0x01000000, // Tracker shouldn't munge SLDF_HAS_ID_LIST
        SLDF_PREFER_ENVIRONMENT_PATH = 0x02000000, // Prefer SLDF_HAS_EXP_SZ over SLDF_HAS_ID_LIST
        SLDF_KEEP_LOCAL_IDLIST_FOR_UNC_TARGET = 0x04000000, // Cache the artifical IDLIST the GetIDList makes for UNC targets

        SLDF_PERSIST_VOLUME_ID_RELATIVE = 0x08000000, // If Target is volume relative store volume relative:
        //  <drive letter>:<path>
        //  <volume relative path>, rather than <volume GUID>\<path>.
        SLDF_VALID = 0x07fff7ff,
        /// <summary>
        /// The high bit is reserved and must not be set.
        /// </summary>
        SLDF_RESERVED = 0x80000000,
    }
}
