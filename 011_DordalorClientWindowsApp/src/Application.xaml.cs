using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Events;
using Dordalor.Client.OSDependent.Mac;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.Windows;
using Dordalor.Client.Windows;
using Dordalor.Client.Windows.Interop;
using Dordalor.Client.OSDependent.Windows;
using Dordalor.Client.Communication.Http;
using Dordalor.Client.Drive;
using Dordalor.OSDependent;

namespace Dordalor.Client.Windows.App {
	/// <summary>
	///   Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application {
		/// <summary>
		///   Logger for logging entire application UI messages
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		private ServiceLocator serviceLocator;
		private Dordalor.Client.UI.WPF.UILocator uiLocator;

		/// <summary>
		/// Order matters here. Modules load before the reboot check, which reads Platform and
		/// Settings. The internal service starts before the UI is handed its SyncService.
		/// </summary>
		private void Application_Startup(object sender, StartupEventArgs e) {
		    // A handled command-line request ends startup before any module loads, so
		    // serviceLocator stays null and App_OnExit has to check for that.
		    if (ArgumentProcessor.TryProcessCommandArguments(e.Args)) {
		        Shutdown();
		        return;
		    }
		    
		    serviceLocator = new ServiceLocator();
		    new Client.Module().Load(serviceLocator);
		    new Windows.Module().Load(serviceLocator);
	        // A false result only stops the steps inside the Finished handler. The UI and internal
	        // service are still built after shutdown was requested.
	        bool finishStarting = CheckAndRebootIfScheduled();

            serviceLocator.Application.CallbackIfInternalBuild((title, message, url) => MessageBox.Show(message, title));

		    StartupSequence startupSequence = new StartupSequence(serviceLocator);
            UILocator uiLocator = this.uiLocator = new UILocator() {
                IsDriveEnabled = serviceLocator.Drive.DriveHandler.IsEnabled,
                DriveCachePath = serviceLocator.Paths.DriveCachePath,
            };

            serviceLocator.Application.Exiting += uiLocator.ExitSyncHandler;
		    uiLocator.Events = startupSequence.Events;
		    uiLocator.UISettings	= new UISettings(serviceLocator.Settings);
            uiLocator.UIPlatform = new UIPlatform(serviceLocator.Platform, serviceLocator.Paths, uiLocator);
            uiLocator.UIApplication = new UIApplication(serviceLocator.Application);
            uiLocator.UILogger		= new UILogger(serviceLocator.Logger);
            uiLocator.ProxySettings = serviceLocator.ProxySettings;
		    uiLocator.GetUtcNow = serviceLocator.GetUtcNow;
            // The UI fiber is backed by this dispatcher. It is started here, before the UI module
            // loads.
            uiLocator.Fiber = new BaseFiber(
                new DispatcherAdapter(Dispatcher),
                serviceLocator.Threading.Executor);
            uiLocator.Fiber.Start();
            // Startup runs on the dispatcher thread, so this names the same thread that is later
            // barred from syncing.
            Thread thread = Thread.CurrentThread;
            thread.Name = "ui";
            thread.Priority = ThreadPriority.Normal;

            new UI.WPF.Module(serviceLocator, uiLocator).Load();

            // do not let any UI thread to sync
            serviceLocator.Sync.Session.DisallowedThreads.Add(Dispatcher.Thread);

            // activate sync thread
            try {
                // If the service fails to start, the sync service is quit but startup carries on.
                // The UI still loads and the Finished handler is still attached.
                startupSequence.StartInternalService();
            } catch (Exception x) {
                log.Error("Application failed to start", x);
                startupSequence.SyncService.Quit();
            }

			// Below begins the finishStarting process.  These things should 
			// not be run before reboot is performed.  It would just do no good.
	        finishStarting = finishStarting && CheckAndRebootIfScheduled();

            uiLocator.SyncService = startupSequence.SyncService;
            Module.Load(serviceLocator, uiLocator, Dispatcher);
            
            uiLocator.Initialize();
            uiLocator.Start();

			// Once we know that the user is not in the reboot process, we can perform 
			// any setup that might be necessary for the first run Setup.
            bool setupWasPerformed = false;
		    // Unregistered clients run setup here, unless a reboot was scheduled, before the sequence
		    // finishes. The Finished handler retries it only when this call did not perform it.
		    if (finishStarting && !serviceLocator.Settings.IsRegistered()) {
                setupWasPerformed = SetupWindowsManager.DoSetupIfNecessary(serviceLocator, uiLocator);
                uiLocator.SetupComplete = true;
            }
			// Below finishes the process that would have occured prior to the Setup.
            startupSequence.Finished += (eventSender, eventArg) => {
		        // Finish the setup process
                if (!setupWasPerformed && finishStarting) {
                    setupWasPerformed = SetupWindowsManager.DoSetupIfNecessary(serviceLocator, uiLocator);
                    uiLocator.SetupComplete = true;
                }

		        // If we should not finish starting for some reason.
                if (!finishStarting)
                    return;

				// Now that the Setup is complete, we can finish the remainder of the 
				// processes that should occur.
                new ExplorerIntegration().SetupExplorerIntegration(serviceLocator, uiLocator);

                var settings = serviceLocator.Settings as RegistrySettings;
                if (settings != null)
                {
                    PluginUpdater.RestartExplorerIfNeeded(serviceLocator, settings); 
                }

                uiLocator.Fiber.Enqueue(() => uiLocator.IconView.Display());
                var syncStatusViewModel = new StatusViewModel(uiLocator, serviceLocator.SyncStatus);
		        var syncStatusWindow = new SynchronizationStatusWindow(syncStatusViewModel);
		        uiLocator.StatusWindow = syncStatusWindow;
		        Current.MainWindow = syncStatusWindow;
                // Only an argument exactly equal to "silent" matches. The status window is still
                // created and becomes the main window, but it is not shown.
                if (
		            !e.Args.Contains("silent"))
		            uiLocator.ShowStatusWindowWithFadeAway(setupWasPerformed);
		        uiLocator.SystemSettingsManager.AttachEventSource(syncStatusWindow);
		        serviceLocator.Events.ClientStarted.Publish(null);
		        var thriftServiceListener = new ThriftServiceListener(serviceLocator,
                                                                      startupSequence.SyncService,
		                                                              startupSequence.Events);
                thriftServiceListener.Listen();

                if (setupWasPerformed)
                    startupSequence.Events.FinishSubscribe();
                this.uiLocator.NewSyncpointWindowManager.SubscribeSyncPointEvents();
                if (!setupWasPerformed)
                    startupSequence.Events.FinishSubscribe();

		        uiLocator.IsRunningOnCitrixVDI = serviceLocator.OS.VdiManager.IsRunningOnCitrixVDI;
		        serviceLocator.OS.ShutdownManager.DisplayShutdownUi += (o, shutdownCancelEventArgs) => uiLocator.ShowShutdownConfirmation(shutdownCancelEventArgs.Message, shutdownCancelEventArgs.ExcludedFilesNoticed);
			};
		} // void 

        /// <summary>
        /// Every UI exception is logged and marked handled, so the dispatcher keeps running. If
        /// logging itself throws, the exception stays unhandled and WPF ends the application.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
            try {
                log.Error("Unhandled exception in the UI: ", e.Exception);
                e.Handled = true;
            } catch {
                e.Handled = false;
            }
        }

        /// <summary>
        /// serviceLocator is null when a command-line request ended startup early.
        /// </summary>
        private void App_OnExit(object sender, ExitEventArgs e) {
            if (serviceLocator != null && serviceLocator.Application != null)
                serviceLocator.Application.Exit(true);
        }

        /// <summary>
        /// This assumes startup created both locators. The shutdown manager gets the first say.
        /// Only when it does not cancel is the UI asked to quit, and a refused quit cancels the
        /// session end.
        /// </summary>
        protected override void OnSessionEnding(SessionEndingCancelEventArgs e) {
            base.OnSessionEnding(e);
            serviceLocator.Application.OnSessionEnding();
            e.Cancel = serviceLocator.OS.ShutdownManager.CheckSessionEndingCancelation();
            if (e.Cancel == false)
                e.Cancel = !uiLocator.Quit(false);
        }


	} // class
} // namespace
