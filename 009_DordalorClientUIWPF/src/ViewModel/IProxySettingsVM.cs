/*
 * View model contract for proxy settings: a read-only address and port, an editable username, a
 * proxy-availability flag and a request to close the window.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IProxySettingsVM : IDisposable
    {
        bool ProxyAvailable { get; }
        
        string Address { get; }
        
        int Port { get; }

        string Username { get; set; }

        /// <summary>
        /// The password has no string property; it is read through one delegate and supplied
        /// through a set-only one.
        /// </summary>
        Func<string> GetPasswordDelegate { get; }
        Func<string> SetPasswordDelegate { set; } 

        bool ProxyCredentialsAvailable { get; }
        
        void OpenInternetOptions();
        
        void ApplyProxyCredentials();

        event EventHandler RequestCloseWindow;
    }
}
