/*
 * UILocator is the registry that the WPF client's UI pieces find each other through: view and
 * view-model factories, "show" and "browse" actions, and service objects are all settable
 * properties, and nothing here builds them. Except for UIEvents and
 * ShowFileLockExpirationTimeLeft, every property starts null and must be assigned before it is
 * read or invoked. Startup is meant to go in three steps: assign the properties, call Initialize
 * so each listed service receives this locator, then call Start. Two events,
 * ApplicationExitingSync and Quitting, let listeners react to shutdown. They are raised through
 * ExitSyncHandler and OnQuitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Handlers;
using Dordalor.Client.UI.WPF.Migrators;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.Presenters;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.View.FileLocking;
using Dordalor.Client.UI.WPF.View.Setup;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
using Dordalor.Client.UI.WPF.ViewModel.InUse;
using Dordalor.Client.UI.WPF.ViewModel.ManageFolders;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Dordalor.Client.UI.WPF.Windows;
using Dordalor.Client.WOPI;
using Action = System.Action;
using UnlinkingWindow = Dordalor.Client.UI.WPF.View.UnlinkingWindow;
using System.Collections.Immutable;
using FileLock = Dordalor.Client.Cache.FileLock;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Holds no UI logic of its own: each member is either a delegate slot, a service reference or
    /// a simple flag, plus the Initialize/Start pass over the services returned by Objects.
    /// </summary>
    public class UILocator
    {
        /// <summary>
        /// helpUrl and okButtonText default to null, so callers may pass just the message and
        /// title.
        /// </summary>
        public delegate void ShowMessageWindowDelegate(string userFriendlyMessage, string title, string helpUrl = null, string okButtonText = null);
        /// <summary>
        /// The bool result is the user's answer: true when the confirm choice is taken. Button
        /// captions are optional and default to null.
        /// </summary>
        public delegate bool AskConfirmationDelegate(string title, string message, string confirmButtonText = null, string cancelButtonText = null);
        public delegate void ShowDialogMessageWindowDelegate(MessageWindowOptions options);
        /// <summary>
        /// Created eagerly, unlike the other properties, so publishers and subscribers can use it
        /// as soon as the locator exists. Assigning a new channel replaces it for later users only.
        /// </summary>
        public IChannel<FileInUse> ShowFileLockExpirationTimeLeft { get; set; } = new Channel<FileInUse>();

        private bool setupComplete;
        private bool isUserAcknowldgingSyncErrors;
        private string driveCachePath;
        /// <summary>
        /// Keyed by string, so it holds at most one alert per key. Its contents are exposed only
        /// through FileAlertsWithSyncErrors.
        /// </summary>
        private Dictionary<string, AlertMessage> fileAlertsWithSyncErrors = new Dictionary<string, AlertMessage>();

        /// <summary>
        /// Only UIEvents is created here. Every factory, action and service stays null until
        /// assigned from outside.
        /// </summary>
        public UILocator()
        {
            UIEvents = new UIEvents();
        }

        /// <summary>
        /// Has the (object, EventArgs) shape, so it can be attached directly as an EventHandler.
        /// The null check keeps it from throwing when nobody subscribed to ApplicationExitingSync.
        /// </summary>
        public void ExitSyncHandler(object sender, EventArgs args)
        {
            if (ApplicationExitingSync != null)
            {
                ApplicationExitingSync();
            }
        }

        public event Action ApplicationExitingSync;
        public CertificateErrorMessageController CertificateErrorMessageController { get; set; }

        #region  Factories
        /// <summary>
        /// The bool argument is passed straight to whatever factory is assigned. Its meaning is
        /// decided there.
        /// </summary>
        public Func<bool, ISsoViewModel> CreateSsoViewModel { get; set; }
        public Func<ISsoViewModel, string, ISSOWindow> CreateSSODialog { get; set; }
        public Func<ISettingsViewModel> CreateSettingsViewModel { get; set; }
        public Func<IManageFoldersViewModel> CreateManageFoldersViewModel { get; set; }
        public Func<IFileTypeExclusionsViewModel> CreateFileTypeExclusionsViewModel { get; set; }
        /// <summary>
        /// Builds the exclusions view model for one sync point, identified by its SyncPointId.
        /// </summary>
        public Func<SyncPointId, IFolderExclusionsViewModel> CreateFolderExclusionsViewModel { get; set; }
        public Func<string, IExcludeFileViewModel> CreateExcludeFileViewModel { get; set; }
        public Func<IncludePathMessage, IncludeFileViewModel> CreateIncludeFileViewModel { get; set; }
        public Func<string, SharedLinkViewModel> CreateShareLinkViewModel { get; set; }
        public Func<SyncPointViewModel, ISyncPointRemovalViewModel> CreateSyncPointRemovalViewModel { get; set; }
        public Func<UpdateAvailable, UpdateAvailableViewModel> CreateUpdateAvailableViewModel { get; set; }
        public Func<IRecoverTokenViewModel> CreateRecoverTokenViewModel { get; set; }
        public Func<IEnumerable<SyncPoint>, IExternalSyncPointsViewModel> CreateExternalSyncPointsViewModel { get; set; }
        public Func<IUpgradeToPolicyExclusionsViewModel> CreateUpgradeToPolicyExclusionsViewModel { get; set; }
        public Func<MigrateNestedSyncPoints, IMigrateNestedSyncPointsViewModel> CreateMigrateNestedSyncPointsViewModel { get; set; }

        /// <summary>
        /// Window factories take an already created view model, so callers pair them:
        /// CreateSettingsViewModel first, then CreateSettingsWindow with its result.
        /// </summary>
        public Func<ISettingsViewModel, ISettingsWindow> CreateSettingsWindow { get; set; }
        public Func<IFileTypeExclusionsViewModel, IFileTypeExclusionsWindow> CreateFileTypeExclusionsWindow { get; set; }
        public Func<IFolderExclusionsViewModel, IFolderExclusionsWindow> CreateFolderExclusionsWindows { get; set; }
        public Func<IExcludeFileViewModel, IExcludeFileWindow> CreateExcludeFileWindow { get; set; }
        public Func<ISyncPointRemovalViewModel, ISyncPointRemovalDialog> CreateSyncPointRemovalDialog { get; set; }
        public Func<UpdateAvailableViewModel, UpdateAvailableWindow> CreateUpdateAvailableWindow { get; set; }
        public Func<ManageSyncPointParticipantsViewModel, Window> CreateManageSyncPointParticipantsWindow { get; set; }
        public Func<IManageBandwidthWindow> CreateManageBandwidthWindow { get; set; }
        public Func<IInUsePopupView> CreateInUsePopupView { get; set; }
        public Func<SyncPath, ActiveBindableObject> CreateInUsePopupViewModel { get; set; }
        /// <summary>
        /// Returns Task&lt;Window&gt;, so callers must await the result before showing it, unlike
        /// the other window factories.
        /// </summary>
        public Func<SharedLinkViewModel, Task<Window>> CreateSharedLinkWindow { get; set; }
        public Func<ShareFolderViewModel, Window> CreateShareFolderWindow { get; set; }
        public Func<UnlinkingWindow> CreateUnlinkingWindow { get; set; }
        public Func<IMigrateNestedSyncPointsViewModel, IMigrateNestedSyncPointsWindow> CreateMigrateNestedSyncPointsWindow { get; set; }
        public Func<StorageEndpoint,SyncPoint, IStorageEndpointAuthViewModel> CreateStorageEndpointAuthViewModel { get; set; }
        public Func<IStorageEndpointAuthViewModel, IStorageEndpointAuthWindow> CreateStorageEndpointAuthWindow { get; set; }
        public Func<IExternalSyncPointsViewModel, IExternalSyncPointsWindow> CreateExternalSyncPointsWindow { get; set; }
        /// <summary>
        /// Shares its signature with CreateExternalSyncPointsWindow but is a separate slot, so both
        /// must be assigned independently.
        /// </summary>
        public Func<IExternalSyncPointsViewModel, IExternalSyncPointsWindow> CreateDeletedExternalSyncPointsWindow { get; set; }
        public Func<IUpgradeToPolicyExclusionsViewModel, IUpgradeToPolicyExclusionsWindow> CreateUpgradeToPolicyExclusionsWindow { get; set; }

        public Func<LockFileDialogViewModel, LockFileWindow> CreateLockFileWindow { get; set; }
        public Func<NonOwnerFileLockDetailsViewModel, NonOwnerFileLockDetailsWindow> CreateNonOwnerFileLockDetailsWindow { get; set; }
        public Func<OwnerFileLockDetailsViewModel, OwnerFileLockDetailsWindow> CreateOwnerFileLockDetailsWindow { get; set; }
        public Func<OpeningLockedFileInOfficeOnlineViewModel, OpeningLockedFileInOfficeOnlineWindow> CreateOpenLockedFileInOfficeOnlineWindow { get; set; }
        public Func<string, PolicyProtectionStatusResult, IConfirmationViewModel> CreateShareFileConfirmationViewModel { get; set; }
        public Func<string, PolicyProtectionStatusResult, IErrorDialogViewModel> CreateShareFileForbiddenViewModel { get; set; }
        public Func<string, bool, IErrorDialogViewModel> CreateShutdownViewModel { get; set; }
        /// <summary>
        /// Builds the setup page shown for a given RegistrationStep, bound to the shared register
        /// view model.
        /// </summary>
        public Func<RegistrationStep, IRegisterViewModel, System.Windows.FrameworkElement> CreateSetupPage { get; set; }
        #endregion  Factories
        #region Registration Bindings
        /// <summary>
        /// Status window instance itself, unlike most entries here, which are delegates that create
        /// or show windows.
        /// </summary>
        public ISynchronizationStatusWindow StatusWindow { get; set; }
        public Action<bool> ShowStatusWindowWithFadeAway { get; set; }
        public Func<bool> IsStatusWindowShowing { get; set; }

        public Action ShowSettingsWindow { get; set; }
        public Action ShowManageFolderWindow { get; set; }
        public Action<string> ShowSharedLinkWindow { get; set; }
        public Action<string> ShowExcludeFileWindow { get; set; }
        public Action<string> ShowFreeUpSpaceDialog { get; set; }
        public Action<string> ShowLockFileWindow { get; set; }
        public Action<IncludePathMessage> ShowIncludeFileWindow { get; set; }
        public Action<UpdateAvailable> ShowUpdateAvailable { get; set; }
        public Action<BrowseSyncpointDetails> BrowseSyncPointOnline { get; set; }
        /// <summary>
        /// Returns whether the user confirmed sharing the path given the policy protection result.
        /// </summary>
        public Func<string, PolicyProtectionStatusResult, bool> ShowShareFileConfirmation { get; set; }
        public Action<string, PolicyProtectionStatusResult> ShowFileShareForbiddenDialog { get; set; }
        public Action<string, bool> ShowShutdownConfirmation { get; set; }
        public Action BrowseToMyDordalor { get; set; }
        public Action BrowseToOnlineFileBrowser { get; set; }
        public Action<string> BrowseToTagsSearch { get; set; }
        public Action<SyncPath> BrowseToSyncPath { get; set; }
        public Action BrowseToFeedbackPage { get; set; }

        public Action SyncAllFolders { get; set; }
        public Action<bool> MoveLocalSyncPointsToSyncDrive { get; set; }
        public Action ShowFreeUpSpaceInformationWindow { get; set; }
        public Action GetHelp { get; set; }
        public Action ShowAboutWindow { get; set; }
        public Action ShowTraceWindow { get; set; }
        public QuitDelegate Quit { get; set; }
        public Action ShowRecentFiles { get; set; }
        public Action ShowSyncStatusWindow { get; set; }
        public Action<string> ShowLowFreeSpaceOnFavoriteWindow { get; set; }
        /// <summary>
        /// The bool result reports the outcome of the location-change window for the given view
        /// model.
        /// </summary>
        public Func<ChangeSyncPointLocationViewModel, bool> ShowChangeSyncPointLocationWindow { get; set; }
        public Func<string, string, FolderBrowserDialogResult> ShowFolderBrowserDialog { get; set; }
        public Action<CantCreateSyncpointException> ShowCanNotCreateSyncPointAlertWindow { get; set; }
        public Action<string, CanMapAtPathStatus> ShowCanNotAddSyncPointAlertWindow { get; set; }
        public Action<string, CanUnmap> ShowCanNotUnmapSyncPointAlertWindow { get; set; }
        public Action<string, CanMapAtPathStatus> ShowCanNotMapAtPathAlertWindow { get; set; }
        public Action ShowShellIconsFix { get; set; }
        /// <summary>
        /// Returns a Task, so callers should await it to know when the confirmed deletion has
        /// finished.
        /// </summary>
        public Func<SyncPointViewModel, Task> DeleteSyncPointWithConfirmation { get; set; }
        /// <summary>
        /// Shows message window. This is equivalent of a message box (info and confirmations.
        /// </summary>
        public ShowMessageWindowDelegate ShowMessageWindow { get; set; }
        /// <summary>
        /// Both AskConfirmation and ShowMessageWindow use the named delegates above so optional
        /// captions and help links can be omitted at call sites.
        /// </summary>
        public AskConfirmationDelegate AskConfirmation { get; set; }
        public ShowDialogMessageWindowDelegate ShowDialogMessageWindow { get; set; }
        /// <summary>
        /// These dialog slots return bool?, so a caller must handle null as well as true and false.
        /// </summary>
        public Func<ConfirmationDialogViewModel, bool?> ShowDialogWindow { get; set; }
        public Func<ConversionFoldersInformationViewModel, bool?> ShowDialogWithDirectories { get; set; }
        public Func<NotifyOpenFilesWindowViewModel, bool?> ShowNotifyOpenFilesWindow { get; set; }
        public Func<AlertMessage, IAlertMessageViewModel> CreateAlertMessageViewModel { get; set; }

        public Func<AlertMessage, IHighPriorityAlertWindow> CreateHighPriorityAlertWindow { get; set; }

        public Action<string> OpenFile { get; set; }
        public Action<string> OpenDirectory { get; set; }

        /// <summary>
        /// IconView is first in Objects, so it is initialized and started before the other
        /// services.
        /// </summary>
        public IIconView IconView { get; set; }

        public UIEvents UIEvents { get; set; }

        /// <summary>
        /// Retlang fiber reference. It is not part of Objects, so Initialize and Start do not touch
        /// it.
        /// </summary>
        public IFiber Fiber { get; set; }

        public ISyncService SyncService { get; set; }

        public Service.Events Events { get; set; }
        public IUISettings UISettings { get; set; }
        public IUIPlatform UIPlatform { get; set; }
        public IAlertManager AlertManager { get; set; }
        public IUserSettings UserSettings { get; set; }

        /// <summary>
        /// Plain flag with no change notification. Readers see whatever was last assigned.
        /// </summary>
        public bool IsDriveEnabled { get; set; }
        #endregion  delegates and function pointers

        #region Filelocking
        public Action<string> ShowShareFolderWindowForPath { get; set; }
        public Action<SyncPoint> ShowShareFolderWindowForSyncPoint { get; set; }
        public Action<SyncPoint> ShowManageSyncPointParticipantsWindow { get; set; }
        public Func<SyncPath, ShareFolderViewModel> CreateShareFolderViewModelForPath { get; set; }
        public Func<SyncPoint, ShareFolderViewModel> CreateShareFolderViewModelForSyncPoint { get; set; }
        public Func<ResharingSettingsViewModel, bool> ShowResharingSettingsWindow { get; set; }
        public Action<string, CanShareSyncPathStatus> ShowCanNotShareSyncPointAlertWindow { get; set; }

        public Func<string, FileLockTriggeringAction, LockFileDialogViewModel> CreateLockFileDialogViewModel { get; set; }
        public Func<string, FileLock, NonOwnerFileLockDetailsViewModel> CreateNonOwnerFileLockDetailsViewModel { get; set; }
        public Func<string, FileLock, FileLockTriggeringAction, OwnerFileLockDetailsViewModel> CreateOwnerFileLockDetailsViewModel { get; set; }
        public Func<string, WopiOpenFileAction, OpeningLockedFileInOfficeOnlineViewModel> CreateOpenLockedFileInOfficeOnlineViewModel { get; set; }
        public Func<InUseState, FileInUse, FileLock, LockOwnerContentViewModel> CreateLockOwnerContentViewModel { get; set; }
        public Func<InUseState, FileInUse, bool, NoLockContentViewModel> CreateNoLockContentViewModel { get; set; }

        public Action<string, FileLock> ShowFileLockDetailsWindow { get; set; }
        public Action<string, WopiOpenFileAction> ShowFileLockOfficeOnlineWarnDialog { get; set; }
        /// <summary>
        /// Returns a bool for the given sync point. The result is defined by the assigned
        /// implementation.
        /// </summary>
        public Func<SyncPoint, bool> PromptFor2ndLayerAuthIfNeeded { get; set; }
        /// <summary>
        /// Async counterpart for certificate prompting. Callers await the bool result.
        /// </summary>
        public Func<SyncPoint, Task<bool>> PromptForCertificateIfNeededAsync { get; set; }
        #endregion

        public Action OpenDordalorFolder { get; set; }
        /// <summary>
        /// Lets UI code ask for a refresh interval instead of hard-coding one.
        /// </summary>
        public Func<TimeSpan> GetSafeUIRefreshInterval { get; set; }

        public Func<bool> CheckIfConnectedToNetworkOrNotify { get; set; }

        /// <summary>
        /// Takes the work to run as an Action. Where and when it runs depends on the assigned
        /// implementation.
        /// </summary>
        public Action<Action> RunInBackground { get; set; }


        /// <summary>
        /// Both in-use presenters appear in Objects, badge before popup, so they are initialized
        /// and started in that order.
        /// </summary>
        public IInUsePopupPresenter InUsePopupPresenter { get; set; }

        public IInUseBadgePresenter InUseBadgePresenter { get; set; }
        public IUnlockFileHandler UnlockFileHandler { get; set; }
        public Dordalor.Client.Events.SystemSettingsManager SystemSettingsManager { get; set; }
        public Dordalor.Client.Windows.SystemLocaleSettingsManager SystemLocaleSettingsManager { get; set; }

        /// <summary>
        /// Check whether can we create an out share link in current configuration of Dordalor.
        /// </summary>
        public Func<string, ShareFileUrlStatus> CanGetShareFileUrl { get; set; }
        /// <summary>
        /// Get an out share link for an object.
        /// </summary>
        public Func<string, IEnumerable<string>, IEnumerable<Guid>, System.Security.SecureString, string, bool, bool, bool, ShareLinkExpirationPolicy, int, bool, IrmRoleType, ShareLinkType, LinkPermissionType, ShareResourceType, string> GetShareFileUrl { get; set; }

        public Action<string> LaunchUrl { get; set; }
        public Action<string> LaunchMail { get; set; }

        /// <summary>
        /// Clock supplied from outside, so time-dependent UI code can be given a fixed time.
        /// </summary>
        public Func<DateTime> GetUtcNow { get; set; }


        public IRecentlyDownloadedFileList RecentlyDownloadedFileList { get; set; }

        /// <summary>
        /// Runs the action with the syncd drive reentrant logging turned off.
        /// </summary>
        public Action<Action> RunWithSyncdDriveReentrantLoggingOff { get; set; }

        public ILauncher Launcher { get; set; }
        public IUIApplication UIApplication { get; set; }
        public IUILogger UILogger { get; set; }
        public IProxySettings ProxySettings { get; set; }
        public ILogFilesManager LogFilesManager { get; set; }
        public ISystemIconManager SystemIconManager { get; set; }
        /// <summary>
        /// Raised only through OnQuitting. Nothing in this class raises it otherwise.
        /// </summary>
        public event Action Quitting;

        /// <summary>
        /// Nullable, so it has three states. Null means no value has been assigned yet.
        /// </summary>
        public bool? Completed { get; set; }

        /// <summary>
        /// Specifies whether the main UI is setup completed.
        /// </summary>
        public bool SetupComplete
        {
            // Plain pass-through to the field. The class does not raise change notifications, so
            // bindings will not see updates to it.
            get { return setupComplete; }
            set { setupComplete = value; }
        }

        /// <summary>
        /// Null check avoids a NullReferenceException when no handler is subscribed to Quitting.
        /// </summary>
        public void OnQuitting()
        {
            if (Quitting != null)
                Quitting();
        }

        /// <summary>
        /// Backed by a private field. Like SetupComplete, it does no validation and raises no
        /// notification.
        /// </summary>
        public bool IsUserAcknowledgingSyncErrors
        {
            get { return isUserAcknowldgingSyncErrors; }
            set { isUserAcknowldgingSyncErrors = value; }
        }

        /// <summary>
        /// Stores the path as given. Null or empty values are accepted unchanged.
        /// </summary>
        public string DriveCachePath
        {
            get { return driveCachePath; }
            set { driveCachePath = value; }
        }

        public ISpaceInDriveProvider SpaceInDriveProvider { get; set; }

        public bool IsRunningOnCitrixVDI { get; set; }

        public IApplicationStartedHandler ApplicationStartedHandler { get; set; }

        public IXmlToRegistryMigrator XmlToRegistryMigrator { get; set; }
        
        public INewSyncpointWindowManager NewSyncpointWindowManager { get; set; }

        /// <summary>
        /// Returns the dictionary's live Values view, not a copy. Enumerating it while the
        /// dictionary changes throws InvalidOperationException.
        /// </summary>
        public IEnumerable<AlertMessage> FileAlertsWithSyncErrors
        {
            get { return fileAlertsWithSyncErrors.Values; }
        }

        /// <summary>
        /// Iterator that yields 17 service references in a fixed order and is re-evaluated on every
        /// enumeration. It reflects current property values and yields null for any that are
        /// unassigned. Properties not listed, such as UserSettings, UnlockFileHandler,
        /// NewSyncpointWindowManager and Fiber, are never initialized or started by this class.
        /// </summary>
        public IEnumerable<object> Objects
        {
            get
            {
                yield return IconView;
                yield return this.SyncService;
                yield return Events;
                yield return UISettings;
                yield return UIPlatform;
                yield return AlertManager;
                yield return CertificateErrorMessageController;
                yield return Launcher;
                yield return this.UIApplication;
                yield return this.ProxySettings;
                yield return LogFilesManager;
                yield return InUseBadgePresenter;
                yield return InUsePopupPresenter;
                yield return SystemLocaleSettingsManager;
                yield return SpaceInDriveProvider;
                yield return ApplicationStartedHandler;
                yield return XmlToRegistryMigrator;
            }
        }

        /// <summary>
        /// Must run after the services are assigned, since Objects reads the properties at that
        /// moment. An entry assigned later is not initialized retroactively.
        /// </summary>
        public void Initialize()
        {
            foreach (var obj in Objects)
            {
                // The as cast yields null both for unassigned entries and for services that do not
                // implement IUIInitializable, so both are skipped without error.
                var initializable = obj as IUIInitializable;
                if (initializable != null)
                    initializable.Initialize(this);
            }
        }

        /// <summary>
        /// Starts services in the same order as Objects. No check prevents calling Start before
        /// Initialize, or calling it twice.
        /// </summary>
        public void Start()
        {
            // OfType drops null entries and non-startable services, so unassigned properties are
            // skipped here too.
            foreach (var startable in Objects.OfType<IStartable>())
            {
                startable.Start();
            }
        }
    }
}
