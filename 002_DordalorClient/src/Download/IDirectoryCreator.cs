/*
 * Creates directories for a set of tracked folders through the given cache modifier;
 * publishDriveFolderReady is true when the caller omits it.
 */
using System.Collections.Generic;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Download
{
    public interface IDirectoryCreator
    {
        void CreateDirectories(ISyncDataCacheModifier syncDataCacheModifier, IEnumerable<TrackedFolder> trackedFolders, bool publishDriveFolderReady = true);
    }
}
