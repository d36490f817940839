/*
 * Sign-in view model. Register and RegisterStorageEndPoint take SSOParameters, and Navigate hands
 * the view a Uri. ParseUri returns a bool for a Uri the view passes in. Results come back as
 * events carrying a Token or an Exception.
 */
using System;

using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ISsoViewModel
    {
        void Register(string email, SSOParameters ssoParameters);
        void RegisterStorageEndPoint(string machineId, SSOParameters ssoParameters);
        event EventHandler<EventArgs<Uri>> Navigate;
        bool ParseUri(Uri uri);
        event EventHandler<EventArgs<Token>> Completed;
        event EventHandler UsePassword;
        event EventHandler<EventArgs<Exception>> TooManyPasswordFailures;
        event EventHandler<EventArgs<Exception>> Aborted;
        event Action<bool> IsVisibleChanged;
        bool TryLoginSilently { get; }
    }
}
