using System.Windows;
using System.Windows.Controls;
using Dordalor.Client;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.UI.WPF;
using System.Windows.Threading;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.View.Setup;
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
            // The main window only hosts startup; hiding it leaves the setup wizard as the sole
            // visible window.
            this.Hide();
			// instantiate new service locator
			var serviceLocator = new ServiceLocator();
			serviceLocator.DomainInfo = new DomainInfo();
			serviceLocator.Sync.WebServicesClient = new Dordalor.Client.Sync.WebServicesClient();
			serviceLocator.ServerUrls = new ServerUrls();
			serviceLocator.Application = new Dordalor.Client.Application();
			// Wraps the client assigned above, so that assignment must come first.
			serviceLocator.Sync.WebServicesClient = new Dordalor.Client.WebServicesClient(serviceLocator.Sync.WebServicesClient);

			var executor = serviceLocator.Threading.Executor = new Executor();
			// Each fiber shares the one executor and is started before return, so callers can
			// enqueue at once.
			serviceLocator.Threading.CreateNewFiber = owner => {
				var fiber = new PoolFiber(executor);
				fiber.Start();
				return fiber;
			};
			serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            serviceLocator.Paths = new Dordalor.Client.Paths();
            serviceLocator.Platform = new Dordalor.Client.Platform();
			var uiLocator = new Dordalor.Client.UI.WPF.UILocator();
			uiLocator.CreateSsoViewModel = tryLoginSilently => {
				return new SsoViewModel(uiLocator, tryLoginSilently);
			};
			uiLocator.CreateSSODialog = (ISsoViewModel ssoVM, string title) => {
				return new SSOWindow(ssoVM, title);
			};

			uiLocator.UISettings = new UISettings(serviceLocator.Settings.RegistrySettings);
			var startupSequence = new StartupSequence(serviceLocator);
			uiLocator.Events = startupSequence.Events;
			uiLocator.SyncService = startupSequence.SyncService;
			// UI fiber work runs on this window's dispatcher thread.
			uiLocator.Fiber = new BaseFiber(new DispatcherAdapter(this.Dispatcher),
				serviceLocator.Threading.Executor);
			uiLocator.Fiber.Start();
			serviceLocator.Initialize();
			uiLocator.UIPlatform = new UIPlatform(serviceLocator.Platform, serviceLocator.Paths);

			var setupWindow = new SetupWindow(serviceLocator, uiLocator);
			// Blocks until the wizard closes; explicit shutdown is needed because the hidden main
			// window would otherwise keep the app alive.
			setupWindow.ShowDialog();
			App.Current.Shutdown();
		}

		private static void ShutdownWithNotification(string exitMessage)
		{
			MessageBox.Show(System.Windows.Application.Current.MainWindow, exitMessage, Messages.QuitClientTitle);
			System.Windows.Application.Current.Shutdown();
		}


	}
}
