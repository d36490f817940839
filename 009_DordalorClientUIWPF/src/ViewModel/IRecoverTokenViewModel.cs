/*
 * Credentials view model that adds a MachineMapped event and an awaitable UserClosed that returns
 * a bool.
 */
using System;
using System.Threading.Tasks;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IRecoverTokenViewModel : ICredentialsViewModel
    {
        event Action MachineMapped;

        Task<bool> UserClosed();
    }
}
