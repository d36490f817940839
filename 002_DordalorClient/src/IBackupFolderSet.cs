using System.Collections.Generic;
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    /// <summary>
    /// Allows to enumerate the folders to be 'mapped' to given user
    /// </summary>
    public interface IBackupFolderSet
    {
        /// <summary>
        /// The cached variant exists alongside the live one, so the two may differ until the cache
        /// is refreshed.
        /// </summary>
        IEnumerable<SyncPath> FoldersToMap { get; }
        IEnumerable<SyncPath> FoldersToMapCached { get; }
    }
}
