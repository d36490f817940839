/*
 * Wraps one request to a storage endpoint, with setters for the body length and credentials, a
 * request stream, and two ways to obtain a response.
 */
using System;
using System.IO;
using Dordalor.Client.Certificates;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The adapter is disposable, so its owner must dispose it after use.
    /// </summary>
    public interface IStorageEndpointWebServicesRequestAdapter : IDisposable
    {
        Uri RequestUri { get; }
        bool HasClientCertificate { get; }
        ICertificateWebRequest CertificateRequest { get; }
        void SetLength(long length);
        void SetPassword(string password);
        void SetRefreshToken(string refreshToken);
        void SetStorageEndpointToken(string storageEndpointToken);
        Stream GetRequestStream();
        IStorageEndpointWebServicesResponse GetResponseNoException();
        IStorageEndpointWebServicesResponse GetResponseSafeException();
    }
}
