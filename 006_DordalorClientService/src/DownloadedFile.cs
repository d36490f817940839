/*
 * Describes a downloaded file by its original path, its virtual path, its sync point id and its
 * favorited state. These values come either from explicit arguments or from a sync point and a
 * tracked file, and none of them change after construction.
 */
using System;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Service
{
    public class DownloadedFile
    {
        readonly string path;

        readonly string virtualPath;

        readonly SyncPointId syncPointId;
        
        readonly Boolean isFavorited;

        /// <summary>
        /// A caller that leaves out the last argument gets a file marked as not favorited.
        /// </summary>
        public DownloadedFile(string path, string virtualPath, SyncPointId syncPointId, Boolean isFavorited = false)
        {
            this.path = path;
            this.virtualPath = virtualPath;
            this.syncPointId = syncPointId;
            this.isFavorited = isFavorited;
        }

        public DownloadedFile(SyncPoint syncPoint, TrackedFile trackedFile)
        {
            syncPointId = syncPoint.Id;
            // The real path comes from the tracked file's sync path through CalculateOriginalPath.
            path = trackedFile.SyncPath.CalculateOriginalPath();
            // The parent folder's virtual path within this sync point has the original name
            // appended directly, with no separator added here.
            virtualPath = PathUtil.GetVirtualPath(syncPoint, trackedFile.SyncPath.ParentSyncPath) + trackedFile.SyncPath.OriginalName;
            // The file is favorited exactly when IsFavoritedOrInherited returns true for the
            // tracked file's Favorite value.
            isFavorited = trackedFile.Favorite.IsFavoritedOrInherited();
        }

        public string Path
        {
            get
            {
                return this.path;
            }
        }

        public string VirtualPath
        {
            get
            {
                return this.virtualPath;
            }
        }

        public SyncPointId SyncPointId
        {
            get
            {
                return this.syncPointId;
            }
        }

        public Boolean IsFavorited
        {
            get
            {
                return this.isFavorited;
            }
        }
    }
}
