/*
 * WPF startup entry point for the desktop client: it builds the service locator and a UI locator,
 * bridges the UI locator's fiber onto the WPF dispatcher, starts the internal service, and defers
 * the tray icon, status window, shell integration and Thrift listener until the startup sequence
 * raises Finished. A scheduled reboot is checked twice, once before and once after the internal
 * service starts; if the user is prompted, the application shuts down and the rest of startup is
 * reduced to setup only. The remaining handlers log unhandled UI exceptions, exit the application
 * object, and decide whether a Windows session end may proceed.
 */
using System.Windows;
using AntiDebugger;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Events;
using Dordalor.Client.Resources;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.Windows;

using Messages = Dordalor.Client.Resources.Messages;
using Window = System.Windows.Window;
using System;
using Retlang.Fibers;
using Retlang.Core;
using log4net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Dordalor.Client.UI.WPF.UserSettings;
using IThreadAdapter = Retlang.Fibers.IThreadAdapter;
using Dordalor.Client.UI.WPF.ViewModel;
using System.Linq;

namespace Dordalor.Client.App
{
	using Application = System.Windows.Application;

	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// Shared by the startup code, the scheduled background checks and the exception handler.
		/// </summary>
		static private readonly ILog log = LogManager.GetLogger(typeof(App));
		/// <summary>
		/// Created in Application_Startup only after command-line arguments were not handled, so it
		/// can still be null when App_OnExit runs.
		/// </summary>
		private ServiceLocator serviceLocator;
		private UILocator uiLocator;

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// When the arguments are fully handled here, the app exits before any locator exists.
			if (ArgumentProcessor.TryProcessCommandArguments(e.Args))
			{
                Shutdown();
                return;
			}

			this.serviceLocator = new ServiceLocator();
            this.serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Dordalor.Client.Module().Load(this.serviceLocator);

            // The first check runs before StartupSequence is built, so a pending reboot prompt
            // appears before any service starts.
            bool finishStarting = CheckAndRebootIfScheduled();

			StartupSequence startupSequence = new StartupSequence(this.serviceLocator);

            this.uiLocator = new UILocator();
			this.uiLocator.IsDriveEnabled = this.serviceLocator.Drive.DriveHandler.IsEnabled;
			this.uiLocator.DriveCachePath = this.serviceLocator.Paths.DriveCachePath;
			this.serviceLocator.Application.Exiting += uiLocator.ExitSyncHandler;
			this.uiLocator.Events = startupSequence.Events;
			this.uiLocator.UISettings = new UISettings(this.serviceLocator.Settings.RegistrySettings);
			this.uiLocator.UIPlatform = new UIPlatform(this.serviceLocator.Platform, this.serviceLocator.Paths);
			this.uiLocator.UIApplication = new UIApplication(this.serviceLocator.Application);
			this.uiLocator.UILogger = new UILogger(this.serviceLocator.Logger);
			this.uiLocator.ProxySettings = this.serviceLocator.ProxySettings;
			this.uiLocator.GetUtcNow = this.serviceLocator.GetUtcNow;
			// The fiber runs its queued work through the WPF dispatcher, so anything enqueued on
			// it executes on the UI thread.
			this.uiLocator.Fiber = new BaseFiber(new DispatcherAdapter(this.Dispatcher), this.serviceLocator.Threading.Executor);
            this.uiLocator.Fiber.Start();
            this.serviceLocator.Threading.UiFiber = this.uiLocator.Fiber;
            Thread.CurrentThread.Name = "ui";
            Thread.CurrentThread.Priority = ThreadPriority.Normal;
            new Dordalor.Client.UI.WPF.Module(this.serviceLocator, this.uiLocator).Load();
			// Registered after the WPF module loads so the sync session can recognize calls
			// arriving on the dispatcher thread.
			this.serviceLocator.Sync.Session.DisallowedThreads.Add(this.Dispatcher.Thread);
            try
            {
                startupSequence.StartInternalService();
            }
            catch (Exception ex)
            {
                // A failed internal-service start is logged and the sync service is told to quit,
                // but startup continues so the UI still loads.
                log.Error("Application failed to start", ex);
                startupSequence.SyncService.Quit();
            }

            this.TryStartingAntiDebugger();

            // The check repeats only if the first one found nothing. A prompt here still lets the
            // rest of Application_Startup run, but with finishStarting false.
            if (finishStarting)
            {
                finishStarting = this.CheckAndRebootIfScheduled();
            }

			this.uiLocator.SyncService = startupSequence.SyncService;

