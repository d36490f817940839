/*
 * An in-use tracker that never starts any polling and always reports no open files.
 */
using System.Collections.Generic;

namespace Dordalor.Client.InUseNotifications
{
    public class DisabledInUseTracker : InUseTracker
    {
        protected override void StartOverride()
        {
        }

        protected override void PollFilesInUse(IEnumerable<OfficeAppType> officeAppType, out ICollection<FileInUse> filesInUse)
        {
            // The list is new and empty on every call, so callers can safely add to it.
            filesInUse = new List<FileInUse>();
        }
    }
}
