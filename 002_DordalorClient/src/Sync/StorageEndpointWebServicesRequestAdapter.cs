using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using log4net;
using Dordalor.Client.Certificates;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// One JSON request to a storage endpoint: the session token goes in the session token header,
    /// the storage password, refresh token and storage endpoint token in their own headers, a
    /// client certificate through CertificateRequest.
    /// </summary>
    public class StorageEndpointWebServicesRequestAdapter : WebServiceClientRequestAdapter, IStorageEndpointWebServicesRequestAdapter
    {
        public const string DORDALOR_STORAGE_TOKEN = "Dordalor-Storage-Token";

        private readonly HttpWebRequest request;
        private StorageEndpointWebServicesResponse response;

        public StorageEndpointWebServicesRequestAdapter(ServiceLocator serviceLocator, StorageEndpoint storageEndpoint, string method, string url, string token, TimeSpan? timeout = null)
        {
            Initialize(serviceLocator);
            contentType = RequestContentType.JSON;
            request = CreateRequest(method, url);
            // HttpWebRequest.Timeout is in milliseconds; for example 30 seconds gives 30000. The
            // int cast holds spans up to about 24.8 days.
            request.Timeout = (int)(timeout ?? DEFAULT_REQUEST_TIMEOUT).TotalMilliseconds;
            if (token != null)
            {
                // The value is BEARER followed by the token; with a null token no session header
                // is sent.
                request.Headers.Add(Constants.X_SESSIONTOKEN, Constants.BEARER + token);
            }

            StorageEndpoint = storageEndpoint;
            CertificateRequest = new CertificateWebRequest(request);
        }

        public StorageEndpoint StorageEndpoint { get; }

        public Uri RequestUri => request.RequestUri;

        public bool HasClientCertificate => request.ClientCertificates.Count > 0;

        public ICertificateWebRequest CertificateRequest { get; }

        public void SetLength(long length)
        {
            // HttpWebRequest accepts ContentLength only before the request stream is opened.
            request.ContentLength = length;
        }

        public void SetPassword(string password)
        {
            // The indexer replaces any earlier value, so calling this twice still sends one
            // header.
            request.Headers[HttpHeaders.DORDALOR_STORAGE_PASSWORD] = password;
        }

        public void SetRefreshToken(string refreshToken)
        {
            request.Headers[HttpHeaders.DORDALOR_STORAGE_REFRESH_TOKEN] = refreshToken;
        }

        public void SetStorageEndpointToken(string storageEndpointToken)
        {
            request.Headers[DORDALOR_STORAGE_TOKEN] = storageEndpointToken;
        }

        public Stream GetRequestStream()
        {
            return request.GetRequestStream();
        }

        public IStorageEndpointWebServicesResponse GetResponseNoException()
        {
            // The wrapper is kept so that Dispose can close it; when this is called again, the
            // field holds only the latest response.
            return response = new StorageEndpointWebServicesResponse((HttpWebResponse)request.GetResponseNoException());
        }

        public IStorageEndpointWebServicesResponse GetResponseSafeException()
        {
            return response = new StorageEndpointWebServicesResponse((HttpWebResponse)request.GetResponseSafeException());
        }

        public void Dispose()
        {
            // Null until a response has been fetched; the request itself holds nothing to release.
            response?.Dispose();
        }

        private class CertificateWebRequest : ICertificateWebRequest
        {
            private readonly HttpWebRequest request;

            public CertificateWebRequest(HttpWebRequest request)
            {
                this.request = request;
            }

            public void SetCertificate(X509Certificate2 certificate)
            {
                // Clearing first makes sure at most one certificate is ever sent, so calling this
                // again swaps the certificate rather than adding a second one.
                request.ClientCertificates.Clear();
                request.ClientCertificates.Add(certificate);
            }
        }

        /// <summary>
        /// The body is read once; Log writes the body read before, if any.
        /// </summary>
        private class StorageEndpointWebServicesResponse : IStorageEndpointWebServicesResponse
        {
            private readonly HttpWebResponse response;
            private string body;

            public StorageEndpointWebServicesResponse(HttpWebResponse response)
            {
                this.response = response;
            }

            public Uri ResponseUri => response.ResponseUri;

            public HttpStatusCode StatusCode => response.StatusCode;

            public Stream GetResponseStream()
            {
                return response.GetResponseStream();
            }

            public string GetBody()
            {
                // The body is cached after the first read, so later calls and Log return the same
                // text.
                return body ?? (body = response.GetBody());
            }

            public void Log(ILog log, string message)
            {
                log.WarnFormat("{0}: {1} answered {2} ({3}) {4}", message, ResponseUri, (int)StatusCode, StatusCode, body);
            }

            public void Dispose()
            {
                response.Dispose();
            }
        }
    }
}
