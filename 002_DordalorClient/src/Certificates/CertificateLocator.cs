using System.Collections;
using Retlang.Channels;

namespace Dordalor.Client.Certificates
{
    /// <summary>
    /// The client certificate handling for storage endpoints that require one, and the channels
    /// that ask the user interface for a certificate.
    /// </summary>
    public class CertificateLocator
    {
        public ICertificateManager CertificateManager { get; set; }

        public IChannel<CertificateRequiredMessage> CertificateRequired { get; } = new Channel<CertificateRequiredMessage>();

        public IChannel<CertificateRequiredMessage> StorageEndpointCertificateFromUserRequired { get; } = new Channel<CertificateRequiredMessage>();

        public IChannel<CertificateRequiredMessage> StorageEndpointCertificateNotFound { get; } = new Channel<CertificateRequiredMessage>();

        public IEnumerable Objects
        {
            get
            {
                yield return this.CertificateManager;
            }
        }
    }
}
