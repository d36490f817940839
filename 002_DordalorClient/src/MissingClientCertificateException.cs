using System;
using System.Net;

namespace Dordalor.Client
{
    /// <summary>
    /// A request failed in the TLS handshake: the server asks for a client certificate that the
    /// request does not carry, or refused the one it carried.
    /// </summary>
    public class MissingClientCertificateException : Exception
    {
        public MissingClientCertificateException(WebException inner)
            : base("The request failed for want of a valid client certificate", inner)
        {
        }
    }
}
