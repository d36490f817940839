using System;
using System.Windows;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// A low-priority alert near the notification area. The view model decides when it shows and
    /// closes (it closes on its own after its delay unless the mouse is over it); the window only
    /// follows its events and reports the mouse.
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
            viewModel.Closed += OnViewModelClosed;
        }

        private void OnViewModelShow(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Show();
                viewModel.OnShow();
            }));
        }

        private void OnViewModelClosed(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(Close));
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Show -= OnViewModelShow;
            viewModel.Closed -= OnViewModelClosed;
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
