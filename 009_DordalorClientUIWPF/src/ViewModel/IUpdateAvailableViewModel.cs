/*
 * The state and actions behind an update prompt: whether it is mandatory or cancelable, its URLs,
 * starting the upgrade with a completion callback, and requesting a close.
 */
using System;
using System.Windows;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IUpdateAvailableViewModel
    {
        bool Mandatory { get; }
        bool CanCancel { get; }
        string UpdateUrl { get; }
        string MandatoryUrl { get;  }
        void DoUpgrade(Action completeAction, bool secondAttempt);
        void WarnUserOnClose(Window window);
        bool CanUserUpgrade { get; }
        event Action Close;
        void EnqueueClose();
    }
}
