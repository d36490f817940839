using System;
using System.Windows;
using System.Windows.Navigation;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// The single sign-on page in a browser: the view model says where to go and reads each
    /// address the browser navigates to; the window closes when the sign-on completes, is aborted
    /// or the user chooses a password instead.
    /// </summary>
    public partial class SSOWindow : Window, ISSOWindow
    {
        private readonly ISsoViewModel viewModel;

        public SSOWindow(ISsoViewModel viewModel, string title)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            Title = title;
            viewModel.Navigate += OnNavigate;
            viewModel.Completed += OnCompleted;
            viewModel.UsePassword += OnFinished;
            viewModel.Aborted += OnAborted;
            viewModel.TooManyPasswordFailures += OnAborted;
            viewModel.IsVisibleChanged += OnIsVisibleChanged;
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Navigate -= OnNavigate;
            viewModel.Completed -= OnCompleted;
            viewModel.UsePassword -= OnFinished;
            viewModel.Aborted -= OnAborted;
            viewModel.TooManyPasswordFailures -= OnAborted;
            viewModel.IsVisibleChanged -= OnIsVisibleChanged;
            base.OnClosed(e);
        }

        private void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Once the view model has read what it needs from the address the browser stops.
            if (e.Uri != null && viewModel.ParseUri(e.Uri))
            {
                e.Cancel = true;
            }
        }

        private void OnNavigate(object sender, EventArgs<Uri> e)
        {
            Dispatcher.BeginInvoke(new Action(() => browser.Navigate(e.Item)));
        }

        private void OnCompleted(object sender, EventArgs<Rest.Token> e)
        {
            Finish(true);
        }

        private void OnFinished(object sender, EventArgs e)
        {
            Finish(false);
        }

        private void OnAborted(object sender, EventArgs<Exception> e)
        {
            Finish(false);
        }

        private void OnIsVisibleChanged(bool isVisible)
        {
            Dispatcher.BeginInvoke(new Action(() => Visibility = isVisible ? Visibility.Visible : Visibility.Hidden));
        }

        private void Finish(bool completed)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // DialogResult can be set only on a window shown with ShowDialog.
                if (IsVisible && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                {
                    DialogResult = completed;
                }
                else
                {
                    Close();
                }
            }));
        }
    }
}
