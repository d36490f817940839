using System;
using System.Threading.Tasks;
using System.Windows;
using log4net;
using Dordalor.Client.IO;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using ClientMessages = Dordalor.Client.Resources.Messages;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The settings window's model: the account, computer and storage used, the notification
    /// choices, the windows it opens, and unlinking this computer from the account.
    /// </summary>
    public class SettingsViewModel : BindableObject, ISettingsViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SettingsViewModel));

        private readonly ServiceLocator serviceLocator;
        private string storageUsed;
        private bool isOverQuota;

        public SettingsViewModel(UILocator uiLocator, ServiceLocator serviceLocator)
        {
            UILocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.serviceLocator = serviceLocator ?? throw new ArgumentNullException(nameof(serviceLocator));
            UnlinkAccountCommand = new RelayAsyncCommand<object>(_ => UnlinkAccount());
            // A failure here is only logged; the user isn't told.
            RefreshPolicy = new RelayCommand(_ => UILocator.RunInBackground(() => Try("Could not refresh the policy", () => serviceLocator.Sync.Session.UpdatePolicy())));
        }

        public UILocator UILocator { get; }

        private ISyncService SyncService => UILocator.SyncService;

        public string MachineName => UILocator.UISettings.Computer;

        public string Email => UILocator.UISettings.Email;

        public string StorageUsed
        {
            get { return storageUsed; }
            private set { SetValue(ref storageUsed, value); }
        }

        public bool IsOverQuota
        {
            get { return isOverQuota; }
            private set { SetValue(ref isOverQuota, value); }
        }

        public string Version => UILocator.UIApplication.Version?.ToString();

        public bool IsBusinessUser => serviceLocator.Settings.RegistrySettings.IsBusinessAccount;

        public bool HideDownloadNotifications
        {
            get { return UILocator.UISettings.HideDownloadNotifications; }
            set { UILocator.UISettings.HideDownloadNotifications = value; RaisePropertyChanged(); }
        }

        public bool HideSyncErrorNotifications
        {
            get { return UILocator.UISettings.HideSyncErrorNotifications; }
            // Stored and raised first, then published both to the UI and to the service's events,
            // so both sides see the new choice.
            set { UILocator.UISettings.HideSyncErrorNotifications = value; RaisePropertyChanged(); UILocator.UIEvents.HideSyncErrorNotifications_Changed.Publish(value); serviceLocator.Events.UISettingsChanged.Publish(new UISettingsChangedEventArgs(value)); }
        }

        public RelayAsyncCommand<object> UnlinkAccountCommand { get; }

        public RelayCommand RefreshPolicy { get; }

        public string UnlinkAccountWarning => Messages.Settings_UnlinkAccountWarning;

        public event EventHandler RequestCloseWindow;

        public void Initialize()
        {
        }

        /// <summary>
        /// The storage used comes from the service, off the UI thread; business accounts count
        /// previous versions and deleted files too.
        /// </summary>
        public void Shown()
        {
            // Try swallows a failed quota read, so StorageUsed stays as it was.
            UILocator.RunInBackground(() => Try("Could not read the quota", () =>
            {
                var quota = SyncService.GetQuota();
                string unit;
                var used = SizeUtil.AdjustToStorageFormat(quota.CalculateUserStorageBytes(IsBusinessUser), out unit);
                UILocator.Fiber.Enqueue(() =>
                {
                    // Two decimals in the current culture, for example 1.5 becomes "1.50" followed
                    // by the unit.
                    StorageUsed = string.Format("{0:0.00} {1}", used, unit);
                    // Both bound values are set together on the UI fiber.
                    IsOverQuota = quota.Over;
                });
            }));
        }

        public void OpenManageBandwidth(Window parentWindow)
        {
            var window = UILocator.CreateManageBandwidthWindow() as Window;
            window.Owner = parentWindow;
            window.ShowDialog();
        }

        public void OpenExcludedTypes(Window parentWindow)
        {
            var viewModel = UILocator.CreateFileTypeExclusionsViewModel();
            var window = UILocator.CreateFileTypeExclusionsWindow(viewModel);
            ((Window)window).Owner = parentWindow;
            // ShowDialog blocks until the window closes. Only then is its view model disposed.
            window.ShowDialog();
            (viewModel as IDisposable)?.Dispose();
        }

        public void GetHelp() => UILocator.GetHelp();

        public void SendFeedback() => UILocator.BrowseToFeedbackPage();

        public void SendLogFile() => UILocator.RunInBackground(UILocator.LogFilesManager.ArchiveAndSend);

        public void About() => UILocator.ShowAboutWindow();

        public void OnClose()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// After the user confirms, the service deletes this computer from the account; only then
        /// is it handled as an unlinked machine (settings and data reset, the program ends). When
        /// the service can't be reached the computer stays linked and the user is told.
        /// </summary>
        private async Task UnlinkAccount()
        {
            // A declined confirmation changes nothing.
            if (!UILocator.AskConfirmation(TitleMessages.WindowTitle_Unlinking, UnlinkAccountWarning))
            {
                return;
            }
            // Taken before the service call, so the message names the machine that was unlinked.
            var machineId = serviceLocator.Settings.RegistrySettings.MachineId;
            // The unlinking window is optional. When it is shown, the finally block closes it on
            // success and on failure alike.
            var closeUnlinkingWindow = UILocator.CreateUnlinkingWindow == null ? null : ShowUnlinkingWindow();
            try
            {
                // The service call runs off the UI thread while the unlinking window is shown.
                await Task.Run(() => SyncService.UnlinkAccount());
            }
            catch (Exception e)
            {
                log.Warn("Could not unlink the account", e);
                // Every failure is shown as the offline message. The computer stays linked and the
                // settings window stays open.
                UILocator.ShowMessageWindow(ClientMessages.UsrMsg_OfflineNetworkConnection, TitleMessages.WindowTitle_Unlinking);
                return;
            }
            finally
            {
                closeUnlinkingWindow?.Invoke();
            }
            // The settings window closes before the unlinked-machine message is published.
            RequestCloseWindow?.Invoke(this, EventArgs.Empty);
            serviceLocator.Events.InvalidMachineMessage.Publish(new InvalidMachineMessage(machineId));
        }

        private Action ShowUnlinkingWindow()
        {
            var window = UILocator.CreateUnlinkingWindow();
            window.Show();
            return window.Close;
        }

        /// <summary>
        /// Logs and swallows any exception, so the background work never throws into
        /// RunInBackground.
        /// </summary>
        private static void Try(string failure, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                log.Warn(failure, e);
            }
        }
    }
}
