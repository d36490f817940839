/*
 * Describes one file transfer for display: the path and size from PathAndSize, plus the bytes
 * transferred and the sync point the file belongs to.
 */
using Dordalor.Client.Sync;

namespace Dordalor.Client.Service
{
    public class TransferItem : PathAndSize
    {
        protected readonly long transferred;
        readonly SyncPointId syncPointId;

        public TransferItem(string path, long size, long transferred, SyncPointId syncPointId) : base(path, size)
        {
            this.transferred = transferred;
            this.syncPointId = syncPointId;
        }

        public long Transferred => transferred;

        public SyncPointId SyncPointId => syncPointId;

        /// <summary>
        /// The sync point id is left out of this text.
        /// </summary>
        public override string ToString()
        {
            return $"[PathAndSizeAndTransferred: Path={Path}, Size={Size}, Transferred={Transferred}]";
        }
    }
}
