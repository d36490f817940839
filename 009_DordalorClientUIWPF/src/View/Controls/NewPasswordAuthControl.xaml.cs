/*
 * Collects a new password and its confirmation for storage endpoint authentication, wired to the
 * view model passed in. The view model pulls both passwords through delegates, and focus handlers
 * show the requirements panel and pass validation results to ValidationHelper.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for NewPasswordAuthControl.xaml
    /// </summary>
    public partial class NewPasswordAuthControl : UserControl
    {
        public NewPasswordAuthControl()
        {
            this.InitializeComponent();
        }

        public NewPasswordAuthControl(IStorageEndpointAuthViewModel storageEndpointAuthViewModel)
        {
            this.InitializeComponent();

            this.DataContext = storageEndpointAuthViewModel;

            // PasswordBox.Password cannot be data-bound, so the view model reads both values on
            // demand through these delegates.
            storageEndpointAuthViewModel.PasswordDelegate = () => this.passwordBox.Password;
            storageEndpointAuthViewModel.ConfirmPasswordDelegate = () => this.confirmPasswordBox.Password;

            this.hyperlinkNavigatePasswordHelp.RequestNavigate += (s, e) =>
            {
                storageEndpointAuthViewModel.Navigate(e.Uri.AbsoluteUri);
            };

            // Entering the confirm box passes true; leaving it passes false only when the
            // passwords differ, so a matching pair keeps the state set on entry.
            this.confirmPasswordBox.GotFocus += (sender, e) =>
            {
                ValidationHelper.ValidateField(this.confirmPasswordBox, true);
            };

            this.confirmPasswordBox.LostFocus += (sender, e) =>
            {
                if (this.passwordBox.Password != this.confirmPasswordBox.Password)
                {
                    ValidationHelper.ValidateField(this.confirmPasswordBox, false);
                }
            };
            this.passwordBox.GotFocus += (sender, e) =>
            {
                ValidationHelper.ValidateField(this.passwordBox, true);
                this.passwordRequirementsControl.Visibility = Visibility.Visible;
            };

            // With an empty password nothing is validated and the panel hides. Failing
            // requirements flag the password box and keep the panel visible; passing ones with a
            // mismatch flag the confirm box instead, such as a valid password with the confirm box
            // still empty.
            this.passwordBox.LostFocus += (sender, e) =>
            {
                var requirementsValid = true;
                if (this.passwordBox.Password.Length > 0)
                {
                    if (!storageEndpointAuthViewModel.PasswordRequirements.IsValid)
                    {
                        ValidationHelper.ValidateField(this.passwordBox, false);
                        requirementsValid = false;
                    }
                    else if (this.passwordBox.Password != this.confirmPasswordBox.Password)
                    {
                        ValidationHelper.ValidateField(this.confirmPasswordBox, false);
                    }
                }

                if (requirementsValid)
                {
                    this.passwordRequirementsControl.Visibility = Visibility.Hidden;
                }
            };

            // Re-validating on every change keeps PasswordRequirements.IsValid current for the
            // LostFocus check above.
            this.passwordBox.PasswordChanged += (semder, e) =>
            {
                storageEndpointAuthViewModel.PasswordRequirements.Validate();
            };
        }
    }
}
