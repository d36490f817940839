/*
 * Single sign-on view model contract. Register starts with an email and SSO parameters. The
 * Navigate event carries a Uri for the view to load, and ParseUri takes a Uri and returns a bool.
 * Results arrive as events: Completed with a Token, UsePassword, TooManyPasswordFailures or
 * Aborted.
 */
using System;
using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ISSOVM
    {
        void Register(string email, SSOParameters ssoParameters);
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
