/*
 * Gathers every sub-locator and platform service as settable properties and drives them through
 * shared lifecycle phases. The constructor creates the sub-locators. Platform services such as
 * Platform, Application, ServerUrls and Logger stay null until a caller assigns them. Objects
 * flattens everything into one sequence, and Initialize, StartLogger, StopLogger and Start walk it
 * in that order, picking out the objects that implement the matching interface. StartState instead
 * starts a fixed list of components in a fixed order on the IO fiber. Each phase except StopLogger
 * raises an event before it works, and Start also raises one afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Retlang.Channels;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Certificates;
using Dordalor.Client.CloudEvents;
using Dordalor.Client.Delete;
using Dordalor.Client.Download;
using Dordalor.Client.Drive;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.IO;
using Dordalor.Client.MetaData;
using Dordalor.Client.MoveRename;
using Dordalor.Client.OS;
using Dordalor.Client.Scan;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.Threading;
using Dordalor.Client.Upgrade;
using Dordalor.Client.Upload;
using Dordalor.Client.UserSettings;
using Dordalor.Client.WOPI;
using log4net;

namespace Dordalor.Client
{
    public class ServiceLocator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ServiceLocator));

        /// <summary>
        /// Created per locator instance under a fixed name; the setter lets callers swap in another
        /// channel.
        /// </summary>
        public IChannel<UpdateAvailable> UpdateAvailable { get; set; } = new NamedChannel<UpdateAvailable>(g.awv.ivj());

        /// <summary>
        /// Builds only the sub-locators and the clock and Guid delegates. Initialize later
        /// dereferences ServerUrls, Threading and MetaData, so those must be set by then.
        /// </summary>
        public ServiceLocator()
        {
            log.Debug(g.awv.ivk());
            this.Cache = new CacheLocator();
            this.Delete = new DeleterLocator();
            this.Download = new DownloaderLocator();
            this.Hash = new HasherLocator();
            this.IO = new IOLocator();
            this.OS = new OSLocator();
            this.Scan = new ScannerLocator();
            this.Startup = new StartupLocator();
            this.Sync = new SyncLocator();
            this.Events = new EventsLocator();
            this.Upload = new UploaderLocator();
            this.Exclude = new ExclusionLocator();
            this.Threading = new ThreadingLocator();
            this.Upgrade = new UpgradeLocator();
            this.CloudEvents = new CloudEventsLocator();
            this.MetaData = new MetaDataLocator();
            this.Drive = new DriveLocator();
            this.InUseNotifications = new InUseNotificationsLocator();
            this.MoveRename = new MoveRenameLocator();
            // Kept as settable delegates so a caller can substitute a fixed clock or Guid source,
            // for example to make timing repeatable.
            this.GetUtcNow = () => DateTime.UtcNow;
            this.GetNewGuid = () => Guid.NewGuid();
            this.Certificate = new CertificateLocator();
            this.SyncStatus = new SyncStatusLocator();
            this.Bandwidth = new BandwidthLocator();
            this.WOPI = new WopiLocator();
            this.Settings = new SettingsLocator();
        }

        public CacheLocator Cache { get; set; }

        public OSLocator OS { get; set; }

        public SyncLocator Sync { get; set; }

        public StartupLocator Startup { get; set; }

        public CloudEventsLocator CloudEvents { get; set; }

        public MetaDataLocator MetaData { get; set; }

        public IOLocator IO { get; set; }

        public DownloaderLocator Download { get; set; }

        public UploaderLocator Upload { get; set; }

        public HasherLocator Hash { get; set; }

        public ScannerLocator Scan { get; set; }

        public EventsLocator Events { get; set; }

        public DeleterLocator Delete { get; set; }

        public ExclusionLocator Exclude { get; set; }

        public InUseNotificationsLocator InUseNotifications { get; set; }

        public MoveRenameLocator MoveRename { get; set; }
        public ThreadingLocator Threading { get; set; }

        public UpgradeLocator Upgrade { get; set; }
        
        public DriveLocator Drive { get; set; }
        
        public CertificateLocator Certificate { get; set; }

        /// <summary>
        /// gets/sets the SyncStatus locator
        /// </summary>
        public SyncStatusLocator SyncStatus { get; set; }

        public BandwidthLocator Bandwidth { get; set; }

        public WopiLocator WOPI { get; set; }
        
        public SettingsLocator Settings { get; set; }

        /// <summary>
        /// Paths and DomainInfo are not yielded by Objects, so the lifecycle loops never
        /// initialize, start or log-run them.
        /// </summary>
        public IPaths Paths { get; set; }

        public IPlatformInterface PlatformInterface { get; set; }

        public ITransferState TransferState { get; set; }

        public ILogger Logger { get; set; }

        public IPlatform Platform { get; set; }

        public IApplication Application { get; set; }

        public IProxySettings ProxySettings { get; set; }
        public ICrashHandler CrashHandler { get; set; }

        public IServerUrls ServerUrls { get; set; }

        public IUpdateChecker UpdateChecker { get; set; }

        public IDomainInfo DomainInfo { get; set; }

        public IExternalMappedDriveChecker ExternalMappedDriveChecker { get; set; }
        public ISystemSettingsManager SystemSettingsManager { get; set; }

        public Func<DateTime> GetUtcNow { get; set; }

        public Func<Guid> GetNewGuid { get; set; }

        public IBackupFolderSet BackupFolderSet { get; set; }

        /// <summary>
        /// Lazy iterator that re-reads every property on each pass. It yields the contents of each
        /// sub-locator in a fixed order first, then the directly held services. Unassigned
        /// properties yield null, and some locators are yielded themselves as well as their
        /// contents, so callers filter by type.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                foreach (var ob in this.Cache.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.OS.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Sync.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.IO.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Download.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Upload.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Hash.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Scan.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Startup.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Delete.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Exclude.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Threading.Objects)
                {
                    yield return ob;
                }
                foreach (var obj in this.Upgrade.Objects)
                {
                    yield return obj;
                }
                // Platform-specific upgraders follow the Upgrade locator's own objects, so they
                // take part in Initialize and Start like any other object.
                foreach (var p in this.Upgrade.PlatformSpecificUpgraders)
                {
                    yield return p;
                }
                foreach (var ob in this.CloudEvents.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.MetaData.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Drive.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Events.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.InUseNotifications.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.MoveRename.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Certificate.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.SyncStatus.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Bandwidth.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.WOPI.Objects)
                {
                    yield return ob;
                }
                foreach (var ob in this.Settings.Objects)
                {
                    yield return ob;
                }
                // These may be null if never assigned. The `is` and OfType filters used by the
                // lifecycle methods skip nulls.
                yield return this.PlatformInterface;
                yield return this.TransferState;
                yield return this.Logger;
                yield return this.Platform;
                yield return this.Application;
                yield return this.ProxySettings;
                yield return this.CrashHandler;
                yield return this.ServerUrls;
                yield return this.UpdateChecker;
                yield return this.ExternalMappedDriveChecker;
                yield return this.BackupFolderSet;
                yield return this.Events;
                yield return this.InUseNotifications;
                yield return this.MoveRename;
                yield return this.SyncStatus;
                yield return this.WOPI;
                yield return this.SystemSettingsManager;
            }
        }

        public event Action<ServiceLocator> StartingLogger;

        public event Action<ServiceLocator> StartedLogger;

        /// <summary>
        /// Raises StartingLogger, starts each ILoggerRunner in Objects order, then raises
        /// StartedLogger. An exception from one runner stops the loop before StartedLogger is
        /// raised.
        /// </summary>
        public void StartLogger()
        {
            this.StartingLogger?.Invoke(this);
            foreach (var loggerRunner in this.Objects.OfType<ILoggerRunner>())
            {
                loggerRunner.StartLogger(this);
            }
            this.StartedLogger?.Invoke(this);
        }

        /// <summary>
        /// Raises no events and stops runners in the same order they were started, not in reverse.
        /// Application.Exit calls this before stopping data-store state.
        /// </summary>
        public void StopLogger()
        {
            foreach (var loggerRunner in this.Objects.OfType<ILoggerRunner>())
            {
                loggerRunner.StopLogger();
            }
        }

        public event Action<ServiceLocator> Initializing;

        /// <summary>
        /// The MetaData fiber is created before the Initializing event and before any initializer
        /// runs, so both can rely on it.
        /// </summary>
        public void Initialize()
        {
            this.MetaData.MetaDataFiber = this.Threading.CreateNewFiber.Invoke(this.MetaData);

            this.Initializing?.Invoke(this);
            //Initialize the server urls before initializing services that use them
            this.ServerUrls.InitializeUrls(this);
            // Objects is enumerated only after the Initializing handlers return, so services they
            // assign are included. An exception from one Initialize stops the remaining ones.
            foreach (var obj in this.Objects)
            {
                if (obj is IInitializable initializable)
                {
                    log.DebugFormat(g.awv.ivl(), obj.GetType().FullName);
                    initializable.Initialize(this);
                }
            }
        }

        public event Action<ServiceLocator> StartingState;

        /// <summary>
        /// The StartingState event runs on the caller's thread. The IO fiber is started before work
        /// is queued onto it with LockAndRun.
        /// </summary>
        public void StartState()
        {
            this.StartingState?.Invoke(this);
            this.IO.Fiber.Start();
            this.IO.Fiber.LockAndRun(g.awv.ivm(), () => 
            {
                log.Debug(g.awv.ivo() + this.Sync.Session.GetType().FullName);
                // The sync session starts first, then regional orchestration layers and the data
                // store, so later steps in this block run after those three.
                this.Sync.Session.StartState();
                log.DebugFormat(g.awv.ivn(), this.Sync.RegionalOrchestrationLayerSet.GetType().FullName);
                this.Sync.RegionalOrchestrationLayerSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.IO.DataStore.GetType().FullName);
                this.IO.DataStore.StartState();
                log.DebugFormat(g.awv.ivn(), this.Upgrade.UpgradeTracker.GetType().FullName);
                this.Upgrade.UpgradeTracker.StartState();
                // ReadyForUpgrade handlers run after the upgrade tracker has started state but
                // before any sync point, drive, cache, exclusion or status component has.
                this.ReadyForUpgrade?.Invoke(this);
                log.DebugFormat(g.awv.ivn(), this.Sync.SyncPointSet.GetType().FullName);
                this.Sync.SyncPointSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.Drive.DriveHandler.GetType().FullName);
                this.Drive.DriveHandler.StartState();
                log.DebugFormat(g.awv.ivp(), this.Sync.SyncPointSet.GetType().FullName);
                // Runs only after both the sync point set and the drive handler have started
                // state.
                this.Sync.SyncPointSet.SetDriveLetter();
                log.DebugFormat(g.awv.ivn(), this.Cache.SyncDataCache.GetType().FullName);
                this.Cache.SyncDataCache.StartState();
                log.DebugFormat(g.awv.ivn(), this.Sync.StorageEndpointSet.GetType().FullName);
                this.Sync.StorageEndpointSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.Sync.QuotaSet.GetType().FullName);
                this.Sync.QuotaSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.Exclude.PolicyExclusionSet.GetType().FullName);
                // The three exclusion sets start in the order policy, folders-to-exclude, then the
                // general set, before sync status starts last.
                this.Exclude.PolicyExclusionSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.Exclude.FoldersToExcludeSet.GetType().FullName);
                this.Exclude.FoldersToExcludeSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.Exclude.ExclusionSet.GetType().FullName);
                this.Exclude.ExclusionSet.StartState();
                log.DebugFormat(g.awv.ivn(), this.SyncStatus.SyncStatusManager.GetType().FullName);
                this.SyncStatus.SyncStatusManager.StartState();
            });
        }

        public event Action<ServiceLocator> Starting;

        public event Action<ServiceLocator> ReadyForUpgrade;

        /// <summary>
        /// Raises Starting, then calls Start on each IStartable in Objects order and raises
        /// Started. An exception from one Start skips the rest and Started is never raised.
        /// </summary>
        public void Start()
        {
            this.Starting?.Invoke(this);
            foreach (var obj in this.Objects)
            {
                if (obj is IStartable startable)
                {
                    log.DebugFormat(g.awv.ivn(), obj.GetType().FullName);
                    startable.Start();
                }
            }

            this.Started?.Invoke(this);
        }

        public event Action<ServiceLocator> Started;
    }
}
