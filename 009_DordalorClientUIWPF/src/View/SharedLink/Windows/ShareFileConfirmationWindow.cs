/*
 * Asks the user to confirm sharing a file, bound to an IConfirmationViewModel that closes the
 * window by raising RequestClose; the static factory only calls the view-model constructor.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for ShareFileConfirmationWindow.xaml
    /// </summary>
    public partial class ShareFileConfirmationWindow : Window
    {
        private readonly IConfirmationViewModel currentViewModel;

        public ShareFileConfirmationWindow()
        {
            this.InitializeComponent();
        }

        public ShareFileConfirmationWindow(IConfirmationViewModel viewModel) : this()
        {
            this.DataContext = viewModel;
            this.currentViewModel = viewModel;
            viewModel.RequestClose += this.WindowCloseRequested;
        }

        public static ShareFileConfirmationWindow CreateShareFileConfirmaitonWindow(IConfirmationViewModel viewModel)
        {
            return new ShareFileConfirmationWindow(viewModel);
        }

        /// <summary>
        /// Unsubscribes before closing, so the view model holds no handler into this window and a
        /// second RequestClose is not handled after the window has closed.
        /// </summary>
        private void WindowCloseRequested(object sender, EventArgs e)
        {
            if (this.currentViewModel != null)
            {
                this.currentViewModel.RequestClose -= this.WindowCloseRequested;
            }
            this.Close();
        }
    }
}
