using log4net;

namespace Dordalor.Client
{
    /// <summary>
    /// What the proxy settings classes share: logging which proxy a destination goes through.
    /// </summary>
    public abstract class BaseProxySettings
    {
        protected static void LogProxySettings(ILog log, string proxyAddress, int proxyPort, string destination)
        {
            if (proxyAddress == null)
            {
                log.InfoFormat("No proxy for {0}.", destination);
            }
            else
            {
                log.InfoFormat("Proxy {0}:{1} for {2}.", proxyAddress, proxyPort, destination);
            }
        }
    }
}
