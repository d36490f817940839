using System;
using System.IO;
using System.Net;
using Dordalor.Client.Hash;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download
{
    /// <summary>
    /// One ranged GET of a file's content from its storage endpoint, made like the other storage
    /// endpoint requests (WebServiceClientRequestAdapter): the endpoint-scoped session token when
    /// the endpoint holds one, the storage endpoint token when the endpoint asks for storage
    /// authentication, and a Range from start (to end when given). The response's length and
    /// status come back; the reply names no hash or storage node here, so both come back null.
    /// </summary>
    public class DownloadRequestAdapter : WebServiceClientRequestAdapter, IDownloadRequestAdapter, IInitializable
    {
        public TimeSpan Timeout { get; set; } = DEFAULT_REQUEST_TIMEOUT;

        public Stream GetStream(string url, StorageEndpoint storageEndpoint, string storageEndpointToken, long start, long? end, bool keepAlive,
            out long? contentLength, out HttpStatusCode status, out Sha256Hash? hash, out string storageNodeGuid)
        {
            var request = CreateRequest(HttpMethods.GET, url);
            request.KeepAlive = keepAlive;
            request.Timeout = (int)Timeout.TotalMilliseconds;
            request.ReadWriteTimeout = (int)Timeout.TotalMilliseconds;
            if (storageEndpoint.SecureSessionToken != null)
            {
                request.Headers.Add(Constants.X_SESSIONTOKEN, Constants.BEARER + storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow());
            }
            if (storageEndpoint.RequiresStorageAuthentication && storageEndpointToken != null)
            {
                request.Headers[StorageEndpointWebServicesRequestAdapter.DORDALOR_STORAGE_TOKEN] = storageEndpointToken;
            }
            if (end.HasValue)
            {
                request.AddRange(start, end.Value);
            }
            else if (start > 0)
            {
                request.AddRange(start);
            }

            var response = (HttpWebResponse)request.GetResponseNoException();
            status = response.StatusCode;
            contentLength = response.ContentLength >= 0 ? response.ContentLength : (long?)null;
            hash = null;
            storageNodeGuid = null;
            return response.GetResponseStream();
        }
    }
}
