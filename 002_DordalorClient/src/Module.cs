using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Certificates;
using Dordalor.Client.CloudEvents;
using Dordalor.Client.Collections;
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
using Dordalor.Client.Sync.FolderMigration;
using Dordalor.Client.Sync.Throttling;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.Threading;
using Dordalor.Client.Upgrade;
using Dordalor.Client.Upload;
using Dordalor.Client.WOPI;

namespace Dordalor.Client
{
    /// <summary>
    /// The core's composition root: fills every locator's parts and the platform services of a
    /// ServiceLocator, so that StartupSequence can log, Initialize, StartState and Start it.
    /// Settings come from the registry (RegistrySettings); the user settings are set by the caller
    /// beforehand and kept. Parts that can be switched off by settings (drive, sync status, in-use
    /// notifications) get their Disabled counterparts.
    /// </summary>
    public class Module
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Module));

        /// <summary>
        /// Only builds and assigns. The order below matters where a constructor or an earlier step
        /// reads the locator; callbacks and factories read it later.
        /// </summary>
        public void Load(ServiceLocator serviceLocator)
        {
            log.Debug("Loading the core module");
            // Built once here. The drive, sync status and in-use choices below read it now, so
            // they hold until the next Load.
            var settings = new RegistrySettings();

            // Settings and platform services: Initialize needs Paths, ServerUrls and the settings
            // before it walks the objects.
            serviceLocator.Settings.RegistrySettings = settings;
            // The settings read the clock through the locator; Load, the logger's start and the
            // server URLs read them before Initialize reaches them.
            settings.Initialize(serviceLocator);
            serviceLocator.Paths = new Paths();
            serviceLocator.Platform = new Platform();
            serviceLocator.Application = new Application();
            serviceLocator.Logger = new Windows.Logger();
            serviceLocator.ServerUrls = new ServerUrls();
            // Takes ServerUrls in its constructor, so ServerUrls must be assigned on the line
            // above first.
            serviceLocator.ProxySettings = new ProxySettings(serviceLocator.ServerUrls);
            serviceLocator.CrashHandler = new CrashHandler();
            serviceLocator.UpdateChecker = new UpdateChecker();
            serviceLocator.DomainInfo = new DomainInfo();
            serviceLocator.TransferState = new TransferState();
            serviceLocator.ExternalMappedDriveChecker = new ExternalMappedDriveChecker();
            serviceLocator.SystemSettingsManager = new SystemSettingsManager();
            serviceLocator.BackupFolderSet = new BackupFolderSet();

            // Threading must come first: LoadIO builds the IO fiber from Threading.Executor, which
            // would still be null.
            LoadThreading(serviceLocator);
            LoadIO(serviceLocator);

            // Cache
            serviceLocator.Cache.SyncDataCache = new Cache.SyncDataCache();
            // Factories rather than instances, so the cache builds readable copies and modifiers
            // when it needs them. Each closes over this locator.
            serviceLocator.Cache.ConstructReadableCacheFromDatabase =
                (out ReadSafeIndexedDictionary<TrackedFolder, long> folders, out ReadSafeIndexedDictionary<TrackedFile, long> files) =>
                    new DatabaseLoaderReadableCache(serviceLocator, out folders, out files);
            serviceLocator.Cache.ConstructSyncDataCacheModifier =
                (ReadSafeIndexedDictionary<TrackedFolder, long> folders, ReadSafeIndexedDictionary<TrackedFile, long> files,
                 ImmutableDictionary<SyncPointId, long> newestEventIds, Action<IReadableCache> acceptReadableCopy,
                 out Action commitAction, out IDataStoreModifier dataStoreModifier) =>
                    new SyncDataCacheModifier(serviceLocator, folders, files, newestEventIds, acceptReadableCopy, out commitAction, out dataStoreModifier);

            // OS
            serviceLocator.OS.ProcessUtil = new ProcessUtil();
            // The overlay check and the navigation pane entry (registered by the ShortcutManager).
            serviceLocator.OS.ShellIntegration = new ShellIntegration
            {
                ShellIconOverlay = new Shell.ShellIconOverlay(),
                DordalorStorageProvider = new Windows.DordalorStorageProvider(),
            };
            serviceLocator.OS.SpaceInDriveProvider = new SpaceInDriveProvider();
            serviceLocator.OS.FileSystemItemStateController = new FileSystemItemStateController();
            serviceLocator.OS.VdiManager = new VdiManager();
            serviceLocator.OS.ShutdownManager = new ShutdownManager();
            // Takes functions, so the interfaces and the list manager are fetched when the
            // controller asks, not here.
            serviceLocator.OS.NetworkController = new NetworkController(NetworkInterface.GetAllNetworkInterfaces, () => new NETWORKLIST.NetworkListManager());
            serviceLocator.OS.DateTimeFormatter = new DateTimeFormatter();

            // Sync: the web service clients, the sets the state is kept in, and the strategies.
            serviceLocator.Sync.WebServicesClient = new WebServicesClient(new Sync.WebServicesClient());
            serviceLocator.Sync.StorageEndpointWebServicesClient = new StorageEndpointWebServicesClient();
            serviceLocator.Sync.StorageEndpointWebServicesRequestAdapterFactory = new StorageEndpointWebServicesRequestAdapterFactory();
            serviceLocator.Sync.GlobalOrchestrationWebServicesClient = new GlobalOrchestrationWebServicesClient();
            serviceLocator.Sync.RegionalOrchestrationLayerSet = new RegionalOrchestrationLayerSet();
            serviceLocator.Sync.Session = new Session();
            serviceLocator.Sync.SessionThrottler = new SessionThrottler();
            serviceLocator.Sync.StatusPollerSet = new StatusPollerSet();
            serviceLocator.Sync.QuotaState = new QuotaState();
            serviceLocator.Sync.QuotaSet = new QuotaSet();
            serviceLocator.Sync.SyncPointSet = new SyncPointSet();
            serviceLocator.Sync.StorageEndpointSet = new StorageEndpointSet();
            serviceLocator.Sync.StorageTokenProvider = new StorageTokenProvider();
            serviceLocator.Sync.SyncPointStrategy = new SyncPointStrategy();
            serviceLocator.Sync.ShareStrategy = new ShareStrategy();
            serviceLocator.Sync.CompanyUsersAndGroups = new CompanyUsersAndGroups();
            serviceLocator.Sync.UsersService = new UsersService();
            serviceLocator.Sync.FileLockStrategy = new FileLockStrategy();
            serviceLocator.Sync.FileLockExpirationHandler = new FileLockExpirationHandler();
            serviceLocator.Sync.FolderMigrator = new FolderMigrator();
            serviceLocator.Sync.ExtendedMetadataService = new ExtendedMetadataService();
            serviceLocator.Sync.Submitter = new Submitter();

            // Hash
            serviceLocator.Hash.Hasher = new Hasher();
            serviceLocator.Hash.HashUtil = new HashUtil();
            // A factory, so every caller gets its own SHA256 instance. HashAlgorithm instances
            // keep state between calls and must not be shared across concurrent hashes.
            serviceLocator.Hash.ConstructHasher = SHA256.Create;
            serviceLocator.Hash.ConstructMD5Hasher = () => new Cryptography.MD5();
            // One HMAC instance per key.
            serviceLocator.Hash.ConstructHMACMD5_Hasher = key => new Cryptography.HMACMD5(key);

            // Scan, startup, delete, exclusions
            serviceLocator.Scan.ScanStrategy = new ScanStrategy();
            serviceLocator.Scan.Scanner = new Scanner();
            serviceLocator.Scan.ScanController = new ScanController();
            serviceLocator.Startup.Resumer = new Resumer();
            serviceLocator.Delete.Deleter = new Deleter();
            serviceLocator.Delete.RemoteWipeStrategy = new RemoteWipeStrategy();
            serviceLocator.Delete.RemoteWipe = new Windows.RemoteWipe();
            serviceLocator.Exclude.ExclusionSet = new ExclusionSet();
            serviceLocator.Exclude.PolicyExclusionSet = new PolicyExclusionSet();
            serviceLocator.Exclude.FoldersToExcludeSet = new FoldersToExcludeSet();

            // Download and upload
            serviceLocator.Download.DownloadController = new DownloadController();
            serviceLocator.Download.DownloadStrategy = new DownloadStrategy();
            serviceLocator.Download.DirectoryCreator = new DirectoryCreator();
            serviceLocator.Download.Downloader = new Downloader();
            serviceLocator.Download.DownloadRequestAdapter = new DownloadRequestAdapter();
            serviceLocator.Download.DownloadTransfer = new DownloadTransfer();
            // The rate is read through the callback on each use, so bandwidth changes apply
            // without rebuilding. BandwidthController is assigned at the end of Load, so the
            // callback must not run before then.
            serviceLocator.Download.DownloadThrottler = new Bandwidth.Throttler
            {
                BytesPerSecondCallback = () => serviceLocator.Bandwidth.BandwidthController.DownloadBytesPerSecond,
            };
            // Named loggers, so the log4net configuration can send transfer errors to appenders of
            // their own.
            serviceLocator.Download.ErrorLog = LogManager.GetLogger("DownloadErrors");
            serviceLocator.Upload.UploadThrottler = new Bandwidth.Throttler
            {
                BytesPerSecondCallback = () => serviceLocator.Bandwidth.BandwidthController.UploadBytesPerSecond,
            };
            serviceLocator.Upload.ErrorLog = LogManager.GetLogger("UploadErrors");
            serviceLocator.Upload.Uploader = new Uploader();
            serviceLocator.Upload.UploadStrategy = new UploadStrategy();
            // The checker asks the service about at most Count contents a round, a round each Interval.
            serviceLocator.Upload.UploadChecker = new UploadChecker { Count = 100, Interval = TimeSpan.FromSeconds(1) };
            serviceLocator.Upload.UploadRequestAdapter = new UploadRequestAdapter();
            serviceLocator.Upload.UploadTransfer = new UploadTransfer();

            // Upgrade
            serviceLocator.Upgrade.UpgradeTracker = new UpgradeTracker();
            serviceLocator.Upgrade.SyncPointStateXmlUpgrade = new SyncPointStateXmlUpgrade();
            serviceLocator.Upgrade.StorageEndPointSetUpgrade = new StorageEndPointSetUpgrade();
            serviceLocator.Upgrade.QuotaSetUpgrade = new QuotaSetUpgrade();
            serviceLocator.Upgrade.SetCantUpload = new SetCantUpload();
            // Gets the settings object directly rather than through the locator.
            serviceLocator.Upgrade.BandwidthControlSettingsUpgrade = new BandwidthControlSettingsUpgrade(settings);
            serviceLocator.Upgrade.UpgradeExclusionsState = new UpgradeExclusionsState();
            serviceLocator.Upgrade.UpgradeToPolicyExclusions = new UpgradeToPolicyExclusions();
            // Added in a fixed order, which the list keeps.
            serviceLocator.Upgrade.PlatformSpecificUpgraders.Add(new Windows.UpgradeFromNestedSyncpoints());
            serviceLocator.Upgrade.PlatformSpecificUpgraders.Add(new BandwidthControlSettingsRateLimitEnabledUpgrade());
            serviceLocator.Upgrade.PlatformSpecificUpgraders.Add(new WebDriveUnmapper());
            serviceLocator.Upgrade.PlatformSpecificUpgraders.Add(new WebDriveCacheCleaner());
            // The cache manager is built only when the upgrader calls the factory.
            serviceLocator.Upgrade.PlatformSpecificUpgraders.Add(new WebDriveCacheToDordalorCacheUpgrader(() => new WebDriveCacheManager(serviceLocator)));

            // Cloud events, metadata, events, certificates
            serviceLocator.CloudEvents.CloudEventTracker = new CloudEventTracker();
            serviceLocator.CloudEvents.CloudEventProcessor = new CloudEventProcessor();
            serviceLocator.MetaData.MetaDataStreamingController = new MetaDataStreamingController();
            serviceLocator.MetaData.MetaDataVerifierController = new MetaDataVerifierController();
            serviceLocator.MetaData.MetaDataVerifier = new MetaDataVerifier();
            serviceLocator.Events.WebSocketClientManager = new WebSocketClientManager();
            serviceLocator.Events.EventConnection = new EventConnection();
            serviceLocator.Events.UnlinkHandler = new UnlinkHandler();
            serviceLocator.Certificate.CertificateManager = new CertificateManager();

            // Drive: the virtual drive runs only where the settings switch it on.
            if (settings.IsDriveEnabled)
            {
                serviceLocator.Drive.DriveHandler = new DriveHandlerImpl(
                    driveLetter => new Windows.Drive.DriveIconManager(driveLetter, serviceLocator),
                    (driverOptions, volumeLabel) => new Drive.FileSystem(serviceLocator, driverOptions.DriveLetter, volumeLabel));
                serviceLocator.Drive.SyncPointLinkManager = new SyncPointLinkManager();
            }
            else
            {
                serviceLocator.Drive.DriveHandler = new DisabledDriveHandler();
                serviceLocator.Drive.SyncPointLinkManager = new DisabledSyncPointLinkManager();
            }
            serviceLocator.Drive.DriveCacheManager = new DriveCacheManager();
            // The thumbnail caches take the compressor when they are made.
            serviceLocator.Drive.DataCompressor = new GZipDataCompressor();
            serviceLocator.Drive.ThumbnailsStrategy = new ThumbnailsStrategy();
            serviceLocator.Drive.ImageFileThumbnailsCache = new ImageFileThumbnailsCache(serviceLocator);
            serviceLocator.Drive.OfficeFileThumbnailsCache = new OfficeFileThumbnailsCache(serviceLocator);
            // The service takes the image cache, the sets and the web services client when it is made.
            serviceLocator.Drive.ThumbnailsService = new ThumbnailsService(serviceLocator);
            serviceLocator.Drive.ShellWatcher = new ShellWatcher();
            serviceLocator.Drive.FileReadWriterProvider = new FileReadWriterProvider(serviceLocator);
            serviceLocator.Drive.FileChunkService = new FileChunkService(serviceLocator);

            // In-use notifications
            // The Office controller closes and reopens the files of the Office applications the tracker follows.
            var inUseTracker = settings.DisableInUseNotifications ? null : new InUseTracker();
            serviceLocator.InUseNotifications.InUseTracker = inUseTracker ?? (IInUseTracker)new DisabledInUseTracker();
            // The casts give each conditional's branches a common type, which C# requires. The
            // same holds for the interface casts in the lines above and in the sync status choice.
            serviceLocator.InUseNotifications.FileVersionController = inUseTracker == null ? new DisabledFileVersionController() : (FileVersionController)new OverFileVersionController(inUseTracker);
            serviceLocator.InUseNotifications.InUseMediator = new InUseMediator();
            // The input hooks are set by the tracker on the UI fiber, once the client has started.
            serviceLocator.InUseNotifications.InUseInputHooks = new InUseInputHooks(new Input.MouseEventSource(), new Input.KeyboardEventSource());

            // Move and rename
            serviceLocator.MoveRename.MoveRenameStrategy = new MoveRenameStrategy();
            serviceLocator.MoveRename.MoveRenamer = new MoveRenamerWithCacheSupport();
            serviceLocator.MoveRename.RemoteMoveRenamer = new RemoteMoveRenamer();
            serviceLocator.MoveRename.UnableToMoveTrackedItemHandler = new UnableToMoveTrackedItemHandler();

            // Sync status, bandwidth
            serviceLocator.SyncStatus.SyncStatusManager = settings.IsSyncStatusEnabled ? (ISyncStatusManager)new SyncStatusManager() : new DisabledSyncStatusManager();
            serviceLocator.Bandwidth.BandwidthController = new Bandwidth.BandwidthController();
            serviceLocator.WOPI.WopiStrategy = new WopiStrategy();
            // One filter is built per rule.
            serviceLocator.Bandwidth.EnterpriseNetworkFilter = new EnterpriseNetworkFilter(rule => new RegexNetworkFilter(rule));
        }

        /// <summary>
        /// One executor runs every fiber's actions, so pausing or wrapping it reaches them all.
        /// Each part gets a started fiber of its own from CreateNewFiber.
        /// </summary>
        private static void LoadThreading(ServiceLocator serviceLocator)
        {
            // Shared with LoadIO through Threading.Executor, so the IO fiber runs on it too.
            var executor = new Executor();
            serviceLocator.Threading.Executor = executor;
            serviceLocator.Threading.Pauser = new Pauser();
            serviceLocator.Threading.Sleeper = new ThreadSleeper();
            serviceLocator.Threading.Monitor = new ThreadMonitor();
            // Named after the owner's runtime type, so two owners of the same type get threads of
            // the same name. Started before it is returned, so owners can enqueue at once.
            serviceLocator.Threading.CreateNewFiber = owner =>
            {
                var fiber = new ThreadFiber(executor, owner.GetType().Name, true, ThreadPriority.Normal);
                fiber.Start();
                return fiber;
            };
        }

        /// <summary>
        /// The IO fiber runs on a thread of its own that the locator names, so the cache can tell
        /// whether it is called on the IO thread. StartState starts the fiber.
        /// </summary>
        private static void LoadIO(ServiceLocator serviceLocator)
        {
            var ioThread = new IoThreadAdapter();
            serviceLocator.IO.Thread = ioThread.Thread;
            serviceLocator.IO.Fiber = new StateFiberWrapper(new BaseFiber(ioThread, serviceLocator.Threading.Executor), "IO");
            serviceLocator.IO.DataStore = new DataStore();
            serviceLocator.IO.DataStoreConnector = new DataStoreConnector();
            serviceLocator.IO.DataStoreUpgrader = new DataStoreUpgrader();
            serviceLocator.IO.FileSystemAdapter = new FileSystemAdapter();
            serviceLocator.IO.FileSystem = new IO.FileSystem();
            serviceLocator.IO.IoDeleter = new IoDeleter();
            serviceLocator.IO.IniFileWrapper = new IniFileWrapper();
            serviceLocator.IO.Watcher = new SyncPointWatcher();
        }

        /// <summary>Hands the IO fiber's flushes to one background thread, in order.</summary>
        private sealed class IoThreadAdapter : IThreadAdapter
        {
            /// <summary>
            /// The default backing store is a ConcurrentQueue, so actions run one at a time, in the
            /// order Invoke added them.
            /// </summary>
            private readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();

            public IoThreadAdapter()
            {
                // Nothing here calls CompleteAdding, so Run waits for more actions for the life of
                // the process. IsBackground keeps the thread from holding the process open.
                this.Thread = new Thread(this.Run) { Name = "IO", IsBackground = true };
                this.Thread.Start();
            }

            public Thread Thread { get; }

            public void Invoke(Action action)
            {
                this.actions.Add(action);
            }

            private void Run()
            {
                foreach (var action in this.actions.GetConsumingEnumerable())
                {
                    // An exception from an action is not caught here. Unhandled on this thread, it
                    // ends the process.
                    action();
                }
            }
        }
    }
}
