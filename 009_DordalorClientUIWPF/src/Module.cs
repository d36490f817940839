/*
 * Connects the WPF UI layer to the client services. The constructor keeps the two locators, and
 * Load fills UILocator with presenters, factory delegates, the UI fiber and the shared user
 * settings, then starts the sync status presenter. The share delegates turn web-service and REST
 * exceptions into their Client.Service counterparts. The invalid-machine and remote-wipe events
 * register a settings reset that runs when the application exits. Load must be called after
 * construction, because until then none of these UILocator members are set by this class.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Handlers;
using Dordalor.Client.UI.WPF.Migrators;
using Dordalor.Client.UI.WPF.Presenters;
using Dordalor.Client.UI.WPF.UserSettings;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.View.InUse;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.InUse;
using System;
using Dordalor.Client.Rest;
using System.Security;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF
{
    public sealed class Module
    {
        private readonly ServiceLocator serviceLocator;
        private readonly UILocator uiLocator;

        // Parent presenter for all calls and events in the subsystem
        // it will be eventually clean up itself when all dependant presenters will got closed
        private ISyncStatusPresenter syncStatusPresenter;
        private IManageFoldersPresenter manageFoldersPresenter;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof (Module));

        /// <summary>
        /// Both locators are checked here, so Load and the captured lambdas can dereference them
        /// without further null checks.
        /// </summary>
        public Module(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            if (serviceLocator == null)
            {
                throw new ArgumentNullException("serviceLocator");
            }

            if (uiLocator == null)
            {
                throw new ArgumentNullException("uiLocator");
            }

            this.serviceLocator = serviceLocator;
            this.uiLocator = uiLocator;
        }

        public void Load()
        {
            // The presenters are created first because later lines bind their ShowWindow methods
            // into the locator.
            syncStatusPresenter = new SyncStatusPresenter(serviceLocator, uiLocator);
            manageFoldersPresenter = new ManageFoldersPresenter(uiLocator); 
            // The browse action is wrapped in uiLocator.RunInBackground instead of calling
            // BrowseToSyncPath directly, and the service lookup for the URL happens inside that
            // wrapper.
            uiLocator.BrowseToSyncPath = syncPath => uiLocator.RunInBackground(() => BrowseToSyncPath(syncPath));
            uiLocator.UILogger = new UILogger(serviceLocator.Logger);
            uiLocator.ShowSyncStatusWindow = syncStatusPresenter.ShowWindow;
            uiLocator.ShowManageFolderWindow = manageFoldersPresenter.ShowWindow;
            // These factories build a new view model or window on every call and never cache one.
            uiLocator.CreateSettingsViewModel = () => new SettingsViewModel(uiLocator, serviceLocator);
            uiLocator.CreateFileTypeExclusionsViewModel = () => new FileTypeExclusionsViewModel(uiLocator);
            uiLocator.CreateManageBandwidthWindow = () => new ManageBandwidthWindow(new ManageBandwidthViewModel(uiLocator, serviceLocator));
            // The in-use popup follows the system's and the locale's settings changes.
            uiLocator.SystemSettingsManager = (SystemSettingsManager)serviceLocator.SystemSettingsManager;
            // The locale manager is built on the cast settings manager, so the cast on the line
            // before must succeed or Load throws InvalidCastException.
            uiLocator.SystemLocaleSettingsManager = new Dordalor.Client.Windows.SystemLocaleSettingsManager(uiLocator.SystemSettingsManager);
            uiLocator.CreateInUsePopupView = () => new InUsePopupView(uiLocator);
            uiLocator.CreateInUsePopupViewModel =
                (syncPath => new InUsePopupViewModel(serviceLocator, uiLocator, syncPath));
            
            uiLocator.ShowManageFolderWindow = manageFoldersPresenter.ShowWindow;
            uiLocator.CreateRecoverTokenViewModel = () => new RecoverTokenViewModel(serviceLocator, uiLocator);

            // Set application UI thread
            serviceLocator.Threading.UiFiber = uiLocator.Fiber;

            // Initialize InUse file UI components if not using a fake InUse tracker
            if (serviceLocator.InUseNotifications.InUseTracker is Client.InUseNotifications.InUseTracker)
            {
                // The badge and popup presenters are assigned only when the tracker is the
                // concrete InUseTracker type, and otherwise Load leaves them unassigned.
                uiLocator.InUseBadgePresenter = new InUseBadgePresenter(serviceLocator, uiLocator);
                uiLocator.InUsePopupPresenter = new InUsePopupPresenter(serviceLocator, uiLocator);
            }
            uiLocator.UnlockFileHandler = new UnlockFileHandler(uiLocator);
            // Only the boolean answer is returned, and the sync point from the out parameter is
            // discarded.
            uiLocator.CanGetShareFileUrl = path =>
                {
                    SyncPoint syncPoint;
                    return serviceLocator.Sync.ShareStrategy.CanGetShareFileUrl(new SyncPath(path), out syncPoint);
                };

            // The sync point is resolved again through CanGetShareFileUrl and passed to ShareFile
            // with the same SyncPath. Each of the two caught exception types is rethrown as its
            // Client.Service equivalent, with the original as inner exception, and any other
            // exception propagates unchanged.
            uiLocator.GetShareFileUrl =
                (path, userEmailAddress, companyGroupIds, passwordForSharedLink, emailMessage, sendEmail, vriSettingOn,
                passwordSettingOn, expirationPolicy, expiryInDays, irmProtectionOn, role, shareLinkType, permissionType, shareResourceType) =>
                {
                    var syncePath = new SyncPath(path);

                    SyncPoint syncPoint;
                    serviceLocator.Sync.ShareStrategy.CanGetShareFileUrl(new SyncPath(path), out syncPoint);

                    try
                    {
                        return serviceLocator.Sync.ShareStrategy.ShareFile(syncPoint, syncePath, userEmailAddress, companyGroupIds,  passwordForSharedLink, emailMessage, sendEmail, vriSettingOn, passwordSettingOn, expirationPolicy, expiryInDays, irmProtectionOn, role, shareLinkType, permissionType, shareResourceType);
                    }
                    catch (StorageEndpointWebServicesClient.InvalidStorageEndpointToken e)
                    {
                        // Converting between openerly avaialble class and webservice generated class in a middle
                        // of service call
                        throw new Service.InvalidStorageEndpointToken(e.Message, e);
                    }
                    catch (Client.Rest.Error.PolicyProtectedShareException e)
                    {
                        throw new Client.Service.PolicyProtectedShareException(e.Message, e);
                    }
                };

            uiLocator.ApplicationStartedHandler = new ApplicationStartedHandler();
            uiLocator.XmlToRegistryMigrator = new XmlToRegistryMigrator();
            // One UserXmlSettings instance is shared by both locators, so the reset registered
            // below changes the same object the UI reads.
            uiLocator.UserSettings = serviceLocator.Settings.UserSettings = new UserXmlSettings();

            // Initialize runs only after every locator member above has been assigned.
            syncStatusPresenter.Initialize();

            // Both events lead to the same deferred reset, and nothing happens until the
            // application raises BeforeExit.
            serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ => RequestResetSettingsOnExit());
            serviceLocator.Delete.RemoteWipeEndpoint.SubscribeOnProducerThreads(_ => RequestResetSettingsOnExit());
        }

        /// <summary>
        /// Every call adds one more BeforeExit handler. The handler saves ApplicationVersion,
        /// resets the settings and writes the version back, so only the version survives the reset.
        /// Any exception is logged and swallowed, so the exit goes on.
        /// </summary>
        private void RequestResetSettingsOnExit()
        {
            serviceLocator.Application.BeforeExit += (_, __) =>
                {
                    try
                    {
                        var applicationVersion = serviceLocator.Settings.UserSettings.ApplicationVersion;
                        serviceLocator.Settings.UserSettings.Reset();
                        serviceLocator.Settings.UserSettings.ApplicationVersion = applicationVersion;
                    }
                    catch (Exception e)
                    {
                        log.Error("Exception while resetting user settings", e);
                    }
                };
        }

        /// <summary>
        /// The sync point is found for the path, the sync service builds its browse URL, and the
        /// launcher opens that URL. This runs inside the RunInBackground delegate set up in Load.
        /// </summary>
        private void BrowseToSyncPath(SyncPath syncPath)
        {
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            string browseSyncPointUrl = uiLocator.SyncService.GetBrowseSyncPointUrl(new BrowseSyncpointDetails(syncPoint));
            uiLocator.Launcher.LaunchUrl(browseSyncPointUrl);
        }
    }
}
