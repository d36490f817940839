/*
 * Classifies a WebException as an SSL connection failure. That means either a secure channel
 * failure, or a receive failure while a client certificate is attached. One overload checks a raw
 * HttpWebRequest and the other checks a storage endpoint adapter.
 */
using System.Net;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public static class WebExceptionExtension
    {
        public static bool IsSSLConnectionError(this WebException webException, HttpWebRequest request)
        {
            // A ReceiveFailure counts only when certificates are present.
            return (webException.Status == WebExceptionStatus.SecureChannelFailure ||
                    (request.ClientCertificates.Count > 0 &&
                     webException.Status == WebExceptionStatus.ReceiveFailure));
        }

        public static bool IsSSLConnectionError(this WebException webException, IStorageEndpointWebServicesRequestAdapter requestAdapter)
        {
            return (webException.Status == WebExceptionStatus.SecureChannelFailure ||
                    (requestAdapter.HasClientCertificate &&
                     webException.Status == WebExceptionStatus.ReceiveFailure));
        }
    }
}
