/*
 * Disposable settings view model contract. It exposes account details: machine name, email,
 * storage used, an over-quota flag, the version and a business-user flag. It also has an unlink
 * command, methods that open related dialogs or help actions, two settable flags that hide
 * notifications, and a request to close the window.
 */
using System;
using Dordalor.Client.UI.WPF.Helpers;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ISettingsVM : IDisposable
    {
        UILocator UiLocator { get; }

        string MachineName { get; }
        string Email { get; }
        string StorageUsed { get; }
        bool IsOverQuota { get; }
        RelayCommand<Object> UnlinkAccountCommand { get; }
        
        event EventHandler RequestCloseWindow;
        
        void OpenManageBandwidth();

        void OpenExcludedTypes();

        bool IsProsySettingsVisible { get; }

        void OpenProxySettings();

        void GetHelp();

        void SendFeedback();

        void SendLogFile();

        void About();

        string Version { get; }

        bool IsBusinessUser { get; }

        bool HideDownloadNotifications { get; set; }
        bool HideSyncErrorNotifications { get; set; }
    }
}