			Module.Load(this.serviceLocator, this.uiLocator, this.Dispatcher);
            this.uiLocator.Initialize();
            this.uiLocator.Start();
            this.serviceLocator.Application.CallbackIfInternalBuild((title, message, url) =>
            {
                this.uiLocator.ShowMessageWindow.Invoke(message, title, null, null);
            });

            // An upgrade is reported only when no current version is stored but a previous one is,
            // and the running version is higher. For example, a stored previous 2.1 and running
            // 2.3 give true, while a stored previous 2.3 gives false.
            bool isUpgrade = false;
            if (!this.uiLocator.UserSettings.TryGetApplicationVersion(out Version currentVersion))
            {
                if (this.uiLocator.UserSettings.TryGetPreviousApplicationVersion(out Version previousVersion))
                {
                    if (this.uiLocator.UIApplication.Version > previousVersion)
                    {
                        isUpgrade = true;
                    }
                }
            }

            bool setupWasPerformed = false;

            // An unregistered client runs setup at once unless a reboot prompt asked to shut down;
            // otherwise setup is tried when the startup sequence finishes, and the captured flag
            // keeps it from running twice.
            if (finishStarting && !this.serviceLocator.Settings.RegistrySettings.IsRegistered())
            {
                setupWasPerformed = SetupWindowsManager.DoSetupIfNecessary(this.serviceLocator, this.uiLocator);
                this.uiLocator.SetupComplete = true;
            }

