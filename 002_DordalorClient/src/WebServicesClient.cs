/*
 * Decorates a wrapped web services client so that calls pass through WrapCall, which clears the
 * remembered error on success. When a WebException arrives without a response, it builds a
 * diagnostic message from the exception chain and three proxy lookups against the orchestration
 * layer host. The exception is then rethrown. Initialize must run before any such failure, because
 * that path reads the server URLs and settings captured there.
 */
namespace Dordalor.Client
{
    using System;
    using System.Linq;
    using System.Net;

    using log4net;

    using Dordalor.Client.Sync;

    public class WebServicesClient : WebServicesClientWrapper
    {
        #region Fields

        private ISettings settings;
        private IServerUrls serverUrls;
        private static readonly ILog log = LogManager.GetLogger(typeof(WebServicesClient));
        /// <summary>
        /// Holds the last logged message; it is reset to null on success, so the same failure after
        /// a success gets logged again.
        /// </summary>
        private string lastError;
        #endregion Fields

        #region Constructors (1)

        public WebServicesClient(IWebServicesClient wrapped)
            : base(wrapped)
        {
        }

        #endregion Constructors (1)

        #region Methods

        public override void Initialize(ServiceLocator serviceLocator)
        {
            this.settings = serviceLocator.Settings.RegistrySettings;
            this.serverUrls = serviceLocator.ServerUrls;
            base.Initialize(serviceLocator);
        }

        protected override T WrapCall<T>(Func<T> func)
        {
            try
            {
                var result = func();
                this.lastError = null;
                return result;
            }
            catch (WebException e)
            {
                // Only failures with no response get this annotation; errors that carry a response
                // are rethrown without logging.
                if (e.Response == null)
                {
                    // could not get response - display exception and information on proxy
                    var exceptions =
                        e.Flatten<Exception>(ex => ex.InnerException)
                        .Select(exception => String.Format(@"{0}: {1}", exception.GetType(), exception.Message))
                        .ToArray();

                    var msg = String.Format("Could not communicate with Dordalor: {0}", string.Join("; ", exceptions));

                    var url = this.serverUrls.GlobalOrchestrationLayerUrl;
                    var siteUri = new Uri(url);
                    siteUri = new Uri(siteUri.Scheme + "://" + siteUri.Host);
                    // Each proxy lookup has its own try block, so a failing lookup appends its
                    // exception text and the remaining lookups still run.
                    try
                    {
                        var proxy = WebRequest.GetSystemWebProxy();
                        msg += string.Format("; Webrequest.GetSystemWebProxy: {0}", proxy.GetProxy(siteUri).AbsoluteUri);
                    }
                    catch (Exception ex)
                    {
                        msg += string.Format("; Webrequest.GetSystemWebProxy: {0}: {1}", ex.GetType(), ex.Message);
                    }

                    try
                    {
                        var proxy = WebRequest.DefaultWebProxy;
                        if (proxy != null)
                        {
                            msg += string.Format("; WebRequest.DefaultWebProxy: {0}", proxy.GetProxy(siteUri).AbsoluteUri);
                        }
                        else
                        {
                            msg += string.Format("; WebRequest.DefaultWebProxy == null");
                        }
                    }
                    catch (Exception ex)
                    {
                        msg += string.Format("; WebRequest.DefaultWebProxy: {0}: {1}", ex.GetType(), ex.Message);
                    }

                    try
                    {
                        var proxy = WebRequest.Create(url).Proxy;
                        msg += string.Format("; WebRequest.Create(\"{1}\").Proxy: {0}", proxy.GetProxy(siteUri).AbsoluteUri, url);
                    }
                    catch (Exception ex)
                    {
                        msg += string.Format("; WebRequest.Create(\"url\").Proxy: {0}: {1}", ex.GetType(), ex.Message);
                    }

                    // Repeated identical failures are logged only once until the message changes.
                    if (this.lastError != msg)
                    {
                        log.Warn(msg);
                        this.lastError = msg;
                    }

                    var registrySettings = this.settings as RegistrySettings;
                    // When the registry setting asks for it, the default proxy is replaced with
                    // the current system proxy so later requests use up-to-date proxy settings.
                    if (registrySettings != null && registrySettings.ProxyForceUpdateDefaultWebProxy)
                    {
                        // try to set this immediatelly after since the current WebException might be hiding
                        WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                    }
                }

                // A bare throw rethrows the original exception with its stack trace, whichever
                // branch ran.
                throw;
            }
        }
        #endregion Methods
    }
}
