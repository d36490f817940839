/*
 * Update prompt view model contract. It has mandatory and cancel flags, update URLs, an upgrade
 * call that takes a completion callback and a second-attempt flag, and close handling.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.View;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IUpdateAvailableVM
    {
        bool Mandatory { get; }
        bool CanCancel { get; }
        string UpdateUrl { get; }
        string MandatoryUrl { get;}
        void DoUpgrade(Action completeAction, bool secondAttempt);
        void WarnUserOnClose(Window window);
        bool CanUserUpgrade { get; }

        event Action Close;

        void EnqueueClose();
    }
}
