/*
 * Hosts a file-locking dialog around a LockFileDialogViewModel and ties the view model's lifetime
 * to the window. The view model is initialized when the window finishes initializing and
 * uninitialized when it closes, and its CloseRequested event closes the window.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;

namespace Dordalor.Client.UI.WPF.View.FileLocking
{
    public partial class LockFileWindow : Window
    {
        private readonly LockFileDialogViewModel viewModel;
        
        /// <summary>
        /// The view model is stored before InitializeComponent because OnInitialized runs during
        /// that call and uses it; a null argument throws at once.
        /// </summary>
        public LockFileWindow(LockFileDialogViewModel lockFileDialogViewModel)
        {
            viewModel = lockFileDialogViewModel ?? throw new ArgumentNullException(nameof(lockFileDialogViewModel));
            InitializeComponent();
            DataContext = viewModel;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            viewModel.Initialize();

            viewModel.CloseRequested += Close;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Detaching before Uninitialize means a close request raised during cleanup cannot
            // reach the already closed window.
            viewModel.CloseRequested -= Close;
            viewModel.Uninitialize();

            base.OnClosed(e);
        }
    }
}
