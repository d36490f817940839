using System.Security.Cryptography.X509Certificates;

namespace Dordalor.Client.Certificates
{
    /// <summary>
    /// Abstractizes ways to handle certificates inside requests
    /// </summary>
    public interface ICertificateWebRequest
    {
        /// <summary>
        /// Sets a certificate to a web request
        /// </summary>
        /// <param name="certificate"></param>
        void SetCertificate(X509Certificate2 certificate);
    }
}
