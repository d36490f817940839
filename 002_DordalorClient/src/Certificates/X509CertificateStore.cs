/*
 * Searches the current user's personal certificate store for certificates matching a caller-chosen
 * criterion, opening the store on each call and closing it in finally even when the search throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Dordalor.Client.Certificates
{
    public class X509CertificateStore : IX509CertificateStore
    {
        public IEnumerable<X509Certificate2> Find(X509FindType findType, object findValue)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

            try
            {
                store.Open(OpenFlags.OpenExistingOnly);

                // Passing true keeps only certificates that pass validation, so an invalid match
                // is left out.
                return store.Certificates.Find(findType, findValue, true).Cast<X509Certificate2>();
            }
            finally
            {
                store.Close();
                store.Dispose();
            }
        }
    }
}
