/*
 * Declares how the client decides whether a synced file opens in Office Online and builds its
 * opening URL.
 */
using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.WOPI;

namespace Dordalor.Client.WOPI
{
    public interface IWopiStrategy
    {
        IEnumerable<string> WopiEditableFileTypes { get; set; }

        CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(SyncPath syncPath);

        string GetOpenFileInOfficeOnlineUrl(SyncPath syncPath, WopiOpenFileAction action, WopiFileLockCase fileLockCase);
    }
}
