/*
 * Lets code answer yes, no or cancel to a shell move, copy, delete or rename between sync paths,
 * given both paths' attributes.
 */
using Dordalor.Client.Cache;
using System.IO;

namespace Dordalor.Client.Drive.Interop.Shell
{
    public interface ICopyCallbackHandler
    {
        CopyCallbackResult CopyCallback(HANDLE hwnd, ShellFileOperation fileOperation, ShellFileFlags flags,
            SyncPath sourceSyncPath, FileAttributes sourceAttributes,
            SyncPath destinationSyncPath, FileAttributes destinationAttributes);
    }
}
