/*
 * Holds cached thumbnail data for an item: finished thumbnail bytes, byte ranges of the source
 * file kept as FileChunk records, or both. CopyFrom merges another cache item into this one by
 * appending its chunks and taking its thumbnail bytes when it has any, and the private constructor
 * lets Json.NET rebuild an item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Cache
{
    public class FileChunk : IEquatable<FileChunk>
    {
        public static FileChunk Empty { get; } = new FileChunk(0, 0, false, null);

        public long Start { get; }

        public long End { get; }

        public bool IsLast { get; }

        public byte[] Buffer { get; }

        public FileChunk(long start, long end, bool isLast, byte[] buffer)
        {
            Start = start;
            End = end;
            IsLast = isLast;
            Buffer = buffer;
        }

        /// <summary>
        /// Start is always checked, but End only for a chunk that is not the last one. With Start
        /// 100 and End 200, reading 60 bytes at 150 reaches 210 and fails, yet the same read passes
        /// when IsLast is true.
        /// </summary>
        public bool IsInRange(long position, int count)
        {
            if (!IsLast && position + count > End)
                return false;

            if (position < Start)
                return false;

            return true;
        }

        [SuppressMessage("ReSharper", "LocalizableElement")]
        public override string ToString()
        {
            return string.Format(Strings.fc_formatEndLengthIsLast, Start, End, End - Start, IsLast);
        }

        public bool Equals(FileChunk other)
        {
            // Buffers are compared by content, not by reference.
            return Start == other.Start && End == other.End && IsLast == other.IsLast && Buffer.SequenceEqual(other.Buffer);
        }
    }

    public class ThumbnailImageCacheItem : ICopyable
    {
        public byte[] ThumbnailBytes { get; set; }

        public List<FileChunk> FileChunks { get; }

        public bool HasThumbnailData => ThumbnailBytes?.Any() ?? false;

        public bool HasChunkData => FileChunks?.Any() ?? false;

        public ThumbnailImageCacheItem() : this(new byte[0], new List<FileChunk>().ToList())
        {
        }

        public ThumbnailImageCacheItem(Stream stream) : this(stream.ToByteArray(), new List<FileChunk>().ToList())
        {
        }

        public ThumbnailImageCacheItem(FileChunk fileChunk) : this(new byte[0], new List<FileChunk> { fileChunk })
        {
        }

        [JsonConstructor]
        private ThumbnailImageCacheItem(byte[] thumbnailBytes, List<FileChunk> fileChuncks)
        {
            ThumbnailBytes = thumbnailBytes;
            FileChunks = fileChuncks ?? new List<FileChunk>();
        }

        /// <summary>
        /// Objects of any other type are ignored. Chunks are appended without any duplicate check,
        /// and an empty thumbnail in other leaves the current bytes in place.
        /// </summary>
        public void CopyFrom(ICopyable obj)
        {
            if (obj is ThumbnailImageCacheItem other)
            {
                FileChunks.AddRange(other.FileChunks);
                if (other.ThumbnailBytes.Any())
                {
                    ThumbnailBytes = other.ThumbnailBytes;
                }
            }
        }
    }
}
