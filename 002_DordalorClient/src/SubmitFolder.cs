/*
 * Base for a folder change to be submitted, pairing a sync path with a FolderStatus. Two instances
 * are equal when both path and status match. ToFolder turns one into a Folder record for a given
 * sync point, and ToString shows the original path.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client
{
    public abstract class SubmitFolder
    {
        protected readonly SyncPath syncPath;
        protected readonly FolderStatus status;

        protected SubmitFolder(SyncPath syncPath, FolderStatus status)
        {
            this.syncPath = syncPath;
            this.status = status;
        }

        public SyncPath SyncPath => syncPath;

        public FolderStatus Status => status;

        public override int GetHashCode()
        {
            // Joins the path's OriginalName with the status text and hashes the result.
            return string.Concat(SyncPath.OriginalName, Status).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as SubmitFolder;
            return other != null && syncPath == other.SyncPath && status == other.status;
        }

        /// <summary>
        /// The sync point supplies both the id and the base that PathUtil uses to make the virtual
        /// path, so it must be the sync point that contains SyncPath.
        /// </summary>
        public Folder ToFolder(SyncPoint syncPoint)
        {
            return new Folder
            {
                SyncpointId = syncPoint.Id.Id,
                VirtualPath = PathUtil.GetVirtualPath(syncPoint, SyncPath),
                Status = Status
            };
        }

        public override string ToString()
        {
            return syncPath.CalculateOriginalPath();
        }
    }
}
