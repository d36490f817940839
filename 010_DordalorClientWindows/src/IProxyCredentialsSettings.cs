/*
 * Declares settable proxy username and password strings for an implementing class.
 */
namespace Dordalor.Client.Windows
{
    public interface IProxyCredentialsSettings
    {
        string ProxyUsername { get; set; }

        string ProxyPassword { get; set; }
    }
}
