/*
 * Shows a dialog saying that file sharing is not allowed, bound to an IErrorDialogViewModel. The
 * view model closes the window by raising RequestClose, and the static factory only wraps the
 * view-model constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for FileSharingForbiddenWindow.xaml
    /// </summary>
    public partial class FileSharingForbiddenWindow : Window
    {
        private readonly IErrorDialogViewModel currentViewModel;

        public FileSharingForbiddenWindow()
        {
            this.InitializeComponent();
        }

        public FileSharingForbiddenWindow(IErrorDialogViewModel viewModel) : this()
        {
            this.DataContext = viewModel;
            this.currentViewModel = viewModel;
            viewModel.RequestClose += this.WindowCloseRequested;
        }

        public static FileSharingForbiddenWindow CreateFileSharingForbiddenWindow(IErrorDialogViewModel viewModel)
        {
            return new FileSharingForbiddenWindow(viewModel);
        }

        /// <summary>
        /// Removes itself from RequestClose before closing, so a repeated request from the same
        /// view model is not handled by this already closed window.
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
