using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dordalor.Client.Certificates
{
    /// <summary>
    /// Abstractizes a certificate store.
    /// </summary>
    public interface IX509CertificateStore
    {
        /// <summary>
        /// Searches for the specified certificate in the store
        /// </summary>
        /// <param name="findType">Indicates which field to use when searching</param>
        /// <param name="findValue">The lookup value</param>
        /// <returns></returns>
        IEnumerable<X509Certificate2> Find(X509FindType findType, object findValue);
    }
}
