/*
 * Holds storage usage as a byte total plus folder and file counts, fixed at construction with
 * private setters.
 */
using System;

namespace Dordalor.Client
{
    public sealed class UsedStorageSpaceInfo
    {
        public UsedStorageSpaceInfo(long usedBytes, long foldersCount, long filesCount)
        {
            // Each check throws before any assignment, so a negative value leaves no object; with
            // several negatives, usedBytes is reported first.
            if (usedBytes < 0) throw new ArgumentOutOfRangeException("usedBytes", usedBytes, "must be nonnegative");
            if (foldersCount < 0) throw new ArgumentOutOfRangeException("foldersCount", foldersCount, "must be nonnegative");
            if (filesCount < 0) throw new ArgumentOutOfRangeException("filesCount", filesCount, "must be nonnegative");
            UsedBytes = usedBytes;
            FoldersCount = foldersCount;
            FilesCount = filesCount;
        }

        public long FilesCount { get; private set; }
        public long FoldersCount { get; private set; }
        public long UsedBytes { get; private set; }
    }
}
