/*
 * Immutable pair of a cache tracked file and a sync state. ToString prints the state, a comma,
 * then the original path computed from the file's sync path.
 */
namespace Dordalor.Client
{
    public class FileSubmitted
    {
        private readonly Cache.TrackedFile cachedFile;
        private readonly Cache.SyncState syncState;

        public FileSubmitted(Cache.TrackedFile cachedFile, Cache.SyncState syncState)
        {
            this.cachedFile = cachedFile;
            this.syncState = syncState;
        }

        public Cache.TrackedFile CachedFile
        {
            get { return cachedFile; }
        }

        public Cache.SyncState SyncState
        {
            get { return syncState; }
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}", SyncState, CachedFile.SyncPath.CalculateOriginalPath());
        }
    }
}
