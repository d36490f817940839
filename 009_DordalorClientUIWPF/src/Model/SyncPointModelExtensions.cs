/*
 * Extension helpers over collections of sync point models: find a model by its SyncPointId with a
 * linear scan, dispose every model in a sequence, or remove one model from a collection and
 * dispose it. Each remove helper finds its match through the lookup overload for its element type,
 * then removes and disposes that one instance.
 */
using System.Collections.Generic;
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF.Model
{
    using System.Collections.Generic;

    public static class SyncPointModelExtensions
    {
        /// <summary>
        /// Disposes each model but leaves it in the sequence, so a caller that keeps the collection
        /// still holds disposed models.
        /// </summary>
        public static void DisposeAllSyncPointModels(this IEnumerable<SyncPointModel> syncPointModels)
        {
            foreach (var syncPointModel in syncPointModels)
            {
                syncPointModel.Dispose();
            }
        }

        /// <summary>
        /// Returns the first model whose Id equals the given id, or null when none matches or the
        /// sequence is empty; later models with the same id are never reached.
        /// </summary>
        public static SyncPointModel GetSyncPointModelOrNull(this IEnumerable<SyncPointModel> syncPointModels,SyncPointId syncPointId) 
        {
            foreach (var syncPointModel in syncPointModels)
            {
                if (syncPointModel.Id == syncPointId)
                {
                    return syncPointModel;
                }
            }
            return null;
        }

        public static SyncPointToMapModel GetSyncPointModelOrNull(this IEnumerable<SyncPointToMapModel> syncPointModels, SyncPointId syncPointId)
        {
            foreach (var syncPointModel in syncPointModels)
            {
                if (syncPointModel.Id == syncPointId)
                {
                    return syncPointModel;
                }
            }
            return null;
        }

        public static void RemoveAndDispose(this ICollection<SyncPointModel> syncPointModels, SyncPointId syncPointId)
        {
            var syncPointModel = syncPointModels.GetSyncPointModelOrNull(syncPointId);
            // Unknown ids are ignored, and only the first match is removed, so a second model with
            // the same id stays in the collection.
            if (null != syncPointModel)
            {
                syncPointModels.Remove(syncPointModel);
                syncPointModel.Dispose();
            }
        }

        public static void RemoveAndDispose(this ICollection<SyncPointToMapModel> syncPointModels, SyncPointId syncPointId)
        {
            var syncPointModel = syncPointModels.GetSyncPointModelOrNull(syncPointId);
            if (null != syncPointModel)
            {
                syncPointModels.Remove(syncPointModel);
                syncPointModel.Dispose();
            }
        }
    }
}
