/*
 * Holds the client's lifecycle state. It lazily builds and caches the version, build id, instance
 * id, user agent and application folder. It also runs the two ways the process ends. Exit raises
 * BeforeExit so subscribers can veto, then raises Exiting, joins the threads handlers hand back,
 * stops logging and data-store state, and calls InternalExit. Terminate skips the veto, stops the
 * drive handler if enabled and shuts down the WPF application. Initialize must run first, because
 * Exit, Terminate and UserAgent all dereference the stored locator.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;

namespace Dordalor.Client
{
    public class Application : IApplication, IInitializable
    {
        /// <summary>
        /// Used as both the first delay and the repeat period of the timer in InternalExit, so the
        /// process is force-ended 15 seconds after Terminating is raised and again every 15 seconds
        /// after that.
        /// </summary>
        private static readonly TimeSpan KILL_APPLICATION_RETRY_INTERVAL = TimeSpan.FromSeconds(15);
        private static readonly ILog log = LogManager.GetLogger(typeof(Application));
        /// <summary>
        /// Assigned only by Initialize; it stays null until then.
        /// </summary>
        protected ServiceLocator serviceLocator;
        private Version version;
        private string buildId;
        /// <summary>
        /// Guid.Empty doubles as the "not generated yet" marker for InstanceId.
        /// </summary>
        private Guid instanceId;
        private string userAgent;
        private string applicationDirectoryPath;

        /// <inheritdoc/>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <inheritdoc/>
        public event EventHandler<BeforeExitEventArgs> BeforeExit;

        /// <inheritdoc/>
        public event EventHandler<ExitEventArgs> Exiting;

        /// <inheritdoc/>
        public event EventHandler Terminating;

        /// <inheritdoc/>
        public event EventHandler SessionEnding;

        /// <inheritdoc/>
        public Version Version
        {
            get
            {
                // The embedded resource is read only while no version is cached. A missing
                // resource or unparsable text leaves the field null, and the check below then
                // caches the assembly version, so a failed read is never retried.
                if (this.version == null)
                {
                    try
                    {
                        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dordalor.Client.BuildInfo.client"))
                        {
                            if (stream != null)
                            {
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    string fromFile = reader.ReadToEnd().Trim();
                                    // Throws on text such as "abc" or "1"; the catch below logs
                                    // the error and the assembly version is used instead.
                                    this.version = new Version(fromFile);

                                    // Version class claims 4 numbers, someone may have set the 4th to -1.
                                    if (this.version.Revision == -1)
                                    {
                                        this.version = new Version(this.version.Major, this.version.Minor, this.version.Build, 0);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warn(g.awv.lib(), ex);
                    }
                }

                if (null == this.version)
                {
                    this.version = Assembly.GetExecutingAssembly().GetName().Version;
                }

                return this.version;
            }
        }

        /// <inheritdoc/>
        public string BuildId
        {
            get
            {
                // A missing resource is cached as an empty string so the lookup is not repeated.
                // Unlike Version, exceptions thrown here propagate to the caller.
                if (this.buildId == null)
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dordalor.Client.BuildInfo.build"))
                    {
                        if (stream != null)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                this.buildId = reader.ReadToEnd().Trim();
                            }
                        }
                        else
                        {
                            this.buildId = string.Empty;
                        }
                    }
                }

                return this.buildId;
            }
        }

        /// <inheritdoc/>
        public Guid InstanceId
        {
            get
            {
                // Generated on first read and then fixed for the life of this object.
                if (this.instanceId == Guid.Empty)
                {
                    this.instanceId = Guid.NewGuid();
                }

                return this.instanceId;
            }
        }

        /// <inheritdoc/>
        public CancelExitResult Exit(bool forceExit = false)
        {
            // Once Exit has succeeded or Terminate has run, further calls return None and do
            // nothing.
            if (!this.IsRunning)
            {
                return CancelExitResult.None;
            }

            log.Info(g.awv.lid());
            var args = new BeforeExitEventArgs(forceExit);
            // Handlers add entries to args.ExitResults to ask for cancellation. They run even when
            // forceExit is true; their entries are then ignored.
            this.BeforeExit?.Invoke(this, args);

            // Open sync-drive files are checked before uploads, so when both are reported the
            // caller gets the open-file list, taken from the first matching result.
            if (args.ExitResults.Any(r => r.Reason == CancelExitReason.SyncDriveFilesOpened) && !forceExit)
            {
                return new CancelExitResult(CancelExitReason.SyncDriveFilesOpened,
                    args.ExitResults.First(r => r.Reason == CancelExitReason.SyncDriveFilesOpened
                    ).OpenFiles);
            }

            if (args.ExitResults.Any(r => r.Reason == CancelExitReason.UploadInProgress) && !forceExit)
            {
                return CancelExitResult.UploadInProgress;
            }

            // Cleared before Exiting is raised, so re-entrant or later Exit calls hit the early
            // return above.
            this.IsRunning = false;
            var exitArgs = new ExitEventArgs();
            this.Exiting?.Invoke(this, exitArgs);

            // Join has no timeout, so a handler thread that never finishes blocks exit here.
            foreach (var thread in exitArgs.Threads)
            {
                thread.Join();   
            }

            // The logger is stopped before data-store state, so anything logged while state is
            // being saved goes through a stopped logger.
            this.serviceLocator.StopLogger();
            
            //we need to allow for the state saving to complete before exiting.
            this.serviceLocator.IO.DataStore.StopState();


            this.InternalExit();

            return CancelExitResult.None;
        }

        /// <inheritdoc />
        public void OnSessionEnding()
        {
            this.SessionEnding?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        public virtual void Terminate()
        {
            // Unlike Exit, there is no BeforeExit veto, no Exiting event, no thread joins and no
            // logger or data-store stop here.
            this.IsRunning = false;
            if (this.serviceLocator.Drive.DriveHandler.IsEnabled == true)
            {
                this.serviceLocator.Drive.DriveHandler.StopState();
                this.serviceLocator.Drive.DriveHandler.Dispose();
            }

            // Requests the WPF shutdown before InternalExit arms the kill timer.
            this.Shutdown();

            this.InternalExit();
        }

        /// <inheritdoc />
        public virtual void Shutdown()
        {
            // Dispatcher.Invoke runs the shutdown request synchronously on the UI thread, blocking
            // a caller on another thread until it has been queued and run.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                System.Windows.Application.Current.Shutdown(0);
            });
        }

        /// <summary>
        /// Raises Terminating, then starts a timer whose callback calls Environment.Exit(0), so the
        /// process ends even if normal shutdown stalls.
        /// </summary>
        protected virtual void InternalExit()
        {
            this.Terminating?.Invoke(this, new EventArgs());
            System.Threading.Timer killApplicationTimer = null;

            killApplicationTimer = new System.Threading.Timer(_ =>
            {
                try
                {
                    log.Warn(g.awv.pah());
                    Environment.Exit(0);
                    killApplicationTimer.Dispose();
                }
                catch //we dont want the timer to crash, ever (it will probably fail cause we're already terminating
                {
                }
            }, null, KILL_APPLICATION_RETRY_INTERVAL, KILL_APPLICATION_RETRY_INTERVAL);
        }

        /// <inheritdoc/>
        public void CallbackIfInternalBuild(MessageBoxDelegate messageBoxDelegate)
        {
        }

        /// <inheritdoc/>
        public string UserAgent
        {
            get
            {
                // Built once from the locator's Platform values and Version; the platform must be
                // assigned before the first read.
                if (this.userAgent == null)
                {
                    this.userAgent = string.Format(g.awv.lie(), this.serviceLocator.Platform.PlatformName, this.Version, this.serviceLocator.Platform.SystemName, this.serviceLocator.Platform.SystemVersion);
                }

                return this.userAgent;
            }
        }

        /// <inheritdoc />
        public string ApplicationDirectoryPath => this.applicationDirectoryPath ?? (this.applicationDirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

        /// <inheritdoc />
        public bool IsRunning { get; protected set; } = true;
    }
}
