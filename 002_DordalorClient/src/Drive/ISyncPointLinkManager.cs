using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The links on the drive that point at sync points.
    /// </summary>
    public interface ISyncPointLinkManager
    {
        IEnumerable<SyncPointLink> GetLinks();

        bool TryGetSyncPointLink(SyncPath linkPath, out SyncPointLink syncPointLink);

        bool TryGetSyncPointLink(SyncPointId syncPointId, out SyncPointLink syncPointLink);
    }
}
