/*
 * Opens the sync status window, or restores and activates the one already open, so each presenter
 * has at most one. A single options object persists across windows, and Initialize resets it. On
 * opening, saved settings are imported into the options, and the sync status manager's download
 * and upload exclusions are applied on top. A view model over the manager, registry settings and
 * options then becomes the window's data context. On closing, the window and option state are
 * exported into the same settings object and stored back on the user settings.
 */
using System;
using System.Windows;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UserSettings;



namespace Dordalor.Client.UI.WPF.Presenters
{
    internal sealed class SyncStatusPresenter : ISyncStatusPresenter
    {
        private readonly ServiceLocator serviceLocator;
        private readonly UILocator uiLocator;
        /// <summary>
        /// This is shared by every window this presenter opens; Initialize resets it, and each
        /// opening imports saved settings into it.
        /// </summary>
        private readonly SyncStatusOptions syncStatusOptions = new SyncStatusOptions();
        private SyncStatusView syncStatusWindow;

        public SyncStatusPresenter(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            if (serviceLocator == null)
                throw new ArgumentNullException(nameof(serviceLocator));
            if (uiLocator == null)
                throw new ArgumentNullException(nameof(uiLocator));

            this.serviceLocator = serviceLocator;
            this.uiLocator = uiLocator;
        }

        public void Initialize()
        {
            this.syncStatusOptions.Reset();
        }

        public void ShowWindow()
        {
            var syncStatusWindow = this.syncStatusWindow;
            if (syncStatusWindow != null)
            {
                if (syncStatusWindow.WindowState == WindowState.Minimized)
                    syncStatusWindow.WindowState = WindowState.Normal;

                syncStatusWindow.Activate();
            }
            else
            {
                var settings = this.uiLocator.UserSettings.SyncStatusSettings;
                var syncStatusManager = this.serviceLocator.SyncStatus.SyncStatusManager;

                if (settings != null)
                    this.syncStatusOptions.Import(settings);
                else
                {
                    // On a first run there is nothing saved, so the current option values seed a
                    // new settings object that is later saved on close.
                    settings = new SyncStatusSettings();
                    this.syncStatusOptions.Export(settings);
                }

                // check if downloads/uploads are excluded by policy; after Import, which turns
                // the saved reasons back on (SyncStatusOptions.ApplyPolicy)
                this.syncStatusOptions.ApplyPolicy(SyncStatusItemOperation.Download, syncStatusManager.DownloadSyncIssueTypeExcluded);
                this.syncStatusOptions.ApplyPolicy(SyncStatusItemOperation.Upload, syncStatusManager.UploadSyncIssueTypeExcluded);

                // The DataContext must be an ActiveBindableObject, because the Loaded and Closed
                // handlers cast it to that type.
                syncStatusWindow = new SyncStatusView {
                    DataContext = new SyncStatusViewModel(this.uiLocator, this.serviceLocator.SyncStatus.SyncStatusManager, this.serviceLocator.Settings.RegistrySettings, this.syncStatusOptions)
                };
                syncStatusWindow.ImportSettings(settings);

                syncStatusWindow.Loaded += delegate { ((ActiveBindableObject) syncStatusWindow.DataContext).Initialize(); };
                syncStatusWindow.Closed += delegate
                {
                    ((ActiveBindableObject) syncStatusWindow.DataContext).Uninitialize();

                    // Exporting into the instance obtained at open time and then assigning it back
                    // means settings created on a first run are persisted on the first close.
                    syncStatusWindow.ExportSettings(settings);

                    this.syncStatusOptions.Export(settings);

                    this.uiLocator.UserSettings.SyncStatusSettings = settings;
                    // Clearing the field makes the next ShowWindow create a fresh window, rather
                    // than activating the closed one.
                    this.syncStatusWindow = null;
                };

                this.syncStatusWindow = syncStatusWindow;
                syncStatusWindow.Show();
            }
        }
    }
}
