/*
 * Logs every exception that reaches the WPF dispatcher unhandled and marks it handled so the
 * application keeps running.
 */
using System.Windows;
using System;
using Dordalor.Client.UI.WPF;
using log4net;

namespace Dordalor.Client.IRM.WindowsApp {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application {
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
            try {
                log.Error("Unhandled exception in the UI: ", e.Exception);
                e.Handled = true;

            } catch {
                // If logging itself throws, the exception stays unhandled and WPF's default
                // handling applies.
                e.Handled = false;
            }
        }
    }
}
