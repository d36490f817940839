using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

using Dordalor.Client.Sync;

namespace Dordalor.Client.Certificates
{
    /// <summary>
    /// Chooses, validates and attaches client certificates for requests to storage endpoints.
    /// </summary>
    public interface ICertificateManager
    {
        /// <summary>
        /// Looks up one certificate by its thumbprint string.
        /// </summary>
        X509Certificate2 GetCertificateByThumbprint(string thumbprint);

        /// <summary>
        /// The boolean result reports whether a certificate could be set for this endpoint's
        /// request.
        /// </summary>
        bool SetCertificateForRequest(StorageEndpoint endpoint, ICertificateWebRequest request);

        /// <summary>
        /// Attaches a certificate that the caller has already chosen, with no lookup by endpoint.
        /// </summary>
        void SetCertificateForRequest(X509Certificate2 certificate, ICertificateWebRequest request);

        /// <summary>
        /// Returns an enumeration of available certificates
        /// </summary>
        /// <returns></returns>
        IEnumerable<X509Certificate2> GetAvailableCertificates();

        /// <summary>
        /// Tries to set a certificate found by automatic process using both command line and settings
        /// </summary>
        /// <param name="storageEndpoint">Storage endpoint used for checking errors</param>
        /// <param name="syncPoint">SyncPoint used for checking errors</param>
        /// <param name="userNotificationMode">Determines if user should be notified</param>
        /// <returns></returns>
        bool TrySetCertificateAutomatically(StorageEndpoint storageEndpoint, SyncPoint syncPoint, UserNotificationMode userNotificationMode = UserNotificationMode.Once);


        /// <summary>
        /// Checks the authenticity of the storage endpoint certificate given its thumbprint. 
        /// </summary>
        /// <param name="storageEndpoint">The storage endpoint.</param>
        /// <param name="certificateThumbprint">The certificate thumbprint.</param>
        /// <param name="bypassMemoryCache">if set to <c>true</c> [bypass memory cache].</param>
        /// <returns></returns>
        bool ValidateStorageEndpointCertificate(StorageEndpoint storageEndpoint, string certificateThumbprint, bool bypassMemoryCache = false);

        /// <summary>
        /// Updates any established account-level context values indicating that a successful storage node check has completed that is keyed on the specified certificate.
        /// </summary>
        /// <param name="hadSuccessfulResult">Indicates if the storage node returned a successful result</param>
        /// <param name="certificateThumbprint">The certificate used when contacting the storage node</param>
        void ResetCertificateCheckHandle(bool hadSuccessfulResult, string certificateThumbprint);
    }
}
