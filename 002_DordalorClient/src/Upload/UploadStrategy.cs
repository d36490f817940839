using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Scan;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Whether a tracked file or folder may go to the cloud: it must lie in a sync point that takes
    /// uploads and submits, still be on disk as what it was tracked as, and pass the scan
    /// strategy's rules (an excluded item is refused with its reason); a file needs its storage
    /// endpoint's token where the endpoint asks for one, and room in the quota of the sync point's
    /// owner on that endpoint. A quota not known does not hold an upload back.
    /// </summary>
    public class UploadStrategy : IUploadStrategy, IInitializable
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public CanUpload CanCheckForUpload(TrackedFile trackedFile, out IFileAdapter file, out CantChangeReason? cantChangeReason)
        {
            cantChangeReason = null;
            // The adapter is set before any check, so callers get it whatever the answer.
            file = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath);
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath);
            if (syncPoint == null)
            {
                cantChangeReason = CantChangeReason.Unanticipated;
                return Upload.CanUpload.False;
            }

            var path = trackedFile.SyncPath.CalculateOriginalPath();
            if (!serviceLocator.IO.FileSystem.IsFile(path))
            {
                // Gone from disk: the scan takes it for removed, nothing to upload.
                return Upload.CanUpload.False;
            }

            string reason;
            var canAdd = serviceLocator.Scan.ScanStrategy.CanAddFile(syncPoint, trackedFile.SyncPath, serviceLocator.IO.FileSystem.GetAttributes(path), out cantChangeReason, out reason);
            if (canAdd != CanAddFile.True)
            {
                // The scan strategy may refuse without giving a reason; Unanticipated fills it so
                // that a refusal here always carries a reason.
                cantChangeReason = cantChangeReason ?? CantChangeReason.Unanticipated;
                return Upload.CanUpload.False;
            }
            return Upload.CanUpload.True;
        }

        public CanUpload CanUpload(TrackedFile trackedFile, StorageEndpoint storageEndpoint, out IFileAdapter file, out CantChangeReason? cantChangeReason)
        {
            var canUpload = CanCheckForUpload(trackedFile, out file, out cantChangeReason);
            if (canUpload != Upload.CanUpload.True)
            {
                return canUpload;
            }

            // The token check comes only after the local checks pass, so a file refused on disk or
            // by the scan keeps that reason rather than StorageTokenRequired.
            if (storageEndpoint.RequiresStorageAuthentication && serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(storageEndpoint.Id) == null)
            {
                cantChangeReason = CantChangeReason.StorageTokenRequired;
                return Upload.CanUpload.False;
            }

            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath);
            // A file of unknown length counts as 0 bytes, so only a quota that is already over
            // holds it back.
            canUpload = IsQuotaAvailableToUpload(storageEndpoint, syncPoint, trackedFile.Length ?? 0);
            if (canUpload == Upload.CanUpload.OverQuota)
            {
                cantChangeReason = CantChangeReason.OverQuota;
            }
            else if (canUpload == Upload.CanUpload.TooLargeForRemainingQuota)
            {
                cantChangeReason = CantChangeReason.TooLargeForRemainingQuota;
            }
            return canUpload;
        }

        public CanUpload CanUpload(TrackedFolder trackedFolder, out CantChangeDirReason? cantChangeDirReason)
        {
            cantChangeDirReason = null;
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFolder.SyncPath);
            if (syncPoint == null)
            {
                cantChangeDirReason = CantChangeDirReason.Unanticipated;
                return Upload.CanUpload.False;
            }

            var path = trackedFolder.SyncPath.CalculateOriginalPath();
            // A folder no longer on disk is refused with a null reason, as a file is at the same
            // step.
            if (!serviceLocator.IO.FileSystem.IsDirectory(path))
            {
                return Upload.CanUpload.False;
            }

            string reason;
            var canAdd = serviceLocator.Scan.ScanStrategy.CanAddDirectory(syncPoint, trackedFolder.SyncPath, serviceLocator.IO.FileSystem.GetAttributes(path), out cantChangeDirReason, out reason);
            if (canAdd != CanAddDirectory.True)
            {
                cantChangeDirReason = cantChangeDirReason ?? CantChangeDirReason.Unanticipated;
                return Upload.CanUpload.False;
            }
            // This is checked after the scan rules, so an excluded folder in a read-only sync
            // point reports its exclusion rather than this reason.
            if (!syncPoint.CanWrite)
            {
                cantChangeDirReason = CantChangeDirReason.UserModifiedFolderInReadOnlySyncPoint;
                return Upload.CanUpload.False;
            }
            return Upload.CanUpload.True;
        }

        /// <summary>
        /// The quota is the current user's own when they own the sync point, or when no sync point
        /// is given; otherwise it is the one shared by the sync point's owner. A quota the set does
        /// not hold, or a null one, lets any size through.
        /// </summary>
        public CanUpload IsQuotaAvailableToUpload(StorageEndpoint storageEndpoint, SyncPoint syncPoint, long fileLength)
        {
            Sync.Quota quota;
            var known = syncPoint == null || syncPoint.IsCurrentUserOwner
                ? serviceLocator.Sync.QuotaSet.TryGetOwnedQuota(storageEndpoint.Id, out quota)
                : serviceLocator.Sync.QuotaSet.TryGetSharedQuota(storageEndpoint.Id, syncPoint.OwnerId, out quota);
            if (!known || quota == null)
            {
                return Upload.CanUpload.True;
            }
            // Over is checked before size, so an exceeded quota refuses even a 0-byte file as
            // OverQuota.
            if (quota.Over)
            {
                return Upload.CanUpload.OverQuota;
            }
            // The file may fill the quota exactly. With 1000 bytes available, a 1000-byte file is
            // True and a 1001-byte file is TooLargeForRemainingQuota.
            return fileLength > quota.AvailableBytes ? Upload.CanUpload.TooLargeForRemainingQuota : Upload.CanUpload.True;
        }
    }
}
