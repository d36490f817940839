/*
 * Fetches tags for sync points using a metadata token and a layer id, or for one folder by its id.
 */
using System.Collections.Generic;

namespace Dordalor.Client.Sync {
    public interface IExtendedMetadataService {
        
        IEnumerable<SyncPointTagsInfo> GetSyncpointsTags(string metadataToken, int regionalOrchestrationLayerId);

        IEnumerable<Tag> GetFolderTags(SyncPointId syncPointId, long folderId);
    }
}
