/*
 * Maps each path to the set of sync point ids attached to it, creating the set the first time the
 * path is used.
 */
using System.Collections.Generic;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public class PathsAndSyncpointIds : Dictionary<string, HashSet<SyncPointId>>
    {
        public PathsAndSyncpointIds()
        {
        }

        /// <summary>
        /// Copies the path entries, but each copied entry refers to the same HashSet, so adding ids
        /// to an existing path through either dictionary shows in both.
        /// </summary>
        public PathsAndSyncpointIds(PathsAndSyncpointIds pathsAndSyncpointIds) : base(pathsAndSyncpointIds)
        {
        }

        public void AddPathAndSyncpointId(string path, SyncPointId syncpointId)
        {
            HashSet<SyncPointId> syncpointIds;
            if (!TryGetValue(path, out syncpointIds))
            {
                syncpointIds = new HashSet<SyncPointId>();
                this[path] = syncpointIds;
            }
            syncpointIds.Add(syncpointId);
        }
    }
}
