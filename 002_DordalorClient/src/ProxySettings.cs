/*
 * Finds the system proxy for the client's server address and reports its host and port. The
 * destination is the global orchestration layer URL when set, otherwise the fallback service URL.
 * A proxy counts as present only when WebRequest.DefaultWebProxy returns a URI different from the
 * destination, because GetProxy returns the destination itself for direct or bypassed addresses.
 * LogProxySettings runs the same lookup for one request's URI and passes the result to the base
 * logger.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using log4net;

namespace Dordalor.Client
{
    public class ProxySettings : BaseProxySettings, IProxySettings
    {
        private readonly IServerUrls serverUrls;
        private static readonly ILog log = LogManager.GetLogger(typeof(ProxySettings));

        public ProxySettings(IServerUrls serverUrls)
        {
            this.serverUrls = serverUrls;
        }

        public bool GetProxySettings(out string proxyAddress, out int proxyPort)
        {
            // Both outputs are reset first, so they read null and 0 whenever the method returns
            // false.
            proxyAddress = null;
            proxyPort = 0;

            Uri proxyUri = GetProxyUri();
            if (proxyUri != null)
            {
                proxyAddress = proxyUri.Host;
                proxyPort = proxyUri.Port;

                return true;
            }
            return false;
        }

        public Uri GetProxyUri()
        {
            Uri destination;
            if (!string.IsNullOrEmpty(serverUrls.GlobalOrchestrationLayerUrl))
            {
                destination = new Uri(serverUrls.GlobalOrchestrationLayerUrl);
            }
            else
            {
                // The Uri constructor throws on a null or malformed fallback URL. The exception
                // reaches callers, including IsProxyAvailable.
                destination = new Uri(serverUrls.FallbackServiceBaseUrl);
            }

            return GetProxyUri(destination);
        }

        private static Uri GetProxyUri(Uri destinationUri)
        {
            if (WebRequest.DefaultWebProxy != null)
            {
                var systemProxyUri = WebRequest.DefaultWebProxy.GetProxy(destinationUri);
                if (systemProxyUri != destinationUri)
                {
                    return systemProxyUri;
                }
            }

            return null;
        }
        
        /// <summary>
        /// The lookup is recomputed on every read; nothing is cached.
        /// </summary>
        public bool IsProxyAvailable
        {
            get
            {
                string proxyAddress = null;
                int proxyPort = 0;

                return GetProxySettings(out proxyAddress, out proxyPort);
            }
        }

        public static void LogProxySettings(HttpWebRequest request)
        {
            string proxyAddress = null;
            int proxyPort = 0;

            Uri destinationUri = request.RequestUri;
            Uri proxyUri = GetProxyUri(destinationUri);
            if (proxyUri != null)
            {
                proxyAddress = proxyUri.Host;
                proxyPort = proxyUri.Port;
            }

            // When no proxy applies, the base logger receives a null address and port 0.
            BaseProxySettings.LogProxySettings(log, proxyAddress, proxyPort, destinationUri.OriginalString);
        }
    }
}
