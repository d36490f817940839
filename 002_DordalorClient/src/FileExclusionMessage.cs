/*
 * Immutable message that pairs a SyncPath with a flag telling whether that path is excluded.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    public class FileExclusionMessage
    {
        private readonly SyncPath syncPath;
        private readonly bool isExcluded;

        public FileExclusionMessage(SyncPath syncPath, bool isExcluded)
        {
            this.syncPath = syncPath;
            this.isExcluded = isExcluded;
        }

        public SyncPath SyncPath
        {
            get { return syncPath; }
        }

        public bool IsExcluded
        {
            get { return isExcluded; }
        }

        public override string ToString()
        {
            // Prints the path, then the flag as True or False, separated by a comma and space.
            return string.Format("{0}, {1}", syncPath, isExcluded);
        }
    }
}
