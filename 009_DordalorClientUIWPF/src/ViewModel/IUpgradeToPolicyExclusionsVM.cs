/*
 * Dialog view model contract with two commands, ViewDetails and LearnMore, plus a settable
 * callback that the owner assigns.
 */
using System;
using Dordalor.Client.UI.WPF.Helpers;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IUpgradeToPolicyExclusionsVM
    {
        RelayCommand<Object> ViewDetails { get; }

        RelayCommand<Object> LearnMore { get; }

        /// <summary>
        /// Callback that closes the dialog
        /// </summary>
        Action CloseCallback { get; set; }
    }
}
