/*
 * Bundles the paths of directories and files to delete, each relative to a sync point, and defines
 * RelativePath as a sync point id plus a virtual path. DeletionRequests copies both input
 * sequences when it is built, so the requests stay fixed even if the caller later changes its
 * collections. RelativePath either takes a ready virtual path or joins a parent path and a name
 * through PathUtil.CombineVirtualPath.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client
{
    public class DeletionRequests
    {
        private readonly IEnumerable<RelativePath> directoryDeletionRequests;
        private readonly IEnumerable<RelativePath> fileDeletionRequests;

        public DeletionRequests(IEnumerable<RelativePath> directoryDeletionRequests, IEnumerable<RelativePath> fileDeletionRequests)
        {
            this.directoryDeletionRequests = directoryDeletionRequests.ToArray();
            this.fileDeletionRequests = fileDeletionRequests.ToArray();
        }

        public IEnumerable<RelativePath> DirectoryDeletionRequests
        {
            // Yielding item by item hides the backing array, so callers cannot cast the result
            // back to an array and change it.
            get { foreach (var directoryDeletionRequest in directoryDeletionRequests) yield return directoryDeletionRequest; }
        }

        public IEnumerable<RelativePath> FileDeletionRequests
        {
            get { foreach (var fileDeletionRequest in fileDeletionRequests) yield return fileDeletionRequest; }
        }
    }

    public class RelativePath
    {
        public readonly int SyncPointId;
        public readonly string VirtualPath;

        public RelativePath(int syncPointId, string virtualPath, string name)
        {
            SyncPointId = syncPointId;
            VirtualPath = PathUtil.CombineVirtualPath(virtualPath, name);
        }

        public RelativePath(int syncPointId, string virtualPath)
        {
            SyncPointId = syncPointId;
            VirtualPath = virtualPath;
        }

        public override string ToString()
        {
            // Formats as id, colon, path; sync point 5 with path "a/b" gives "5:a/b".
            return string.Format("{0}:{1}", SyncPointId, VirtualPath);
        }
    }
}
