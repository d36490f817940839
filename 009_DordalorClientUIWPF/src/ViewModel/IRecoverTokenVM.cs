/*
 * Credentials view model contract that adds a MachineMapped event and a UserClosed query.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IRecoverTokenVM : ICredentialsVM
    {
        event Action MachineMapped;
        bool UserClosed();
    }
}
