using System.Collections;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Delete
{
    /// <summary>
    /// The deleter and the channels deletes travel on: items to delete locally, deletes that were
    /// carried out, and remote wipes of a sync point or of the whole endpoint.
    /// </summary>
    public class DeleterLocator
    {
        public IDeleter Deleter { get; set; }

        public IRemoteWipe RemoteWipe { get; set; }

        public IRemoteWipeStrategy RemoteWipeStrategy { get; set; }

        public IChannel<TrackedFoldersAndFiles> DeletesAvailable { get; set; } = new NamedChannel<TrackedFoldersAndFiles>("Delete.DeletesAvailable");

        public IChannel<TrackedFile> RemoteFileDeletedProcessed { get; set; } = new NamedChannel<TrackedFile>("Delete.RemoteFileDeletedProcessed");

        public IChannel<TrackedFolder> RemoteFolderDeletedProcessed { get; set; } = new NamedChannel<TrackedFolder>("Delete.RemoteFolderDeletedProcessed");

        public IChannel<TrackedFolder> DriveFolderDeletedInternally { get; set; } = new NamedChannel<TrackedFolder>("Delete.DriveFolderDeletedInternally");

        public IChannel<SyncPoint> WillRemoteWipeSyncPoint { get; set; } = new NamedChannel<SyncPoint>("Delete.WillRemoteWipeSyncPoint");

        public IChannel<object> RemoteWipeEndpoint { get; set; } = new NamedChannel<object>("Delete.RemoteWipeEndpoint");

        public IEnumerable Objects
        {
            get
            {
                yield return Deleter;
                yield return RemoteWipe;
                yield return RemoteWipeStrategy;
            }
        }
    }
}
