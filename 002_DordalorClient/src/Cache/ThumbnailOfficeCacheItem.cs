/*
 * Cache item that keeps only file chunks and no thumbnail bytes. The constructor copies the given
 * chunks into a new list, and CopyFrom appends another such item's chunks without removing
 * duplicates.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Cache
{
    public class ThumbnailOfficeCacheItem : ICopyable
    {
        public List<FileChunk> FileChunks { get; }

        public bool HasChunkData => FileChunks?.Any() ?? false;

        public ThumbnailOfficeCacheItem(IEnumerable<FileChunk> fileChunks)
        {
            FileChunks = fileChunks.ToList();
        }

        public ThumbnailOfficeCacheItem() : this(Enumerable.Empty<FileChunk>()) { }

        public void CopyFrom(ICopyable obj)
        {
            if (obj is ThumbnailOfficeCacheItem other)
            {
                FileChunks.AddRange(other.FileChunks);
            }
        }
    }
}
