/*
 * Opens a URL by passing it to Process.Start and logs a warning instead of throwing when that
 * fails, stripping the AuthToken value from the logged URL.
 */
using System;
using System.Diagnostics;
using log4net;

namespace Dordalor.Client.UI.WPF
{
    public class UrlLauncher : IUrlLauncher, IUIInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UrlLauncher));
        private UILocator uiLocator;

        public void Initialize(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
        }

        public void Launch(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url));
            }
            catch (Exception e)
            {
                // Initialize must have run first, because the redaction goes through the UI
                // locator's logger.
                log.Warn(string.Format("Could not open [{0}]", RemoveAuthTokenForLogging(url)), e);
            }
        }

        private string RemoveAuthTokenForLogging(string url)
        {
            return uiLocator.UILogger.RemoveSensitiveDataFromUrlForLogging(url, "AuthToken");
        }
    }
}
