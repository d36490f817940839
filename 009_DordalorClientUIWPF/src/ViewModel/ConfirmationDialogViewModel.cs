using System.Windows;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// A question shown in a DialogWindow: confirming gives true, cancelling false, closing null.
    /// </summary>
    public class ConfirmationDialogViewModel : BindableObject
    {
        public ConfirmationDialogViewModel(string message, string title, DialogButtonsType buttons = DialogButtonsType.OKCancel,
            ICommand learnMoreCommand = null, Window owner = null)
        {
            Message = message;
            Title = title;
            Buttons = buttons;
            LearnMoreCommand = learnMoreCommand;
            Owner = owner;
            switch (buttons)
            {
                case DialogButtonsType.YesNo:
                    ConfirmButtonText = "Yes";
                    CancelButtonText = "No";
                    break;
                case DialogButtonsType.NextCancel:
                    ConfirmButtonText = "Next";
                    CancelButtonText = "Cancel";
                    break;
                default:
                    ConfirmButtonText = "OK";
                    CancelButtonText = "Cancel";
                    break;
            }
        }

        /// <summary>
        /// A dialog with a header above the message and its own button texts; a missing text keeps
        /// the OK / Cancel default.
        /// </summary>
        public ConfirmationDialogViewModel(string title, string header, string message, string confirmButtonText, string cancelButtonText = null)
            : this(message, title)
        {
            Header = header;
            ConfirmButtonText = confirmButtonText ?? ConfirmButtonText;
            CancelButtonText = cancelButtonText ?? CancelButtonText;
        }

        public string Title { get; }

        public string Header { get; }

        public bool HasHeader => !string.IsNullOrEmpty(Header);

        public string Message { get; }

        public DialogButtonsType Buttons { get; }

        public string ConfirmButtonText { get; }

        public string CancelButtonText { get; }

        public ICommand LearnMoreCommand { get; }

        public bool HasLearnMore => LearnMoreCommand != null;

        public Window Owner { get; }

        /// <summary>
        /// False for a dialog shown without its icon.
        /// </summary>
        public bool DisplayIcon { get; set; } = true;
    }
}
