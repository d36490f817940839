/*
 * Shows an alert window bound to the supplied view model. The OK button closes it, and when the
 * view model allows it the help button opens HelpUrl through Process.Start and then closes.
 */
using System.Diagnostics;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interaction logic for CanNotMapSyncPointsAlertWindow.xaml
    /// </summary>
    public partial class CanNotMapSyncPointsAlertWindow : ICanNotMapSyncPointsAlertWindow
    {
        public CanNotMapSyncPointsAlertWindow(ICanNotMapSyncPointsAlertVM canNotMapSyncPointsAlertVM)
        {
            // The DataContext is set before InitializeComponent, so the bindings created during
            // XAML loading already see the view model.
            this.DataContext = canNotMapSyncPointsAlertVM;
            InitializeComponent();

            // When ShowHelpButton is false, helpButton gets no handler and clicking it does
            // nothing.
            if (canNotMapSyncPointsAlertVM.ShowHelpButton)
            {
                helpButton.Click += (s, e) =>
                {
                    Process.Start(canNotMapSyncPointsAlertVM.HelpUrl);
                    this.Close();
                };
            }
            
            okButton.Click += (s, e) => Close();
        }

        /// <summary>
        /// The explicit interface member sends interface callers to the non-modal Window.Show.
        /// </summary>
        void ICanNotMapSyncPointsAlertWindow.Show()
        {
            Show();
        }
    }
}
