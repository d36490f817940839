using System;

namespace Dordalor.Client
{
    /// <summary>
    /// Interface to get proxy data. Instance of this should be injected when underlying appllication asks for it.
    /// </summary>
    public interface IProxySettings
    {
        /// <summary>
        /// Returns a value indicating whether a proxy data exists in the underlying environment.
        /// </summary>
        /// <returns>true if proxy data exists otherwise, false.</returns>
        bool IsProxyAvailable { get;  }

        /// <summary>
        /// Returns proxy host's address and port.
        /// Params:
        ///     address - Proxy host's address.
        ///     port - Proxy host's port.
        /// </summary>
        /// <returns>true if proxy host name and port can be retrieved successfully, otherwise false.</returns>
        bool GetProxySettings(out string address, out int port);

        /// <summary>
        /// Returns proxy URI
        /// </summary>
        Uri GetProxyUri();
    } 
}
