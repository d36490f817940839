/*
 * Defines proxy access: an availability flag, a settable username and password, an
 * address-and-port lookup, and a credential step.
 */
namespace Dordalor.Client.Windows
{
    public interface IProxySettings
    {
        bool IsProxyAvailable { get; }

        string Username { get; set; }

        string Password { get; set; }

        bool GetProxySettings(out string address, out int port);

        void ApplyCredentials();
    }
}
