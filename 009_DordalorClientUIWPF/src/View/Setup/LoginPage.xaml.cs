/*
 * Code-behind for the login page: the credentials view model becomes the DataContext and receives
 * every user action. The password is never bound; the view model gets a delegate that returns the
 * password box's SecurePassword each time it is called. Typing in a field clears its errors,
 * leaving a field validates it, and the two links call view model actions.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Logic for LoginPage.xaml
    /// </summary>
    public partial class LoginPage : Page
    {
        private readonly ICredentialsViewModel credentialsViewModel;

        public LoginPage(ICredentialsViewModel credentialsViewModel)
        {
            this.credentialsViewModel = credentialsViewModel;
            this.InitializeComponent();
            this.DataContext = this.credentialsViewModel;
            this.Loaded += this.OnPageLoaded;
            credentialsViewModel.PasswordDelegate = () => passwordBox.SecurePassword;

            emailTextBox.TextChanged += OnEmailChanged;
            passwordBox.PasswordChanged += OnPasswordChanged;

            this.emailTextBox.LostFocus += (sender, args) => { this.credentialsViewModel.ValidateEmail(); };
            this.passwordBox.LostFocus += (sender, args) => { this.credentialsViewModel.ValidatePassword(); };
            this.haveNotAccountLink.Click += (sender, args) => { this.credentialsViewModel.HaveNotAccount(); };
            this.resetPasswordLink.Click += (sender, args) => { this.credentialsViewModel.ResetPassword(); };
        }

        /// <summary>
        /// Errors are cleared on each keystroke and rebuilt only on LostFocus, so no stale message
        /// stays while the user edits.
        /// </summary>
        private void OnEmailChanged(object sender, RoutedEventArgs e)
        {
            credentialsViewModel.ClearEmailErrors();
            credentialsViewModel.ClearCustomDataErrors();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            credentialsViewModel.ClearPasswordErrors();
            credentialsViewModel.ClearCustomDataErrors();
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            this.emailTextBox.Focus();
            // Start and length both equal the text length, which puts the caret at the end with
            // nothing selected; null text gives 0.
            this.emailTextBox.Select(emailTextBox.Text?.Length ?? 0, emailTextBox.Text?.Length ?? 0);
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            this.credentialsViewModel.Login();
        }
    }
}
