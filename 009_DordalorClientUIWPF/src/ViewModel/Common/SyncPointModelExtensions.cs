/*
 * Extension helpers for collections of sync point view models: dispose them all, look one up by
 * SyncPointId, or remove one by id and then dispose it. Removal uses the lookup, so both removal
 * overloads share its matching rule.
 */
using System.Collections.Generic;
using Dordalor.Client.Sync;
using System.Linq;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public static class SyncPointModelExtensions
    {
        public static void DisposeAllSyncPointModels(this IEnumerable<SyncPointViewModel> syncPointModels)
        {
            // Each model is disposed but stays in the sequence; emptying the collection is up to
            // the caller.
            foreach (var syncPointModel in syncPointModels)
            {
                syncPointModel.Dispose();
            }
        }

        public static SyncPointViewModel GetSyncPointModelOrNull(
            this IEnumerable<SyncPointViewModel> syncPointModels, SyncPointId syncPointId)
        {
            // Ids are compared with ==, so when ids repeat, the first match in enumeration order
            // wins; an empty sequence or no match returns null.
            return syncPointModels.FirstOrDefault(syncPointModel => syncPointModel.Id == syncPointId);
        }

        public static SyncPointViewToMapViewModel GetSyncPointModelOrNull(
            this IEnumerable<SyncPointViewToMapViewModel> syncPointModels, SyncPointId syncPointId)
        {
            return syncPointModels.FirstOrDefault(syncPointModel => syncPointModel.Id == syncPointId);
        }

        public static void RemoveAndDispose(this ICollection<SyncPointViewModel> syncPointModels, SyncPointId syncPointId)
        {
            var syncPointModel = syncPointModels.GetSyncPointModelOrNull(syncPointId);
            // An unknown id does nothing: no model is removed or disposed.
            if (syncPointModel != null)
            {
                syncPointModels.Remove(syncPointModel);
                // The model is taken out of the collection before it is disposed.
                syncPointModel.Dispose();
            }
        }

        public static void RemoveAndDispose(this ICollection<SyncPointViewToMapViewModel> syncPointModels, SyncPointId syncPointId)
        {
            var syncPointModel = syncPointModels.GetSyncPointModelOrNull(syncPointId);
            if (syncPointModel != null)
            {
                syncPointModels.Remove(syncPointModel);
                syncPointModel.Dispose();
            }
        }
    }

}
