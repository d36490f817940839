/*
 * Declares operations on a SyncPath: reading its FileSystemItemState flags, changing its sync
 * point, exclusion, links or sharing. It also covers a help request and publishing a connected or
 * disconnected status.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Properties;

namespace Dordalor.Client
{
    public interface IInterface
    {
        FileSystemItemState GetState(SyncPath syncPath);
        void CreateSyncPoint(SyncPath syncPath);
        void RemoveSyncPoint(SyncPath syncPath);
        void Exclude(SyncPath syncPath);
        void CreateLink(SyncPath syncPath);
        void GetHelp();
        void ShareFolder(SyncPath syncPath);
        void PublishConnectionMessage(bool connected);
        void CreateSyncPointOrShareFolder(SyncPath syncPath);
    }
}
