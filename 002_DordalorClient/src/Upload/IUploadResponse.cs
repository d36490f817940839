/*
 * Read-only view of an upload reply that pairs its HTTP status code with string fields and the
 * body.
 */
using System.Net;

namespace Dordalor.Client.Upload
{
  public interface IUploadResponse
  {
    HttpStatusCode StatusCode { get; }
    string ETag { get; }
    string Range { get; }
    /// <summary>
    /// The type is nullable, so a reply may carry no chunk size.
    /// </summary>
    long? ChunkSize { get; }
    string StorageNodeGuid { get; }
    string TransactionId { get; }
    string TransactionLoggingId { get; }
    string Body { get; }
  }
}
