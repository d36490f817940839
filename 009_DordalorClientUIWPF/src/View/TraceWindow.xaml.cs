using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Shows the client's log messages as they arrive, from the moment the window is loaded until
    /// it closes.
    /// </summary>
    public partial class TraceWindow : Window
    {
        private readonly ITraceViewModel viewModel;

        public TraceWindow(ITraceViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            viewModel.LogMessageReceived += OnLogMessageReceived;
            Loaded += (sender, e) => viewModel.Start();
            Closed += (sender, e) =>
            {
                viewModel.LogMessageReceived -= OnLogMessageReceived;
                viewModel.Dispose();
            };
        }

        private void OnLogMessageReceived(object sender, EventArgs<string> e)
        {
            // Messages come from the logging threads.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                logTextBox.AppendText(e.Item + Environment.NewLine);
                logTextBox.ScrollToEnd();
            }));
        }
    }
}
