/*
 * Uses the main window only as a launcher: once loaded it hides itself, wires the service locator
 * and a UI locator whose delegates build view models, run background work and show dialogs, starts
 * the UI fiber and the sync service, then shows the setup window modally and shuts the application
 * down after it closes.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.UI.WPF;
using System.Windows.Threading;
using System.Threading;
using Dordalor.Client.UI.WPF.UserSettings;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.View.Setup;
using Dordalor.Client.UI.WPF.Windows;
using Dordalor.Client.Windows;
using Dordalor.Client.Service;
using log4net;
using Retlang.Core;
using Retlang.Fibers;
using Application = System.Windows.Application;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.IRM.WindowsApp
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{

		public MainWindow() {
			this.InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            // The window stays hidden for the rest of the run; only the setup window and its
            // dialogs are seen.
            this.Hide();
			// instantiate new service locator
			var serviceLocator = new ServiceLocator();
			serviceLocator.Settings.UserSettings = new UserXmlSettings();
			new Dordalor.Client.Module().Load(serviceLocator);
			var uiLocator = new Dordalor.Client.UI.WPF.UILocator();
			uiLocator.IsDriveEnabled = serviceLocator.Drive.DriveHandler.IsEnabled;
			uiLocator.CreateSsoViewModel = tryLoginSilently => {
				return new SsoViewModel(uiLocator, tryLoginSilently);
			};
			uiLocator.CreateSSODialog = (ISsoViewModel ssoVM, string title) => {
				return new SSOWindow(ssoVM, title);
			};
			// The action runs on a thread-pool thread through the shared executor, so the caller
			// returns at once.
			uiLocator.RunInBackground = action => ThreadPool.QueueUserWorkItem(_ => serviceLocator.Threading.Executor.Execute(action));
			uiLocator.Launcher = new Launcher();
			// "Change" on the setup's folder pages: the sync-drive choice, the confirmation to leave
			// the drive, the folder browser and the alert for a chosen path that cannot be mapped.
			uiLocator.ShowCanNotMapAtPathAlertWindow = (userMessage, reason) =>
				System.Windows.Application.Current.Dispatcher.Invoke(() => new MessageWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason)).ShowDialog());
			// Dispatcher.Invoke runs the dialog on the UI thread and blocks a background caller
			// until it closes.
			uiLocator.ShowDialogWindow = vm => System.Windows.Application.Current.Dispatcher.Invoke(() => new DialogWindow(vm).ShowDialogActivated());
			// ShowDialog returns a nullable bool; comparing with true makes a window closed
			// without a result count as false.
			uiLocator.ShowChangeSyncPointLocationWindow = vm => new ChangeSyncPointLocationWindow(vm).ShowDialog() == true;
			uiLocator.ShowFolderBrowserDialog = (path, desc) => {
				var browser = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = path, Description = desc };
				return new FolderBrowserDialogResult(browser.ShowDialog() == System.Windows.Forms.DialogResult.OK, browser.SelectedPath);
			};

			uiLocator.UISettings = new UISettings(serviceLocator.Settings.RegistrySettings);
			var startupSequence = new StartupSequence(serviceLocator);
			uiLocator.Events = startupSequence.Events;
			// Work posted to the fiber runs on this window's dispatcher, in the UI thread.
			uiLocator.Fiber = new BaseFiber(new DispatcherAdapter(this.Dispatcher),
				serviceLocator.Threading.Executor);
			uiLocator.Fiber.Start();
			// Creates the sync service, which the setup's view model calls.
			startupSequence.StartInternalService();
			// Read only after StartInternalService, which is what creates it.
			uiLocator.SyncService = startupSequence.SyncService;
			uiLocator.UIPlatform = new UIPlatform(serviceLocator.Platform, serviceLocator.Paths);

			var setupWindow = new SetupWindow(serviceLocator, uiLocator);
			setupWindow.ShowDialog();
			// ShowDialog blocks until setup closes, and the application then exits.
			App.Current.Shutdown();
		}

		private static void ShutdownWithNotification(string exitMessage)
		{
			MessageBox.Show(System.Windows.Application.Current.MainWindow, exitMessage, Messages.QuitClientTitle);
			System.Windows.Application.Current.Shutdown();
		}


	}
}
