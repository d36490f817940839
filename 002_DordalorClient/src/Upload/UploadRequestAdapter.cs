using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// One request to a storage endpoint's upload address, made like the other storage endpoint
    /// requests (WebServiceClientRequestAdapter): the endpoint-scoped session token when the
    /// endpoint holds one, and the given headers (the storage endpoint token). With a stream
    /// action it is a multipart form POST: the action writes the form's parts, each opened by the
    /// boundary (WriteFormPair for the plain pairs), and the closing boundary follows. Without one
    /// it is a GET, the query of where an upload stands. The reply comes back whole.
    /// </summary>
    public class UploadRequestAdapter : WebServiceClientRequestAdapter, IUploadRequestAdapter, IInitializable
    {
        /// <summary>
        /// The reply header that says how many bytes the next part should hold.
        /// </summary>
        public const string CHUNK_SIZE_HEADER = "X-Dordalor-Chunk-Size";

        private static readonly byte[] CRLF = { 13, 10 };
        private static readonly byte[] DASHES = { 45, 45 };

        public TimeSpan Timeout => serviceLocator.Upload.UploadTimeout;

        /// <summary>
        /// 308: the part was taken and the upload waits for more.
        /// </summary>
        public int ResumeIncompleteStatusCode => 308;

        public IUploadResponse Execute(TrackedFile trackedFile, string url, StorageEndpoint storageEndpoint, WebHeaderCollection headers,
            Action<Stream, byte[]> streamAction, bool keepAlive)
        {
            var request = CreateRequest(streamAction == null ? HttpMethods.GET : HttpMethods.POST, url);
            request.KeepAlive = keepAlive;
            request.AllowAutoRedirect = false;
            request.Timeout = (int)Timeout.TotalMilliseconds;
            request.ReadWriteTimeout = (int)Timeout.TotalMilliseconds;
            if (storageEndpoint.SecureSessionToken != null)
            {
                request.Headers.Add(Constants.X_SESSIONTOKEN, Constants.BEARER + storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow());
            }
            if (headers != null)
            {
                request.Headers.Add(headers);
            }

            if (streamAction != null)
            {
                var boundary = Guid.NewGuid().ToString("N");
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                var boundaryBytes = Encoding.ASCII.GetBytes(boundary);
                using (var body = new MemoryStream())
                {
                    streamAction(body, boundaryBytes);
                    Write(body, DASHES, boundaryBytes, DASHES, CRLF);
                    request.ContentLength = body.Length;
                    using (var requestStream = request.GetRequestStream())
                    {
                        body.Position = 0;
                        body.CopyTo(requestStream);
                    }
                }
            }

            using (var response = (HttpWebResponse)request.GetResponseNoException())
            {
                long chunkSize;
                return new UploadResponse(
                    response.StatusCode,
                    response.Headers[HttpResponseHeader.ETag],
                    response.Headers["Range"],
                    long.TryParse(response.Headers[CHUNK_SIZE_HEADER], NumberStyles.None, CultureInfo.InvariantCulture, out chunkSize) ? chunkSize : (long?)null,
                    response.GetStorageNodeGuid(),
                    response.Headers[WebErrorException.DORDALOR_TRANSACTION_ID],
                    response.GetBody());
            }
        }

        /// <summary>
        /// Writes one form part: the boundary, the part's name, a blank line, the value and a line
        /// end.
        /// </summary>
        public void WriteFormPair(Stream stream, byte[] boundary, string name, string value)
        {
            Write(stream, DASHES, boundary, CRLF,
                Encoding.UTF8.GetBytes("Content-Disposition: form-data; name=\"" + name + "\""), CRLF, CRLF,
                Encoding.UTF8.GetBytes(value ?? string.Empty), CRLF);
        }

        internal static void Write(Stream stream, params byte[][] pieces)
        {
            foreach (var piece in pieces)
            {
                stream.Write(piece, 0, piece.Length);
            }
        }
    }
}
