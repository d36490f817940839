using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Shows a message to the user, with a help button (the view model's HelpCommand) that opens
    /// the message's help page where it has one.
    /// </summary>
    public partial class MessageWindow : Window, IMessageWindow
    {
        private readonly IMessageViewModel viewModel;

        public MessageWindow(IMessageViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            helpButton.Visibility = viewModel.ShowHelpButton ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
