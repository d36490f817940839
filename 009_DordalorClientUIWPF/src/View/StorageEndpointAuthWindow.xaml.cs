using System;
using System.Windows;
using Dordalor.Client.UI.WPF.View.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Authenticates the user to a storage vault: it shows the password, confirmation code or new
    /// password step the view model switches to, and closes when the view model is done.
    /// ShowDialog returns true once the user is authenticated.
    /// </summary>
    public partial class StorageEndpointAuthWindow : Window, IStorageEndpointAuthWindow
    {
        private readonly IStorageEndpointAuthViewModel viewModel;

        public StorageEndpointAuthWindow(UILocator uiLocator, IStorageEndpointAuthViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            authContent.Content = new PasswordAuthControl(viewModel);
            viewModel.SwitchToPasswordAuthControl += OnSwitchToPassword;
            viewModel.SwitchToConfirmationCodeAuthControl += OnSwitchToConfirmationCode;
            viewModel.SwitchToNewPasswordControl += OnSwitchToNewPassword;
            viewModel.Close += OnViewModelClose;
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.SwitchToPasswordAuthControl -= OnSwitchToPassword;
            viewModel.SwitchToConfirmationCodeAuthControl -= OnSwitchToConfirmationCode;
            viewModel.SwitchToNewPasswordControl -= OnSwitchToNewPassword;
            viewModel.Close -= OnViewModelClose;
            base.OnClosed(e);
        }

        private void OnSwitchToPassword(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => authContent.Content = new PasswordAuthControl(viewModel)));
        }

        private void OnSwitchToConfirmationCode(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => authContent.Content = new ConfirmationCodeAuthControl(viewModel)));
        }

        private void OnSwitchToNewPassword(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => authContent.Content = new NewPasswordAuthControl(viewModel)));
        }

        private void OnViewModelClose(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // DialogResult can be set only on a window shown with ShowDialog.
                if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                {
                    DialogResult = viewModel.SuccessfullyAuthenticated;
                }
                else
                {
                    Close();
                }
            }));
        }
    }
}
