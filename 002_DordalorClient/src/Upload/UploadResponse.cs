using System.Net;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// A storage endpoint's reply to an upload request or query, as UploadRequestAdapter reads it:
    /// the status, the upload's ETag, the Range held, the chunk size asked for next, the storage
    /// node and transaction id headers, and the body.
    /// </summary>
    public class UploadResponse : IUploadResponse
    {
        public UploadResponse(HttpStatusCode statusCode, string eTag, string range, long? chunkSize, string storageNodeGuid, string transactionId, string body)
        {
            StatusCode = statusCode;
            ETag = eTag;
            Range = range;
            ChunkSize = chunkSize;
            StorageNodeGuid = storageNodeGuid;
            TransactionId = transactionId;
            Body = body;
        }

        public HttpStatusCode StatusCode { get; }

        public string ETag { get; }

        public string Range { get; }

        public long? ChunkSize { get; }

        public string StorageNodeGuid { get; }

        public string TransactionId { get; }

        public string TransactionLoggingId => TransactionId ?? WebErrorException.TRANSACTION_LOGGING_ID_MISSING;

        public string Body { get; }
    }
}
