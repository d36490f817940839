using System;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// What the storage endpoint answers to a finished upload: the stored size, the file's id and
    /// the server's modified date (DateTime.MinValue when the answer had none).
    /// </summary>
    public class ParsedUploadJsonResponse
    {
        public ParsedUploadJsonResponse(long fileSize, long fileId, DateTime serverModifiedDate)
        {
            this.FileSize = fileSize;
            this.FileId = fileId;
            this.ServerModifiedDate = serverModifiedDate;
        }

        public long FileSize { get; }

        public long FileId { get; }

        public DateTime ServerModifiedDate { get; }
    }
}
