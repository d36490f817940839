using System.Linq;
using Dordalor.Client.Certificates;
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// How a certificate selection for a storage endpoint ended.
    /// </summary>
    public enum CertificateSelectionResult
    {
        UserSetCertificate,
        UserCancelled,
        SilentFailOnMissingCertificate,
    }

    /// <summary>
    /// Base of the handlers that get a client certificate for a storage endpoint: the subclass
    /// says how the certificate is picked.
    /// </summary>
    public abstract class StorageEndpointCertificateBaseHandler
    {
        protected readonly ServiceLocator serviceLocator;
        protected readonly ICertificateManager certificateManager;

        protected StorageEndpointCertificateBaseHandler(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.certificateManager = serviceLocator.Certificate.CertificateManager;
        }

        protected abstract CertificateSelectionResult GetCertificateFromStorage(StorageEndpoint storageEndpoint, SyncPoint syncPoint, UserNotificationMode userNotificationMode);

        /// <summary>
        /// Asks for a certificate for the endpoint on behalf of its first sync point.
        /// </summary>
        public CertificateSelectionResult SelectCertificate(StorageEndpoint storageEndpoint, UserNotificationMode userNotificationMode)
        {
            var syncPoint = this.serviceLocator.Sync.SyncPointSet.FirstOrDefault(sp => sp.StorageEndpointId == storageEndpoint.Id);
            if (syncPoint == null)
            {
                return CertificateSelectionResult.SilentFailOnMissingCertificate;
            }

            return this.GetCertificateFromStorage(storageEndpoint, syncPoint, userNotificationMode);
        }
    }
}
