using System;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// Filter bits of a directory-change notification (winnt.h FILE_NOTIFY_CHANGE_*).
    /// </summary>
    [Flags]
    public enum FILE_NOTIFY_CHANGE : uint
    {
        FILE_NAME = 0x00000001,
        DIR_NAME = 0x00000002,
        ATTRIBUTES = 0x00000004,
        SIZE = 0x00000008,
        LAST_WRITE = 0x00000010,
        LAST_ACCESS = 0x00000020,
        CREATION = 0x00000040,
        SECURITY = 0x00000100,
    }
}
