/*
 * Hosts the setup wizard. The view model raises NavigateTo with a registration step, and the
 * window passes that step back to it with a callback that loads the resulting page into
 * SetupFrame, then closes itself once the step is Done. The wizard starts on load with the view
 * model's initial step, closing goes through the view model so it can cancel, and the view model
 * is disposed after the window closes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Setup;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for SetupWindow.xaml
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    public partial class SetupWindow
    {
        private readonly ISetupViewModel setupViewModel;

        public SetupWindow(ISetupViewModel setupViewModel)
        {
            // Null is rejected before InitializeComponent, so the later subscription and
            // DataContext never see a missing view model.
            this.setupViewModel = setupViewModel ?? throw new System.ArgumentNullException(nameof(setupViewModel));
            this.InitializeComponent();
            this.DataContext = this.setupViewModel;
            this.setupViewModel.NavigateTo += this.ProcessState;
        }

        protected override void OnClosed(System.EventArgs e)
        {
            setupViewModel.Dispose();
            base.OnClosed(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The view model sees the event first and may set Cancel before the base handler
            // raises Closing.
            setupViewModel.HandleClosingWindow(e);
            base.OnClosing(e);
        }

        private void ProcessState(object sender, EventArgs<RegistrationStep> e)
        {
            // Navigation runs before the Done check, so the final step is still processed even
            // though the window then closes.
            setupViewModel.ProcessState(e.Item, source => SetupFrame.Navigate(source));
            var step = e.Item;
            if (step == RegistrationStep.Done)
            {
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
            this.setupViewModel.Start(this.setupViewModel.InitialStep);
        }

        private void PlaceWindowAtCenterOfScreen()
        {
            double w = SystemParameters.PrimaryScreenWidth;
            double h = SystemParameters.PrimaryScreenHeight;
            double x = this.Width;
            double y = this.Height;
            // Centres the window on the primary screen; for example, an 800-wide window on a
            // 1920-wide screen gets Left = 960 - 400 = 560.
            this.Left = w / 2 - x / 2;
            this.Top = h / 2 - y / 2;
        }

        private void Window_StateChanged(object sender, System.EventArgs e)
        {
            if (sender is Window && (sender as Window).WindowState == WindowState.Normal)
            {
                (sender as Window).ShowInTaskbar = true;
                PlaceWindowAtCenterOfScreen();
            }

            // The window is hidden from the taskbar only while silent login is on; restoring it to
            // Normal shows it in the taskbar again and recentres it.
            if ((sender as Window) != null && (sender as Window).WindowState == WindowState.Minimized && this.setupViewModel.TryLoginSilently)
            {
                (sender as Window).ShowInTaskbar = false;
            }
        }
    }
}
