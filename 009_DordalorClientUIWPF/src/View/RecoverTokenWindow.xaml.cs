using System;
using System.ComponentModel;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Asks for the password again once the machine's credentials have expired; it closes when the
    /// machine is mapped again, or when the user closes it and the view model lets it go.
    /// </summary>
    public partial class RecoverTokenWindow : Window, IRecoverTokenWindow
    {
        private readonly IRecoverTokenViewModel viewModel;
        private bool closeAllowed;

        public RecoverTokenWindow(IRecoverTokenViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.PasswordDelegate = () => passwordBox.SecurePassword;
            viewModel.MachineMapped += OnMachineMapped;
            passwordBox.PasswordChanged += (sender, e) => viewModel.ClearPasswordErrors();
        }

        protected override async void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (closeAllowed)
            {
                return;
            }

            // The view model decides (asynchronously) whether the user may leave without logging in.
            e.Cancel = true;
            if (await viewModel.UserClosed())
            {
                closeAllowed = true;
                Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.MachineMapped -= OnMachineMapped;
            base.OnClosed(e);
        }

        private void OnMachineMapped()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                closeAllowed = true;
                Close();
            }));
        }

        private void OnLoginClick(object sender, RoutedEventArgs e)
        {
            viewModel.Login();
        }
    }
}
