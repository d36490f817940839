using System;
using log4net;
using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The single sign-on page's flow: Register (or RegisterStorageEndPoint) sends the browser to
    /// the sign-on start address; ParseUri reads each address the browser goes to and ends the
    /// flow on the success address (the token from its argument), the error address (the error
    /// from its argument) or the "not supported" clause (the user signs in with a password).
    /// </summary>
    public class SsoViewModel : ISsoViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SsoViewModel));
        private readonly UILocator uiLocator;
        private SSOParameters parameters;
        private bool finished;

        public SsoViewModel(UILocator uiLocator, bool tryLoginSilently)
        {
            this.uiLocator = uiLocator;
            TryLoginSilently = tryLoginSilently;
        }

        public bool TryLoginSilently { get; }

        public event EventHandler<EventArgs<Uri>> Navigate;
        public event EventHandler<EventArgs<Token>> Completed;
        public event EventHandler UsePassword;
        public event EventHandler<EventArgs<Exception>> TooManyPasswordFailures;
        public event EventHandler<EventArgs<Exception>> Aborted;
        public event Action<bool> IsVisibleChanged;

        /// <summary>
        /// A silent attempt starts with the page hidden.
        /// </summary>
        public void Register(string email, SSOParameters ssoParameters)
        {
            Start(ssoParameters, ssoParameters.StartUrl + "sso&email=" + Uri.EscapeDataString(email ?? string.Empty));
        }

        public void RegisterStorageEndPoint(string machineId, SSOParameters ssoParameters)
        {
            var separator = ssoParameters.StartUrl.Contains("?") ? "&" : "?";
            Start(ssoParameters, ssoParameters.StartUrl + separator + "machineId=" + Uri.EscapeDataString(machineId ?? string.Empty));
        }

        private void Start(SSOParameters ssoParameters, string startUrl)
        {
            parameters = ssoParameters;
            finished = false;
            IsVisibleChanged?.Invoke(!TryLoginSilently);
            Navigate?.Invoke(this, new EventArgs<Uri>(new Uri(startUrl)));
        }

        public bool ParseUri(Uri uri)
        {
            if (parameters == null || finished)
            {
                return finished;
            }
            var address = uri.OriginalString;
            if (!string.IsNullOrEmpty(parameters.SsoNotSupportedClause) && address.Contains(parameters.SsoNotSupportedClause))
            {
                finished = true;
                UsePassword?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (!string.IsNullOrEmpty(parameters.ErrorPath) && address.Contains(parameters.ErrorPath))
            {
                finished = true;
                var error = new Exception(GetArgument(address, parameters.ErrorArgName) ?? address);
                log.Warn("Single sign-on failed", error);
                Aborted?.Invoke(this, new EventArgs<Exception>(error));
                return true;
            }
            if (!string.IsNullOrEmpty(parameters.SuccessPath) && address.Contains(parameters.SuccessPath))
            {
                finished = true;
                var tokenId = GetArgument(address, parameters.TokenArgName);
                if (string.IsNullOrEmpty(tokenId))
                {
                    Aborted?.Invoke(this, new EventArgs<Exception>(new Exception("The sign-on ended without a token")));
                }
                else
                {
                    Completed?.Invoke(this, new EventArgs<Token>(new Token { Id = tokenId }));
                }
                return true;
            }
            // The sign-on page wants the user: a silent attempt shows it.
            if (TryLoginSilently)
            {
                IsVisibleChanged?.Invoke(true);
            }
            return false;
        }

        /// <summary>
        /// The value after argName (for example "&amp;u=") up to the next '&amp;', decoded; null
        /// when the address lacks it.
        /// </summary>
        private static string GetArgument(string address, string argName)
        {
            if (string.IsNullOrEmpty(argName))
            {
                return null;
            }
            var start = address.IndexOf(argName, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            start += argName.Length;
            var end = address.IndexOf('&', start);
            return Uri.UnescapeDataString(end < 0 ? address.Substring(start) : address.Substring(start, end - start));
        }
    }
}
