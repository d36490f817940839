/*
 * Settings window view model. It has separate Initialize, Shown and OnClose entry points. Account,
 * machine, storage and version details are read-only strings. The two notification toggles can be
 * set. Commands and methods cover unlinking, policy refresh, help, feedback, log sending, about
 * and two sub-dialogs.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    using Framework;

    public interface ISettingsViewModel : IDisposable
    {
        void Initialize();

        void Shown();

        UILocator UILocator { get; }
        string MachineName { get; }
        string Email { get; }
        string StorageUsed { get; }

        bool IsOverQuota { get; }

        RelayAsyncCommand<object> UnlinkAccountCommand { get; }

        event EventHandler RequestCloseWindow;

        /// <summary>
        /// Both openers take a WPF Window named parentWindow.
        /// </summary>
        void OpenManageBandwidth(System.Windows.Window parentWindow);
        void OpenExcludedTypes(System.Windows.Window parentWindow);
        void GetHelp();
        void SendFeedback();
        void SendLogFile();
        void About();

        string Version { get; }

        bool IsBusinessUser { get; }

        void OnClose();
        bool HideDownloadNotifications { get; set; }
        bool HideSyncErrorNotifications { get; set; }

        RelayCommand RefreshPolicy { get; }

        string UnlinkAccountWarning { get; }
    }
}
