/*
 * Opens the manage-folders window, or restores and activates the one already open, so each
 * presenter has at most one. On opening, saved user settings seed a long-lived options object, or
 * fresh settings are filled from the options' current values. The window's Closed handler writes
 * the window's and the options' state back into that same settings object and stores it on the
 * user settings. It then clears the window reference.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.View.ManageFolders;
using Dordalor.Client.UI.WPF.ViewModel.ManageFolders;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.UI.WPF.Presenters
{
    internal sealed class ManageFoldersPresenter : IManageFoldersPresenter
    {
        private readonly UILocator uiLocator;
        private readonly ManageFoldersOptions manageFoldersOptions;
        private ManageFoldersWindow manageFoldersWindow;

        public ManageFoldersPresenter(UILocator uiLocator)
        {
            if (uiLocator == null)
                throw new ArgumentNullException(nameof(uiLocator));
            this.uiLocator = uiLocator;
            // The options object outlives each window, so a reopened window starts from the values
            // the previous one left.
            this.manageFoldersOptions = new ManageFoldersOptions();
        }

        public void ShowWindow()
        {
            var window = this.manageFoldersWindow;
            if (window != null)
            {
                if (window.WindowState == WindowState.Minimized)
                    window.WindowState = WindowState.Normal;

                window.Activate();
            }
            else
            {
                // When nothing is saved, a new settings object is filled from the current option
                // values, so the window imports it the same way in both cases.
                var settings = this.uiLocator.UserSettings.ManageFoldersSettings;
                if (settings != null)
                    this.manageFoldersOptions.Import(settings);
                else
                {
                    settings = new ManageFoldersSettings();
                    this.manageFoldersOptions.Export(settings);
                }

                window = new ManageFoldersWindow(new ManageFoldersViewModel(this.uiLocator, this.manageFoldersOptions));
                window.ImportSettings(settings);

                // Initialize on Loaded and Uninitialize on Closed tie the view model's active
                // period to the window's lifetime.
                window.Loaded += delegate { ((ActiveBindableObject) window.DataContext).Initialize(); };
                window.Closed += delegate
                {
                    ((ActiveBindableObject) window.DataContext).Uninitialize();

                    window.ExportSettings(settings);
                    this.manageFoldersOptions.Export(settings);

                    this.uiLocator.UserSettings.ManageFoldersSettings = settings;
                    // Clearing the field makes the next ShowWindow build a new window instead of
                    // activating the closed one.
                    this.manageFoldersWindow = null;
                };

                this.manageFoldersWindow = window;
                window.Show();
            }
        }
    }
}
