/*
 * Extension helpers for ISyncPointSet. They build a readable log name for a sync point id, and
 * they look up the sync point for a path, running a callback only when one is found.
 */
using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Sync {
    using g = global::g.awv;
    public static class SyncPointSetExtensions {
        /// <summary>
        /// A known id gives its display name, id and layer id. An unknown id still gives a string
        /// built from id.ToString().
        /// </summary>
        public static string GetNameForLogging(this ISyncPointSet syncPointSet, SyncPointId id) {
            SyncPoint syncPoint;
            if (syncPointSet.TryGetById(id, out syncPoint))
                return string.Format(g.kca(), syncPoint.DisplayName, id.Id, id.RegionalOrchestrationLayerId);
            return string.Format(g.kcb(), id.ToString());
        }

        /// <summary>
        /// Returns false and skips the action when the lookup returns null. Any exception thrown by
        /// the action reaches the caller.
        /// </summary>
        public static bool UseAncestor(this ISyncPointSet syncPointSet, SyncPath syncPath, Action<SyncPoint> action) {
            var ancestor = syncPointSet.GetSyncPointForPath(syncPath);
            if (ancestor != null) {
                action(ancestor);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same pattern, but it uses the lookup for upload and submit.
        /// </summary>
        public static bool UseAncestorForUploadSubmit(this ISyncPointSet syncPointSet, SyncPath syncPath, Action<SyncPoint> action) {
            var ancestor = syncPointSet.GetSyncPointForPathForUploadAndSubmit(syncPath);
            if (ancestor != null) {
                action(ancestor);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same pattern, but it uses the immediate sync point lookup.
        /// </summary>
        public static bool UseImmediateAncestor(this ISyncPointSet syncPointSet, SyncPath syncPath, Action<SyncPoint> action) {
            var immediateAncestor = syncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (immediateAncestor != null) {
                action(immediateAncestor);
                return true;
            }
            return false;
        }
    }
}