            // setupWasPerformed and finishStarting are captured by this closure, so a setup run
            // earlier in Application_Startup is seen here.
            startupSequence.Finished += (eventSender, eventArg) =>
            {
                if (!setupWasPerformed && finishStarting)
                {
                    setupWasPerformed = SetupWindowsManager.DoSetupIfNecessary(this.serviceLocator, this.uiLocator);
                    this.uiLocator.SetupComplete = true;
                }

                // After a reboot prompt setup, the icon, status window, shell integration and
                // listener are skipped.
                if (!finishStarting)
                    return;

                // Setup right click menus for explorer and other shell context menus
                new ExplorerIntegration().SetupExplorerIntegration(this.serviceLocator, this.uiLocator);

                if (this.serviceLocator.Settings.RegistrySettings is RegistrySettings registry)
                {
                    PluginUpdater.RestartExplorerIfNeeded(this.serviceLocator, registry);
                }

				// Displaying the icon is queued on the UI fiber rather than done inline.
				this.uiLocator.Fiber.Enqueue(() =>
				{
					this.uiLocator.IconView.Display();
				});

				StatusViewModel statusViewModel = new StatusViewModel(this.uiLocator, this.serviceLocator.SyncStatus);
				// Storage details (over quota) are shown in the settings window, which holds the storage used.
				statusViewModel.ShowStorageDetails += () => this.uiLocator.ShowSettingsWindow();
				SynchronizationStatusWindow statusWindow = new SynchronizationStatusWindow(statusViewModel);
				this.uiLocator.StatusWindow = statusWindow;
				// The status window becomes the WPF MainWindow.
				Application.Current.MainWindow = statusWindow;
                // Contains matches whole argument strings, so only an argument exactly equal to
                // "silent" suppresses the fade-away window.
                if (!e.Args.Contains("silent"))
                {
                    this.uiLocator.ShowStatusWindowWithFadeAway.Invoke(setupWasPerformed);
                }

				this.serviceLocator.SystemSettingsManager.AttachToEventSource(statusWindow);

                // The message carries both flags computed above.
                this.serviceLocator.Events.ClientStarted.Publish(new ClientStartedMessage(setupWasPerformed, isUpgrade));

                ThriftServiceListener thriftServiceListener = new ThriftServiceListener(
					this.serviceLocator,
					startupSequence.SyncService,
					startupSequence.Events);
				thriftServiceListener.Listen();

				// start notifying interested parties about sync center events.
				if (setupWasPerformed)
				{
					startupSequence.Events.FinishSubscribe();
				}

				this.uiLocator.NewSyncpointWindowManager.SubscribeSyncPointEvents();

				// we do this after Fill() so that we do not trigger any
				// events such as sending e-mails etc. because of history entries
				// that were already there. Subscribing here guarantees that
				// we will start reacting only to fresh history entries.
				if (!setupWasPerformed)
				{
					startupSequence.Events.FinishSubscribe();
				}

                //On Citrix VDI we change the app options.
                this.uiLocator.IsRunningOnCitrixVDI = this.serviceLocator.OS.VdiManager.IsRunningOnCitrixVDI;                

                // Each shutdown request from the shutdown manager is forwarded to the UI
                // confirmation with its message and excluded-files flag.
                this.serviceLocator.OS.ShutdownManager.DisplayShutdownUi += (o, shutdownCancelEventArgs) =>
				{
					this.uiLocator.ShowShutdownConfirmation.Invoke(shutdownCancelEventArgs.Message,
						shutdownCancelEventArgs.ExcludedFilesNoticed);
				};
			};
        }

        /// <summary>
        /// Runs Defender and Scanner on a dedicated lowest-priority thread fiber, first with no
        /// delay and then every 20 seconds.
        /// </summary>
        private void TryStartingAntiDebugger()
		{
			try
			{
				var fiber = new ThreadFiber(new ActionExecutor(), "Defender", true, ThreadPriority.Lowest);
				Defender defender = new Defender();
				fiber.ScheduleOnInterval(() =>
				{
					// Exceptions are caught inside each run and logged rather than rethrown, so
					// one failed run does not propagate out of the scheduled action.
					try
					{
						defender.StartDefender(null);
						Scanner.ScanForHarmfulAppsAndKill();
					}
					catch (Exception ex)
					{
						log.Error($"Error in the antidebugger: {ex}");
					}
				}, TimeSpan.Zero, TimeSpan.FromSeconds(20));
				fiber.Start();
			}
			catch (Exception ex)
			{
				log.Error($"Could not start AntiDebugger: {ex}");
			}
		}

        /// <summary>
        /// Returns true only when no reboot is scheduled. Otherwise it shows the prompt, acts on
        /// the answer and requests shutdown.
        /// </summary>
        private bool CheckAndRebootIfScheduled()
        {
            bool finishStarting = true;
            if (this.serviceLocator.Platform.IsRebootScheduled)
            {
                finishStarting = false;
                bool? processAnswer = (new DialogWindow(
                                                new ConfirmationDialogViewModel(
                                                        Messages.RebootRequired_Text,
                                                        TitleMessages.RebootRequired_Caption,
                                                        DialogButtonsType.OKCancel))
                                            ).ShowDialog();

                // Only an explicit false counts as Cancel; a null result from closing the dialog
                // takes the reboot branch.
                if (processAnswer.HasValue && processAnswer.Value == false)
                {
                    //user canceled the reboot
                    if (this.serviceLocator.Settings.RegistrySettings is RegistrySettings registry)
                    {
                        // Clearing CheckedDriverVersion is the only action taken when the user
                        // declines the reboot.
                        registry.CheckedDriverVersion = null;
                    }
                }
                else
                {
                    log.Info("User approved reboot. Rebooting the machine now.");
                    bool succeeded = RebootHelper.RebootMachine();
                    if (!succeeded)
                    {
                        log.Warn("Reboot initialization failed");
                    }
                }
                // Shutdown is requested whichever way the user answered, even when RebootMachine
                // reports failure.
                Application.Current.Shutdown();
            }

            return finishStarting;
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				log.Error("Unhandled exception in the UI: ", e.Exception);
				// Marking the exception handled keeps the dispatcher running. If logging itself
				// throws, Handled stays false and WPF's default handling applies.
				e.Handled = true;
			}
			catch
			{
				e.Handled = false;
			}
		}

		private void App_OnExit(object sender, System.Windows.ExitEventArgs e)
		{
            // Guards against the early Shutdown path, where no locator was created.
            if (this.serviceLocator != null && this.serviceLocator.Application != null)
            {
                this.serviceLocator.Application.Exit(true);
            }
		}

		protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
		{
			base.OnSessionEnding(e);

			this.serviceLocator.Application.OnSessionEnding();

            // The shutdown manager can veto the session end before any quitting starts.
            e.Cancel = this.serviceLocator.OS.ShutdownManager.CheckSessionEndingCancelation();

            if (!e.Cancel)
			{
				// The false argument is passed to Quit unchanged. The task's result decides
				// whether the session may end.
				var quitTask = this.uiLocator.Quit(false);
				if (!quitTask.IsCompleted)
				{
					// Pump the dispatcher until quitting finishes so the answer is known before returning.
					DispatcherFrame frame = new DispatcherFrame();
					// The continuation runs on the default scheduler rather than the UI thread, so
					// it can still end the frame while this thread is inside PushFrame.
					quitTask.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
					System.Windows.Threading.Dispatcher.PushFrame(frame);
				}
				// A true result lets the session end. False cancels it, since Cancel is set to the
				// negated result.
				e.Cancel = !quitTask.GetAwaiter().GetResult();
			}
		}
	}
}
