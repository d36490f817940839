/*
 * Dialog data: a title, display text and a RequestClose event.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IErrorDialogViewModel
    {
        string Title { get; }
        string DisplayText { get; }

        
        event EventHandler RequestClose;
    }
}
