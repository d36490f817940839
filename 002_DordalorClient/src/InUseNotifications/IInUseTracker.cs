/*
 * An enumerable set of file-in-use records, searchable by sync path for all matches or for one
 * local entry.
 */
using System.Collections.Generic;
using Dordalor.Client.Cache;

namespace Dordalor.Client.InUseNotifications
{
    public interface IInUseTracker : IEnumerable<FileInUse>
    {
        IEnumerable<FileInUse> GetFileInUseInformation(SyncPath syncPath);

        FileInUse FindLocalFileInUse(SyncPath syncPath);
    }
}
