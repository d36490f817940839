/*
 * Plain records of cached sync data with public fields. Directories and files are keyed by long
 * ids and point to a parent id. SyncFileState holds a synchronized flag for one file id and one
 * sync point. A directory's parent id is nullable; a file's is not.
 */
using System;

namespace Dordalor.Client.IO
{
    public struct SyncDir
    {
        public long id;
        public long? parentId;
        public string path;
        public bool deleted;
    }

    public struct SyncFile
    {
        public long id;
        public string path;
        public long parentId;
        public string hash;
        public long length;
        public DateTime lastWriteTimeUtc;
        public string eTag;
        public SyncState syncState;
        public int? sourceSyncPointId;
        public int? sourceVersionId;
    }

    public struct SyncFileState
    {
        public long syncFileId;
        public int syncPointId;
        public bool synchronized;
    }
}
