using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The window shown while Windows shuts down before sync has finished (003 Module's
    /// ShowShutdownConfirmation gives it the shutdown block reason); it closes when its view model
    /// asks. The view model holds what it needs of the UI locator.
    /// </summary>
    public partial class ShutdownView : Window
    {
        public ShutdownView(IErrorDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            EventHandler close = (s, e) => Close();
            viewModel.RequestClose += close;
            Closed += (s, e) => viewModel.RequestClose -= close;
        }

        public static ShutdownView CreateShutdownConfirmaitonWindow(IErrorDialogViewModel viewModel, UILocator uiLocator)
        {
            return new ShutdownView(viewModel);
        }
    }
}
