using System.Globalization;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Where an upload goes on, read from a reply that keeps it open (the query's, or a part's
    /// 308): its ETag, the byte after the last one the Range "bytes=0-N" says is held (0 when
    /// there is no Range), and the chunk size asked for, else the one sent before.
    /// </summary>
    public class UploadQueryResult : IUploadQueryResult
    {
        private const string RANGE_PREFIX = "bytes=0-";

        public UploadQueryResult(string eTag, long start, long chunkSize)
        {
            ETag = eTag;
            Start = start;
            ChunkSize = chunkSize;
        }

        public UploadQueryResult(IUploadResponse response, long previousChunkSize)
            : this(response.ETag, ParseStart(response.Range), response.ChunkSize > 0 ? response.ChunkSize.Value : previousChunkSize)
        {
        }

        public string ETag { get; }

        public long Start { get; }

        public long ChunkSize { get; }

        private static long ParseStart(string range)
        {
            long last;
            return range != null && range.StartsWith(RANGE_PREFIX)
                   && long.TryParse(range.Substring(RANGE_PREFIX.Length), NumberStyles.None, CultureInfo.InvariantCulture, out last)
                ? last + 1
                : 0;
        }
    }
}
