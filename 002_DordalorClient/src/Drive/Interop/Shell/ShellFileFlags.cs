using System;

namespace Dordalor.Client.Drive.Interop.Shell
{
    /// <summary>
    /// Matches the FOF_ values of the shell file operation structure; values are single bits and
    /// can be combined.
    /// </summary>
    [Flags]
    public enum ShellFileFlags : uint
    {
        /// <summary>
        /// Each entry in the destination list pairs with one source.
        /// </summary>
        MULTIDESTFILES = 0x0001,
        CONFIRMMOUSE = 0x0002,
        SILENT = 0x0004, // don't create progress/report
        RENAMEONCOLLISION = 0x0008,
        NOCONFIRMATION = 0x0010, // Don't prompt the user.
        WANTMAPPINGHANDLE = 0x0020, // Fill in SHFILEOPSTRUCT.hNameMappings Must be freed using SHFreeNameMappings
        /// <summary>
        /// Keeps undo information, sending deletions to the recycle bin.
        /// </summary>
        ALLOWUNDO = 0x0040,
        FILESONLY = 0x0080, // on *.*, do only files
        SIMPLEPROGRESS = 0x0100, // means don't show names of files
        NOCONFIRMMKDIR = 0x0200, // don't confirm making any needed dirs
        NOERRORUI = 0x0400, // don't put up error UI
        NOCOPYSECURITYATTRIBS = 0x0800, // don't copy NT file Security Attributes
        NORECURSION = 0x1000, // don't recurse into directories.
        NO_CONNECTED_ELEMENTS = 0x2000, // don't operate on connected file elements.
        WANTNUKEWARNING = 0x4000, // during delete operation, warn if nuking instead of recycling (partially overrides FOF_NOCONFIRMATION)
        NORECURSEREPARSE = 0x8000, // treat reparse points as objects, not containers
    }
}
