using System.IO;
using Dordalor.Client.Resources;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    /// <summary>
    /// Asks whether to share a file that its DLP or antivirus scan warns about
    /// (UILocator.ShowShareFileConfirmation); ConfirmationResult is true only once the user
    /// confirms. 003's Module and ShareFileConfirmationWindow use it.
    /// </summary>
    public class ShareFileConfirmationViewModel : IConfirmationViewModel
    {
        public ShareFileConfirmationViewModel(string path, PolicyProtectionStatusResult scanResult)
        {
            var name = Path.GetFileName(path);
            // Both warnings together get their own title and one message that carries both scan
            // results.
            if (scanResult.IsDlpWarn && scanResult.IsAvsWarn)
            {
                Title = TitleMessages.FileIsPolicyAvsAndDlpProtected_WarningTitle;
                DisplayText = string.Format(Messages.FileIsDlpAndAvsProtected_WarningNotification, name, scanResult.DlpScanResult, scanResult.AvsScanResult);
            }
            else
            {
                Title = TitleMessages.FileIsPolicyProtected_WarningTitle;
                // Reached when at most one flag is set; if neither is set, the DLP message is
                // still the one shown.
                DisplayText = scanResult.IsAvsWarn
                    ? string.Format(Messages.FileIsAvsProtected_WarningNotification, name, scanResult.AvsScanResult)
                    : string.Format(Messages.FileIsDlpProtected_WarningNotification, name, scanResult.DlpScanResult);
            }
            ConfirmCommand = new RelayCommand<object>(_ => Close(true));
            CancelCommand = new RelayCommand<object>(_ => Close(false));
        }

        public string Title { get; }
        public string DisplayText { get; }
        /// <summary>
        /// Stays false unless ConfirmCommand runs, so a window closed any other way reads as
        /// declined.
        /// </summary>
        public bool ConfirmationResult { get; private set; }
        public RelayCommand<object> ConfirmCommand { get; }
        public RelayCommand<object> CancelCommand { get; }
        public event System.EventHandler RequestClose;

        private void Close(bool confirmed)
        {
            // Set before RequestClose fires so handlers read the final answer.
            ConfirmationResult = confirmed;
            RequestClose?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
