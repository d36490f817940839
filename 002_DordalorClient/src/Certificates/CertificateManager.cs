using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using log4net;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Certificates
{
    /// <summary>
    /// Finds the client certificates that storage endpoints requiring one ask for, in the user's
    /// personal store, and puts them on the endpoint's requests. A certificate found is kept by
    /// thumbprint until a request made with it fails. When an endpoint's certificate cannot be
    /// found the user interface is asked for one.
    /// </summary>
    public class CertificateManager : ICertificateManager, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CertificateManager));

        /// <summary>
        /// The extended key usage of certificates meant for client authentication.
        /// </summary>
        public const string CLIENT_AUTHENTICATION_OID = "1.3.6.1.5.5.7.3.2";

        private readonly IX509CertificateStore store;
        private readonly Dictionary<string, X509Certificate2> certificatesByThumbprint = new Dictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
        private ServiceLocator serviceLocator;

        public CertificateManager()
            : this(new X509CertificateStore())
        {
        }

        public CertificateManager(IX509CertificateStore store)
        {
            this.store = store;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // The user interface is asked only when the endpoint's certificate is still not at hand.
            serviceLocator.Certificate.CertificateRequired.SubscribeOnProducerThreads(message =>
            {
                if (message.StorageEndpoint.CertificateRequired && !ValidateStorageEndpointCertificate(message.StorageEndpoint, message.StorageEndpoint.CertificateThumbprint))
                    serviceLocator.Certificate.StorageEndpointCertificateFromUserRequired.Publish(message);
            });
        }

        public X509Certificate2 GetCertificateByThumbprint(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint))
                return null;
            lock (certificatesByThumbprint)
            {
                X509Certificate2 certificate;
                if (certificatesByThumbprint.TryGetValue(thumbprint, out certificate))
                    return certificate;
                certificate = FindInStore(thumbprint);
                if (certificate != null)
                    certificatesByThumbprint[thumbprint] = certificate;
                return certificate;
            }
        }

        private X509Certificate2 FindInStore(string thumbprint)
        {
            try
            {
                return store.Find(X509FindType.FindByThumbprint, thumbprint).FirstOrDefault();
            }
            catch (Exception e) when (e is System.Security.Cryptography.CryptographicException || e is InvalidOperationException)
            {
                log.Warn("The personal certificate store could not be read", e);
                return null;
            }
        }

        /// <summary>
        /// True when the request carries what the endpoint needs: nothing for an endpoint that
        /// requires no certificate, else its certificate. False when that certificate is missing;
        /// the user interface is then told.
        /// </summary>
        public bool SetCertificateForRequest(StorageEndpoint endpoint, ICertificateWebRequest request)
        {
            if (endpoint.CertificateRequirementStatus != CertificateAuthenticationStatus.Required)
                return true;
            var certificate = GetCertificateByThumbprint(endpoint.CertificateThumbprint);
            if (certificate == null)
            {
                log.WarnFormat("No certificate {0} for storage endpoint {1}", endpoint.CertificateThumbprint, endpoint.Name);
                serviceLocator?.Certificate.StorageEndpointCertificateNotFound.Publish(new CertificateRequiredMessage(endpoint, null));
                return false;
            }
            request.SetCertificate(certificate);
            return true;
        }

        public void SetCertificateForRequest(X509Certificate2 certificate, ICertificateWebRequest request)
        {
            request.SetCertificate(certificate);
        }

        public IEnumerable<X509Certificate2> GetAvailableCertificates()
        {
            try
            {
                return store.Find(X509FindType.FindByApplicationPolicy, CLIENT_AUTHENTICATION_OID).ToList();
            }
            catch (Exception e) when (e is System.Security.Cryptography.CryptographicException || e is InvalidOperationException)
            {
                log.Warn("The personal certificate store could not be read", e);
                return Enumerable.Empty<X509Certificate2>();
            }
        }

        /// <summary>
        /// True when the endpoint needs no certificate or its certificate is at hand; otherwise the
        /// user interface is asked for one, in the given notification mode.
        /// </summary>
        public bool TrySetCertificateAutomatically(StorageEndpoint storageEndpoint, SyncPoint syncPoint, UserNotificationMode userNotificationMode = UserNotificationMode.Once)
        {
            if (storageEndpoint.CertificateRequirementStatus != CertificateAuthenticationStatus.Required)
                return true;
            if (ValidateStorageEndpointCertificate(storageEndpoint, storageEndpoint.CertificateThumbprint))
                return true;
            serviceLocator?.Certificate.CertificateRequired.Publish(new CertificateRequiredMessage(storageEndpoint, syncPoint, userNotificationMode));
            return false;
        }

        /// <summary>
        /// True when the certificate is in the store and within its validity period.
        /// </summary>
        public bool ValidateStorageEndpointCertificate(StorageEndpoint storageEndpoint, string certificateThumbprint, bool bypassMemoryCache = false)
        {
            var certificate = bypassMemoryCache ? FindInStore(certificateThumbprint) : GetCertificateByThumbprint(certificateThumbprint);
            if (certificate == null)
                return false;
            var now = DateTime.Now;
            return certificate.NotBefore <= now && now <= certificate.NotAfter;
        }

        /// <summary>
        /// After a failed request the kept certificate is dropped, so the next request looks in the
        /// store again.
        /// </summary>
        public void ResetCertificateCheckHandle(bool hadSuccessfulResult, string certificateThumbprint)
        {
            if (hadSuccessfulResult || string.IsNullOrEmpty(certificateThumbprint))
                return;
            lock (certificatesByThumbprint)
                certificatesByThumbprint.Remove(certificateThumbprint);
        }
    }
}
