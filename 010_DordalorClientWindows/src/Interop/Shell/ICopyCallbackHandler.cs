/*
 * Shell copy-hook contract: a handler is asked about a move, copy, delete or rename involving sync
 * paths and answers yes, no or cancel.
 */
namespace Dordalor.Client.Windows.Interop.Shell
{
    /// <summary>
    /// Values equal the Win32 dialog results IDYES, IDNO and IDCANCEL, which a copy hook returns.
    /// </summary>
    public enum CopyCallbackResult : uint
    {
        YES = 6,
        NO = 7,
        CANCEL = 2
    }
    public interface ICopyCallbackHandler
    {
        CopyCallbackResult CopyCallback(HANDLE hwnd,
                                        ShellFileOperation fileOperation,
                                        ShellFileFlags flags,
                                        Cache.SyncPath sourceSyncPath,
                                        System.IO.FileAttributes sourceAttributes,
                                        Cache.SyncPath destinationSyncPath,
                                        System.IO.FileAttributes destinationAttributes);
    }
}
