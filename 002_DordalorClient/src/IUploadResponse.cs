/*
 * HTTP upload reply with status code, ETag, Range, an optional chunk size and the body.
 */
using System.Net;

namespace Dordalor.Client
{
    public interface IUploadResponse
    {
        HttpStatusCode StatusCode { get; }
        string ETag { get; }
        string Range { get; }
        long? ChunkSize { get; }

        string Body { get; }
    }
}
