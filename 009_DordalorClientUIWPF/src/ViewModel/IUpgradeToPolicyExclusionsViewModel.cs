/*
 * Exposes ViewDetails and LearnMore commands that take object parameters, and a settable close
 * callback.
 */
using Dordalor.Client.UI.WPF.Framework;
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IUpgradeToPolicyExclusionsViewModel
    {
        RelayCommand<object> ViewDetails { get; }

        RelayCommand<object> LearnMore { get; }

        Action CloseCallback { get; set; }
    }
}
