using System;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// NtCreateFile create options (wdm.h) as the driver passes them in a create request.
    /// </summary>
    [Flags]
    public enum CreateOptions : uint
    {
        None = 0,
        DIRECTORY_FILE = 0x00000001,
        WRITE_THROUGH = 0x00000002,
        SEQUENTIAL_ONLY = 0x00000004,
        NO_INTERMEDIATE_BUFFERING = 0x00000008,
        SYNCHRONOUS_IO_ALERT = 0x00000010,
        SYNCHRONOUS_IO_NONALERT = 0x00000020,
        NON_DIRECTORY_FILE = 0x00000040,
        RANDOM_ACCESS = 0x00000800,
        DELETE_ON_CLOSE = 0x00001000,
        OPEN_BY_FILE_ID = 0x00002000,
        /// <summary>FILE_OPEN_FOR_BACKUP_INTENT, what FILE_FLAG_BACKUP_SEMANTICS becomes.</summary>
        FLAG_BACKUP_SEMANTICS = 0x00004000,
        TRANSACTED_MODE = 0x00200000,
    }
}
