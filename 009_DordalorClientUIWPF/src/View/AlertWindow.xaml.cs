using System;
using System.Windows;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// A low-priority alert near the notification area. The view model decides when it shows and
    /// when it starts closing (on its own after its delay unless the mouse is over it); the window
    /// follows its events, reports the mouse and tells it when it has closed.
    /// </summary>
    public partial class AlertWindow : Window
    {
        private readonly IAlertMessageViewModel viewModel;

        public AlertWindow(IAlertMessageViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Show += OnViewModelShow;
            viewModel.StartClosing += OnViewModelStartClosing;
        }

        private void OnViewModelShow(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(Show));
        }

        private void OnViewModelStartClosing(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(Close));
        }

        /// <summary>The view model learns that its alert is gone, and its manager with it.</summary>
        protected override void OnClosed(EventArgs e)
        {
            viewModel.Show -= OnViewModelShow;
            viewModel.StartClosing -= OnViewModelStartClosing;
            viewModel.OnClosed();
            base.OnClosed(e);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            viewModel.OnMouseEnter();
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            viewModel.OnMouseLeave();
        }

        private void OnClick(object sender, MouseButtonEventArgs e)
        {
            viewModel.OnClick();
        }
    }
}
