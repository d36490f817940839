/*
 * Shell file-operation option bits (the FOF_ values); each member is one bit, combined with
 * bitwise or, e.g. SILENT | NOCONFIRMATION is 0x14.
 */
using System;

namespace Dordalor.Client.Windows.Interop.Shell
{
    [Flags]
    public enum ShellFileFlags : uint
    {
        /// <summary>
        /// Every member fits in the low 16 bits, the width of the native flags field.
        /// </summary>
        MULTIDESTFILES = 0x00000001U,
        CONFIRMMOUSE = 0x00000002U,
        SILENT = 0x00000004U,
        RENAMEONCOLLISION = 0x00000008U,
        NOCONFIRMATION = 0x00000010U,
        WANTMAPPINGHANDLE = 0x00000020U,
        ALLOWUNDO = 0x00000040U,
        FILESONLY = 0x00000080U,
        SIMPLEPROGRESS = 0x00000100U,
        NOCONFIRMMKDIR = 0x00000200U,
        NOERRORUI = 0x00000400U,
        NOCOPYSECURITYATTRIBS = 0x00000800U,
        NORECURSION = 0x00001000U,
        NO_CONNECTED_ELEMENTS = 0x00002000U,
        WANTNUKEWARNING = 0x00004000U,
        NORECURSEREPARSE = 0x00008000U
    }
}
