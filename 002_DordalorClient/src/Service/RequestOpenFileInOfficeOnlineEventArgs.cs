/*
 * Immutable pair of a path and a WOPI open-file action, stored as passed without null checks or
 * value equality.
 */
using Dordalor.Client.WOPI;

namespace Dordalor.Client.Service
{
    public class RequestOpenFileInOfficeOnlineEventArgs
    {
        public RequestOpenFileInOfficeOnlineEventArgs(string path, WopiOpenFileAction action)
        {
            Path = path;
            Action = action;
        }

        public string Path { get; }
        public WopiOpenFileAction Action { get; }
    }
}
