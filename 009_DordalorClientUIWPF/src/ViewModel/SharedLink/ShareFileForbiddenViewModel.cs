using System;
using System.IO;
using Dordalor.Client.Resources;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    /// <summary>
    /// The dialog telling that a file's DLP or antivirus scan forbids sharing it
    /// (UILocator.ShowFileShareForbiddenDialog); its title and text name the scans that refused
    /// it and their results. 003's Module and FileSharingForbiddenWindow use it.
    /// </summary>
    public class ShareFileForbiddenViewModel : IErrorDialogViewModel
    {
        public ShareFileForbiddenViewModel(string path, PolicyProtectionStatusResult scanResult)
        {
            var name = Path.GetFileName(path);
            if (scanResult.IsDlpProtected && scanResult.IsAvsProtected)
            {
                Title = TitleMessages.FileIsDlpAndAvsProtectedTitle;
                DisplayText = string.Format(Messages.FileIsDlpAndAvsProtectedNotification, name, scanResult.DlpScanResult, scanResult.AvsScanResult);
            }
            else if (scanResult.IsAvsProtected)
            {
                Title = TitleMessages.FileIsAvsProtectedTitle;
                DisplayText = string.Format(Messages.FileIsAvsProtectedNotification, name, scanResult.AvsScanResult);
            }
            else
            {
                Title = TitleMessages.FileIsDlpProtectedTitle;
                DisplayText = string.Format(Messages.FileIsDlpProtectedNotification, name, scanResult.DlpScanResult);
            }
            CloseCommand = new RelayCommand<object>(_ => RequestClose?.Invoke(this, EventArgs.Empty));
        }

        public string Title { get; }
        public string DisplayText { get; }
        public RelayCommand<object> CloseCommand { get; }
        public event EventHandler RequestClose;
    }
}
