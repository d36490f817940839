/*
 * Records a deleted file as its path string and the id of its sync point. Both values are fixed at
 * construction and exposed read-only.
 */
using Dordalor.Client.Sync;

namespace Dordalor.Client.Service
{
    public class DeletedFile
    {
        readonly string path;

        readonly SyncPointId syncPointId;

        /// <summary>
        /// The path is kept exactly as passed; nothing here checks or normalizes it.
        /// </summary>
        public DeletedFile(string path, SyncPointId syncPointId)
        {
            this.path = path;
            this.syncPointId = syncPointId;
        }

        public string Path
        {
            get
            {
                return this.path;
            }
        }

        public SyncPointId SyncPointId
        {
            get
            {
                return this.syncPointId;
            }
        }
    }
}
