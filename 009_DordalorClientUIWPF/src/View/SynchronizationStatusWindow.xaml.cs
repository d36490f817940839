/*
 * The window is reused rather than rebuilt: Display subscribes the view model, refreshes it and
 * shows the window at full opacity, and HideWindow hides it, resets opacity and unsubscribes, so
 * each Display is paired with a later hide. Fading runs in two stages: the DispatcherTimer waits,
 * then a DoubleAnimation takes Opacity to zero. Mouse entry, Display and hiding all cancel both
 * stages through ResetOpacity. Deactivation, the view model's HideRequested (queued onto the
 * window's dispatcher) and a user close outside shutdown all end in HideWindow.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The status window the tray icon opens: sync state, progress, recently changed files and the
    /// main actions. It can fade away on its own (ActivateMainFaderTimer) and hides rather than
    /// closes, since it stays the application's main window.
    /// </summary>
    public partial class SynchronizationStatusWindow : Window, ISynchronizationStatusWindow
    {
        private readonly IStatusViewModel viewModel;
        /// <summary>
        /// One timer serves every fade request; the tick stops it, so it fires once per
        /// ActivateMainFaderTimer call.
        /// </summary>
        private readonly DispatcherTimer faderTimer = new DispatcherTimer();
        /// <summary>
        /// Kept from ActivateMainFaderTimer until the tick builds the animation with it.
        /// </summary>
        private TimeSpan fadeLength;

        public SynchronizationStatusWindow(IStatusViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.HideRequested += (sender, e) => Dispatcher.BeginInvoke(new Action(HideWindow));
            faderTimer.Tick += OnFaderTimerTick;
        }

        public void Display()
        {
            viewModel.Subscribe();
            viewModel.UpdateProperties();
            ResetOpacity();
            Show();
            Activate();
        }

        public void ActivateMainFaderTimer(TimeSpan waitForFade, TimeSpan fadeLength)
        {
            this.fadeLength = fadeLength;
            // Stopping first restarts the wait: two calls of 3 s made 1 s apart fade 3 s after the
            // second call.
            faderTimer.Stop();
            faderTimer.Interval = waitForFade;
            faderTimer.Start();
        }

        public void ShowRecentFiles()
        {
            recentFilesListBox.Focus();
        }

        public void ResetOpacity()
        {
            faderTimer.Stop();
            // Passing null removes the running animation; without it the animated value would keep
            // overriding the Opacity set next.
            BeginAnimation(OpacityProperty, null);
            Opacity = 1;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The user is looking at it: it no longer fades.
            ResetOpacity();
            base.OnMouseEnter(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closing by the user only hides it; it is closed for good when the application ends.
            var application = System.Windows.Application.Current;
            // Closing is cancelled only for the application's main window while the dispatcher is
            // not shutting down; otherwise the close goes ahead.
            if (application != null && application.MainWindow == this && !application.Dispatcher.HasShutdownStarted)
            {
                e.Cancel = true;
                HideWindow();
            }
            base.OnClosing(e);
        }

        private void OnFaderTimerTick(object sender, EventArgs e)
        {
            faderTimer.Stop();
            // With no From value the fade starts at the current opacity and reaches 0 after
            // fadeLength.
            var fade = new DoubleAnimation(0, new Duration(fadeLength));
            fade.Completed += (s, args) =>
            {
                // Only a fade that was not reset in the meantime hides the window.
                if (Opacity == 0)
                {
                    HideWindow();
                }
            };
            BeginAnimation(OpacityProperty, fade);
        }

        private void HideWindow()
        {
            faderTimer.Stop();
            Hide();
            // Hidden windows are left fully opaque, with timer and animation cleared.
            ResetOpacity();
            viewModel.Unsubscribe();
        }

        private void OnDeactivated(object sender, EventArgs e)
        {
            HideWindow();
        }

        private void OnOpenFolderClick(object sender, RoutedEventArgs e) => viewModel.OpenFolder();

        private void OnBrowseOnlineClick(object sender, RoutedEventArgs e) => viewModel.BrowseOnline();

        private void OnPauseResumeClick(object sender, RoutedEventArgs e) => viewModel.PauseResume();

        private void OnManageFoldersClick(object sender, RoutedEventArgs e) => viewModel.OpenManageFolder();

        private void OnSettingsClick(object sender, RoutedEventArgs e) => viewModel.OpenSettings();

        private void OnExitClick(object sender, RoutedEventArgs e) => viewModel.Exit();

        private void OnSyncErrorsClick(object sender, RoutedEventArgs e) => viewModel.ShowSyncErrors();

        private void OnRecentFileDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The selected item's string form is taken as the address; with nothing selected it is
            // null and nothing is opened.
            var uri = recentFilesListBox.SelectedItem?.ToString();
            if (!string.IsNullOrEmpty(uri))
            {
                viewModel.Navigate(uri);
            }
        }
    }
}
