/*
 * Immutable bundle of a path, a WOPI open-file action and a file-lock case, stored exactly as
 * passed, with no null checks and no value equality.
 */
using Dordalor.Client.WOPI;

namespace Dordalor.Client.Service
{
    public class OpenFileInOfficeOnlineEventArgs
    {
        public OpenFileInOfficeOnlineEventArgs(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
        {
            Path = path;
            Action = action;
            FileLockCase = fileLockCase;
        }

        public string Path { get; }
        public WopiOpenFileAction Action { get; }
        public WopiFileLockCase FileLockCase { get; }
    }
}
