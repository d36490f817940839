/*
 * Tracks which Office documents are open or being edited on this machine, merges that with the
 * in-use states other machines report through the server, and publishes every change. Win32
 * window-event hooks and input messages feed handlers that run on one fiber. These handlers find
 * the Office window in front, connect to its application through COM, and show or hide a badge
 * tied to that window. Poll requests per Office app type are batched on a channel and handled by
 * PollFilesInUseImplementation. It diffs the open files against the previous snapshot and
 * publishes opened, edited and closed transitions locally and through InUseMediator. Initialize
 * must run before SetEventHooks and Start.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;

using log4net;

using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;

using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.Input;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.InUseNotifications
{
    public partial class InUseTracker : IInUseTracker, IInitializable, IStartable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (InUseTracker));

        /// <summary>
        /// Every value of OfficeAppType, built once. It is used whenever a poll must cover all app
        /// types, as in Start and SchedulePollFilesInUse(null).
        /// </summary>
        private static readonly IList<OfficeAppType> officeAppTypes =
            Enum.GetValues(typeof(OfficeAppType)).OfType<OfficeAppType>().ToList();

        /// <summary>
        /// Upper bound for BlockWhilePublishing during application exit, so shutdown waits about
        /// five seconds for the closed-status messages sent to the mediator.
        /// </summary>
        private static readonly TimeSpan MESSAGE_PUBLISHING_TIMEOUT_ON_EXIT = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Batch window for pollFilesInUseChannel. App types published within one second are
        /// delivered together as one list to PollFilesInUseImplementation, so a burst of window,
        /// input or file events causes one poll rather than one per event.
        /// </summary>
        public static readonly TimeSpan POLL_FILES_IN_USE_DELAY = TimeSpan.FromSeconds(1.0);

        /// <summary>
        /// Written in the logs in place of a window's app type when the window is no Office window.
        /// </summary>
        private const string UnexistingText = "<none>";

        /// <summary>
        /// Shared log text for both the cancellation path and the general failure path in
        /// TryConnectToOfficeApplication.
        /// </summary>
        private const string ConnectionToOfficeAppCancelledLogMessage = "Connection to the Office application has been cancelled.";

        /// <summary>
        /// Log name of a file updated or restored on the server, read from the news feed.
        /// </summary>
        private const string UpdateFileEvent = "FileInUse_FileUpdatedOnServer";

        /// <summary>
        /// Per-document-window trackers, shared with the OfficeApp wrappers built in
        /// CreateOfficeApp. Trackers are looked up here by window handle, created when a window is
        /// first connected, and removed when a window is destroyed, an app disconnects or CleanUp
        /// runs.
        /// </summary>
        private readonly OfficeDocumentStateTrackers officeDocumentStateTrackers;

        /// <summary>
        /// Monitor object that BlockWhilePublishing waits on during exit.
        /// </summary>
        private readonly object publishingPulser;

        /// <summary>
        /// Office main window currently in front, or MainOfficeAppWindow.NON_OFFICE_WINDOW. It is
        /// written on the fiber and read by the hook callbacks before they enqueue work, which is
        /// why it is volatile.
        /// </summary>
        private volatile MainOfficeAppWindow activeOfficeAppWindow;

        /// <summary>
        /// Handle of the Office window whose move or resize is in progress, or IntPtr.Zero. While
        /// it is set, location-change events are dropped and SendInUseBadgeEvent hides the badge
        /// instead of showing it.
        /// </summary>
        private volatile IntPtr resizedAppWindowHandle;

        /// <summary>
        /// One connected OfficeApp per Office process id. The dictionary is immutable, so Add and
        /// Remove produce a new instance and readers such as GetOfficeAppByFileInUse always iterate
        /// a stable set.
        /// </summary>
        private volatile IImmutableDictionary<uint, OfficeApp> processIdToOfficeApp;

        /// <summary>
        /// Source of the object events handled in OnWindowObjectMessageEvent. It is created in
        /// SetEventHooks and detached and disposed in CleanUp.
        /// </summary>
        private WindowEventSource eventSourceWindowObject;

        /// <summary>
        /// Foreground-change events, handled by OnWindowActivationMessageEvent, which
        /// eventSourceWindowMinimizeEnd also uses.
        /// </summary>
        private WindowEventSource eventSourceWindowActivation;

        private WindowEventSource eventSourceWindowMinimizeEnd;

        /// <summary>
        /// Move/size start and end events that set and clear resizedAppWindowHandle.
        /// </summary>
        private WindowEventSource eventSourceWindowMoveSize;

        /// <summary>
        /// Fiber that receives all subscriptions and the work enqueued by the hook callbacks.
        /// Handlers therefore run one at a time, and the state they change needs no locks.
        /// </summary>
        protected IFiber fiber;

        protected ServiceLocator serviceLocator;

        /// <summary>
        /// Carries the app types that need a poll. In Initialize it is subscribed as a batch with
        /// POLL_FILES_IN_USE_DELAY.
        /// </summary>
        private readonly IChannel<OfficeAppType> pollFilesInUseChannel;

        /// <summary>
        /// Every known in-use entry, local and remote, keyed by FileInUseKey. The handlers here
        /// replace the whole dictionary instead of editing it, and the field is volatile. Readers
        /// such as GetEnumerator or FindLocalFileInUse on other threads therefore get a complete
        /// snapshot.
        /// </summary>
        private volatile IDictionary<FileInUseKey, FileInUse> currentFilesInUse;

        /// <summary>
        /// Sets only in-memory defaults. No service is touched until Initialize supplies the
        /// ServiceLocator.
        /// </summary>
        public InUseTracker()
        {
            officeDocumentStateTrackers = new OfficeDocumentStateTrackers();
            publishingPulser = new object();
            activeOfficeAppWindow = MainOfficeAppWindow.NON_OFFICE_WINDOW;
            resizedAppWindowHandle = IntPtr.Zero;
            processIdToOfficeApp = ImmutableDictionary<uint, OfficeApp>.Empty;
            pollFilesInUseChannel = new Channel<OfficeAppType>();
            currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>();
        }

        /// <summary>
        /// Stores the service locator, creates the fiber and wires each message source to a handler
        /// on that fiber. SetEventHooks and Start both depend on the fiber and serviceLocator set
        /// here.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);

            this.serviceLocator.IO.FileCreatedOrModified.Subscribe(fiber, this.OnFileCreatedOrModified);
            this.serviceLocator.Events.FileInUse_FileOpenedOnRemoteComputer.Subscribe(fiber, OnFileInUseFileOpenedOnRemoteComputer);
            this.serviceLocator.Events.FileInUse_FileEditingOnRemoteComputer.Subscribe(fiber, OnFileInUseFileEditingOnRemoteComputer);
            this.serviceLocator.Events.FileInUse_FileClosedOnRemoteComputer.Subscribe(fiber, OnFileInUseFileClosedOnRemoteComputer);
            this.serviceLocator.Events.NewsFeedEvent.Subscribe(fiber, OnNewsFeedEvent);
            this.serviceLocator.InUseNotifications.InUseMediator.FileInUseSubscriptionHandled.Subscribe(fiber, OnFileInUseSubscribed);
            this.serviceLocator.InUseNotifications.LocalMachineSwitchedFileVersion.Subscribe(fiber, OnSwitchedFileVersion);

            this.serviceLocator.Exclude.ExclusionAdded.Subscribe(this.fiber, OnExclusionAdded);
            this.serviceLocator.Exclude.ExclusionsRemoved.Subscribe(this.fiber, OnExclusionsRemoved);
            // A submitted file may now be synced and eligible for in-use events, so every app type
            // is re-polled.
            this.serviceLocator.Sync.FileSubmitted.Subscribe(this.fiber, (_) => this.SchedulePollFilesInUse(null));
            this.serviceLocator.Sync.SyncPointMapped.Subscribe(this.fiber, this.OnSyncPointMapped);
            this.serviceLocator.Sync.SyncPointUnMapped.Subscribe(this.fiber, this.OnSyncPointUnMapped);
            // Deletion hands over the original sync point, whose own SyncPath is used as the
            // removed path.
            this.serviceLocator.Sync.SyncPointDeleted.Subscribe(this.fiber, m => this.OnSyncPointDeleted(m.OriginalSyncPoint));

            // Terminating is a plain .NET event, not a fiber subscription, so
            // OnApplicationTerminating runs on the thread that raises it.
            this.serviceLocator.Application.Terminating += (_, __) => this.OnApplicationTerminating();

            // Messages published within POLL_FILES_IN_USE_DELAY arrive as one list. Duplicate app
            // types in that list are removed later in PollFilesInUseImplementation.
            this.pollFilesInUseChannel.SubscribeToBatch(this.fiber, this.PollFilesInUseImplementation, InUseTracker.POLL_FILES_IN_USE_DELAY);
        }

        /// <summary>
        /// Installs the Win32 window-event hooks and subscribes to messages derived from user
        /// input. Each handler is attached before its source is enabled, so events raised right
        /// after enabling already reach a handler.
        /// </summary>
        public void SetEventHooks()
        {
            this.eventSourceWindowObject = new WindowEventSource(NativeMethods.EventIds.EVENT_OBJECT_CREATE, NativeMethods.EventIds.EVENT_OBJECT_NAMECHANGE);
            this.eventSourceWindowActivation = new WindowEventSource(NativeMethods.EventIds.EVENT_SYSTEM_FOREGROUND, NativeMethods.EventIds.EVENT_SYSTEM_FOREGROUND);
            this.eventSourceWindowMinimizeEnd = new WindowEventSource(NativeMethods.EventIds.EVENT_SYSTEM_MINIMIZEEND, NativeMethods.EventIds.EVENT_SYSTEM_MINIMIZEEND);
            this.eventSourceWindowMoveSize = new WindowEventSource(NativeMethods.EventIds.EVENT_SYSTEM_MOVESIZESTART, NativeMethods.EventIds.EVENT_SYSTEM_MOVESIZEEND);
            this.eventSourceWindowObject.EventRaised += OnWindowObjectMessageEvent;
            this.eventSourceWindowActivation.EventRaised += OnWindowActivationMessageEvent;
            // Restoring a minimized window shares the activation handler, because it is treated
            // like a foreground change.
            this.eventSourceWindowMinimizeEnd.EventRaised += OnWindowActivationMessageEvent;
            this.eventSourceWindowMoveSize.EventRaised += OnWindowMoveSizeMessageEvent;
            this.eventSourceWindowObject.Enable();
            this.eventSourceWindowActivation.Enable();
            this.eventSourceWindowMinimizeEnd.Enable();
            this.eventSourceWindowMoveSize.Enable();

            this.serviceLocator.InUseNotifications.MouseClicked.Subscribe(this.fiber, this.OnMouseInputEvent);
            // FileEditSuspected carries no data that is used; only the current active window
            // decides whether a poll follows.
            this.serviceLocator.InUseNotifications.FileEditSuspected.Subscribe(this.fiber, _ => this.OnFileEditSuspected());
        }

        /// <summary>
        /// A newly mapped sync point may contain files that are already open, so every app type is
        /// polled.
        /// </summary>
        private void OnSyncPointMapped(SyncPoint syncPoint)
        {
            this.SchedulePollFilesInUse(null);
        }

        private void OnSyncPointDeleted(SyncPoint syncPoint)
        {
            this.OnSyncPointDeletedOrUnmapped(syncPoint, syncPoint.SyncPath, syncPointDeleted: true);
        }

        private void OnSyncPointUnMapped(SyncPointUnMappedMessage message)
        {
            this.OnSyncPointDeletedOrUnmapped(message.OriginalSyncPoint, message.SyncPath, syncPointDeleted: false);
        }

        /// <summary>
        /// Drops every entry under syncPath from the snapshot, both local and remote. It publishes
        /// LocalMachineClosedFile for the local ones and asks InUseMediator to unsubscribe the sync
        /// point's files. If no local entry is under the path, it returns before the swap. The
        /// snapshot then stays unchanged, even if remote entries matched.
        /// </summary>
        private void OnSyncPointDeletedOrUnmapped(SyncPoint syncPoint, SyncPath syncPath, bool syncPointDeleted)
        {
            log.DebugFormat("OnSyncPointDeletedOrUnmapped {0} {1}", syncPoint, syncPath);

            IDictionary<FileInUseKey, FileInUse> _currentFilesInUse = currentFilesInUse;
            Dictionary<FileInUseKey, FileInUse> new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>(_currentFilesInUse.Count);
            List<FileInUse> closedLocalFiles = new List<FileInUse>();

            foreach (KeyValuePair<FileInUseKey, FileInUse> kv in _currentFilesInUse)
            {
                FileInUseKey key = kv.Key;
                FileInUse fileInUse = kv.Value;

                // Entries inside the removed path are left out of the new dictionary. Only local
                // ones are remembered for a close notification.
                if (key.SyncPath.IsContainedWithin(syncPath))
                {
                    if (fileInUse.CurrentMachine)
                    {
                        closedLocalFiles.Add(fileInUse);
                    }
                }
                else
                {
                    new_currentFilesInUse[key] = fileInUse;
                }
            }

            if (closedLocalFiles.Count == 0)
            {
                return;
            }

            // Swapped before publishing, so subscribers that query the tracker already see these
            // files as gone.
            this.currentFilesInUse = new_currentFilesInUse;

            var inUseMediator = this.serviceLocator.InUseNotifications.InUseMediator;
            var inUseNotifications = this.serviceLocator.InUseNotifications;
            foreach (FileInUse closedLocalFile in closedLocalFiles)
            {
                inUseNotifications.LocalMachineClosedFile.Publish(closedLocalFile);
            }

            // syncPointDeleted tells the mediator whether the point was deleted rather than only
            // unmapped.
            inUseMediator.UnsubscribeSyncpointFiles(syncPoint.Id, syncPointDeleted);
        }

        /// <summary>
        /// Resolves the Office main window that owns windowHandle. If it differs from the current
        /// one, it replaces activeOfficeAppWindow and switches the input hooks. Returns true when
        /// the active window was reset or replaced, false when nothing changed. The root ancestor's
        /// class is tried first. If that is not an Office main window, the root owner is tried, but
        /// only when it is enabled and visible, so a window owned by an Office window counts as
        /// that Office window.
        /// </summary>
        private bool UpdateActiveAppWindow(IntPtr windowHandle)
        {
            // A zero handle means no window. The active window resets to the non-Office value, the
            // hooks are switched off, and this always counts as a change.
            if (windowHandle == IntPtr.Zero)
            {
                activeOfficeAppWindow = MainOfficeAppWindow.NON_OFFICE_WINDOW;
                this.DisableInUseMouseHooks();
                this.DisableInUseKeyboardHooks();
                return true;
            }

            OfficeAppType? officeAppType = null;
            IntPtr rootWindowHandle = IntPtr.Zero;
            IntPtr editorWindowHandle = IntPtr.Zero;
            IntPtr oldAppWindowHandle = this.activeOfficeAppWindow.Handle;
            IntPtr oldEditorWindowHandle = this.activeOfficeAppWindow.EditorHandle;
            OfficeApp oldOfficeApp = this.activeOfficeAppWindow.Application;

            IntPtr window = NativeMethods.GetAncestor(windowHandle, NativeMethods.AncestorFlags.Root);
            if (IntPtr.Zero != window)
            {
                officeAppType = OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(window));
                rootWindowHandle = officeAppType.HasValue ? window : IntPtr.Zero;
            }

            if (!officeAppType.HasValue)
            {
                IntPtr owner = NativeMethods.GetAncestor(windowHandle, NativeMethods.AncestorFlags.RootOwner);
                if (IntPtr.Zero != owner)
                {
                    var isEnabled = NativeMethods.IsWindowEnabled(owner);
                    var isVisible = NativeMethods.IsWindowVisible(owner);
                    officeAppType = isEnabled && isVisible
                        ? OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(owner))
                        : (OfficeAppType?) null;
                    rootWindowHandle = officeAppType.HasValue ? owner : IntPtr.Zero;
                }
            }

            // The editor window is the child through which the COM connection and the document
            // trackers are reached. It stays zero for non-Office windows.
            editorWindowHandle = officeAppType.HasValue
                ? OfficeHelper.GetEditorWindowHandle(officeAppType.Value, rootWindowHandle)
                : IntPtr.Zero;

            // A change is detected when the root or editor handle differs. It is also detected
            // when the same Office window stays active but has no connected OfficeApp yet, which
            // gives a failed COM connection another try on the next event.
            if (rootWindowHandle != oldAppWindowHandle ||
                editorWindowHandle != oldEditorWindowHandle ||
                (rootWindowHandle != IntPtr.Zero && officeAppType.HasValue && oldOfficeApp == null))
            {
                MainOfficeAppWindow newActiveOfficeAppWindow = MainOfficeAppWindow.NON_OFFICE_WINDOW;
                if (rootWindowHandle != IntPtr.Zero && officeAppType.HasValue)
                {
                    OfficeApp newOfficeApp = null;
                    // The return value is not checked. On failure newOfficeApp stays null and the
                    // window is stored without an Application, which the third condition above
                    // treats as a change the next time.
                    TryConnectToOfficeApplication(officeAppType.Value, editorWindowHandle, out newOfficeApp);
                    newActiveOfficeAppWindow = new MainOfficeAppWindow(
                        rootWindowHandle,
                        editorWindowHandle,
                        rootWindowHandle != IntPtr.Zero ? OfficeHelper.GetWindowClassName(rootWindowHandle) : null,
                        officeAppType, newOfficeApp, this.officeDocumentStateTrackers);
                    // A newly activated Office window starts as having editor focus, until
                    // OnWindowFocus finds otherwise.
                    newActiveOfficeAppWindow.IsEditorWindowFocused = true;
                }
                activeOfficeAppWindow = newActiveOfficeAppWindow;

                if (newActiveOfficeAppWindow.ApplicationType.HasValue)
                {
                    // Mouse and keyboard hooks stay enabled only while an Office window is active.
                    // The helpers enqueue the switch onto the UI fiber.
                    this.EnableInUseMouseHooks();
                    this.EnableInUseKeyboardHooks();
                    log.DebugFormat("activeOfficeAppWindow is changed as {{ {0}, {1} , {2} }} , oldHandle: {3}",
                        newActiveOfficeAppWindow.ApplicationType.Value.ToString(),
                        newActiveOfficeAppWindow.ClassName,
                        newActiveOfficeAppWindow.Handle.ToString("X"),
                        oldAppWindowHandle.ToString("X"));
                }
                else
                {
                    this.DisableInUseMouseHooks();
                    this.DisableInUseKeyboardHooks();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs on the hook's thread. It does cheap filtering and then enqueues the real work onto
        /// the fiber, capturing e in the closure. Its reads of activeOfficeAppWindow and
        /// resizedAppWindowHandle rely on those fields being volatile.
        /// </summary>
        private void OnWindowObjectMessageEvent(object sender, WindowMessageEventArgs e)
        {
            switch (e.Type)
            {
                case NativeMethods.EventIds.EVENT_OBJECT_CREATE:
                {
                    // Only events about the window object itself pass. Events about a window's
                    // child objects or about non-window objects are ignored.
                    if (e.ObjectId != NativeMethods.EventObjectStyle.OBJID_WINDOW || e.ChildId != NativeMethods.EventObjectStyle.CHILDID_SELF)
                    {
                        return;
                    }

                    fiber.Enqueue(() => this.OnWindowShow(e.WindowHandle));
                    return;
                }
                case NativeMethods.EventIds.EVENT_OBJECT_DESTROY:
                {
                    if (e.ObjectId != NativeMethods.EventObjectStyle.OBJID_WINDOW || e.ChildId != NativeMethods.EventObjectStyle.CHILDID_SELF)
                    {
                        return;
                    }

                    fiber.Enqueue(() => this.OnWindowHide(e.WindowHandle));
                    return;
                }
                case NativeMethods.EventIds.EVENT_OBJECT_FOCUS:
                {
                    fiber.Enqueue(() => this.OnWindowFocus(e.WindowHandle));
                    return;
                }
                case NativeMethods.EventIds.EVENT_OBJECT_LOCATIONCHANGE:
                {
                    if (e.ObjectId != NativeMethods.EventObjectStyle.OBJID_WINDOW || e.ChildId != NativeMethods.EventObjectStyle.CHILDID_SELF)
                    {
                        return;
                    }

                    // Location changes are ignored when no Office window is active or while a move
                    // or resize is in progress. MOVESIZEEND sends the badge once the drag ends.
                    if (!this.activeOfficeAppWindow.ApplicationType.HasValue ||
                        this.resizedAppWindowHandle != IntPtr.Zero)
                    {
                        return;
                    }
                    
                    fiber.Enqueue(() => this.OnWindowLocationChange(e.WindowHandle));
                    return;
                }
                case NativeMethods.EventIds.EVENT_OBJECT_NAMECHANGE:
                {
                    if (e.ObjectId != NativeMethods.EventObjectStyle.OBJID_WINDOW || e.ChildId != NativeMethods.EventObjectStyle.CHILDID_SELF)
                    {
                        return;
                    }

                    // Name changes matter only for app types that have document-state trackers,
                    // since OnWindowNameChange works through a tracker's file name.
                    if (!this.activeOfficeAppWindow.ApplicationType.HasValue ||
                        !OfficeDocumentStateTrackers.IsTrackerSupportedAppType(this.activeOfficeAppWindow.ApplicationType.Value))
                    {
                        return;
                    }

                    fiber.Enqueue(() => OnWindowNameChange(e.WindowHandle));
                    return;
                }
            }
        }

        /// <summary>
        /// Hides the badge while an Office main window is dragged or resized, and shows it again
        /// when the drag ends.
        /// </summary>
        private void OnWindowMoveSizeMessageEvent(object sender, WindowMessageEventArgs e)
        {
            if (e.ObjectId != NativeMethods.EventObjectStyle.OBJID_WINDOW || e.ChildId != NativeMethods.EventObjectStyle.CHILDID_SELF)
            {
                return;
            }

            switch (e.Type)
            {
                case NativeMethods.EventIds.EVENT_SYSTEM_MOVESIZESTART:
                {
                    // The class lookup runs on the hook thread, so move/size starts of non-Office
                    // windows are dropped before reaching the fiber.
                    string windowClassName = OfficeHelper.GetWindowClassName(e.WindowHandle);
                    OfficeAppType? windowAppType = OfficeHelper.GetAppTypeByMainWindowClass(windowClassName);
                    if (!windowAppType.HasValue)
                    {
                        return;
                    }

                    fiber.Enqueue(() =>
                    {
                        log.DebugFormat("Resizing/repositioning initiated on window: [{0}] [{1}] [{2}]",
                            windowAppType.HasValue ? windowAppType.Value.ToString() : UnexistingText,
                            windowClassName, e.WindowHandle.ToString("X"));
                        // Set on the fiber so later location events and SendInUseBadgeEvent see
                        // the drag in progress.
                        resizedAppWindowHandle = e.WindowHandle;
                        this.SendDeactivateInUseBadgeEvent();
                    });
                    return;
                }
                case NativeMethods.EventIds.EVENT_SYSTEM_MOVESIZEEND:
                {
                    fiber.Enqueue(() =>
                    {
                        if (resizedAppWindowHandle != e.WindowHandle)
                        {
                            return; // The resizing flag was not reset as it was not initiated for this application window
                        }
                        resizedAppWindowHandle = IntPtr.Zero;

                        string windowClassName = OfficeHelper.GetWindowClassName(e.WindowHandle);
                        OfficeAppType? windowAppType = OfficeHelper.GetAppTypeByMainWindowClass(windowClassName);

                        log.DebugFormat("Resizing/repositioning is ended: [{0}] [{1}] [{2}]",
                            windowAppType.HasValue ? windowAppType.Value.ToString() : UnexistingText,
                            windowClassName, e.WindowHandle.ToString("X"));

                        // Document info comes from the active window, not from e.WindowHandle.
                        // SendInUseBadgeEvent hides the badge when the info is null or the file is
                        // not synced or is excluded.
                        OfficeDocumentInfo officeDocumentInfo = windowAppType.HasValue
                            ? this.activeOfficeAppWindow.GetDocumentInfo()
                            : null;
                        this.SendInUseBadgeEvent(officeDocumentInfo, e.WindowHandle);
                    });
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the hooks, then reports every local file still in use as Closed to the mediator.
        /// It blocks for up to MESSAGE_PUBLISHING_TIMEOUT_ON_EXIT so those messages can go out
        /// before the process ends. It runs on the thread raising Terminating and reads the current
        /// snapshot directly rather than going through the fiber.
        /// </summary>
        protected void OnApplicationTerminating()
        {
            CleanUp();

            var fileInUses = this.currentFilesInUse.Values
                .Where(fileInUse => fileInUse.CurrentMachine)
                .ToArray();

            if (fileInUses.Any())
            {
                var cache = serviceLocator.Cache.SyncDataCache;
                foreach (FileInUse fileInUse in fileInUses)
                {
                    TrackedFile trackedFile = null;
                    // The mediator addresses files by sync point and cloud id, so entries without
                    // a cached file or without a cloud id are skipped.
                    if (cache.TryGetFile(fileInUse.SyncPath, out trackedFile))
                    {
                        if (trackedFile.CloudFileId.HasValue)
                        {
                            this.serviceLocator.InUseNotifications.InUseMediator.PublishFileStatus(trackedFile.SyncPointId, trackedFile.CloudFileId.Value, FileInUseStatus.Closed);
                        }
                    }
                }

                // The wait happens whenever any local entry existed, even if none of them had a
                // cloud id and nothing was sent.
                this.BlockWhilePublishing();
            }
            // if there are still local files in use we have to give InUseMediator another chance to close correspond subscriptions
            // (the last chance - schedule unsubscribe and disconnect command)
            this.serviceLocator.InUseNotifications.InUseMediator.ScheduleDisconnectIfNoSubcriptions();
        }

        /// <summary>
        /// Records whether focus is inside the active Office window's document editor. If so, it
        /// reconnects when needed, polls that app type and refreshes the badge. Focus events for
        /// windows under another root are ignored.
        /// </summary>
        private void OnWindowFocus(IntPtr hWnd)
        {
            if (activeOfficeAppWindow.Handle == IntPtr.Zero)
            {
                return;
            }

            // If Office app itself disables the main window and shows the modal one, then for the modal window 
            // its parent won't be Office app, its parent will be owner of Office app, so hWnd != activeOfficeAppWindow.Handle
            IntPtr appRootWindow = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);
            if (appRootWindow != this.activeOfficeAppWindow.Handle)
            {
                return;
            }

            OfficeAppType? officeAppType = OfficeHelper.GetAppTypeByDocumentEditorClass(
                OfficeHelper.GetWindowClassName(hWnd));

            // Focus counts as editor focus only when the focused window has an editor class and
            // the main window is enabled. A disabled main window, as when a modal dialog is shown,
            // clears the flag.
            this.activeOfficeAppWindow.IsEditorWindowFocused = officeAppType.HasValue &&
                                                               NativeMethods.IsWindowEnabled(this.activeOfficeAppWindow.Handle);

            if (this.activeOfficeAppWindow.IsEditorWindowFocused)
            {
                // Reconnects when the earlier attempt left no OfficeApp, or when focus moved to
                // another editor window under the same root. The poll is then queued for the
                // editor's app type.
                if (this.activeOfficeAppWindow.Application == null || hWnd != this.activeOfficeAppWindow.EditorHandle)
                {
                    this.UpdateActiveAppWindow(hWnd);
                    this.SchedulePollFilesInUse(officeAppType);
                }
                
                OfficeDocumentInfo officeDocumentInfo = this.activeOfficeAppWindow.GetDocumentInfo();
                if (officeDocumentInfo != null)
                {
                    this.SendInUseBadgeEvent(officeDocumentInfo, this.activeOfficeAppWindow.Handle);
                }
            }
        }

        /// <summary>
        /// Location events for any window other than the active Office main window are ignored. For
        /// that window the badge is sent again with the same handle.
        /// </summary>
        private void OnWindowLocationChange(IntPtr hWnd)
        {
            if (hWnd != activeOfficeAppWindow.Handle)
            {
                return;
            }
            log.DebugFormat("Location of the window has been changed: [{0}] [{1}] [{2}]",
                this.activeOfficeAppWindow.ApplicationType.HasValue
                    ? this.activeOfficeAppWindow.ApplicationType.ToString()
                    : UnexistingText,
                this.activeOfficeAppWindow.ClassName, this.activeOfficeAppWindow.Handle.ToString("X"));

            this.SendInUseBadgeEvent(activeOfficeAppWindow);
        }

        /// <summary>
        /// Finds the tracker whose name-change window is hWnd and refreshes its file name. Only
        /// when the name differs, ignoring case, is the app type re-polled and the badge refreshed.
        /// This avoids a poll for title updates that keep the same file.
        /// </summary>
        private void OnWindowNameChange(IntPtr hWnd)
        {
            OfficeDocumentStateTracker tracker = this.officeDocumentStateTrackers.GetByNameChangeWindowHandle(hWnd);
            if (tracker != null)
            {
                string oldFilename = tracker.Filename;
                tracker.RefreshFilename();
                string newFilename = tracker.Filename;

                if (!string.Equals(newFilename, oldFilename, StringComparison.InvariantCultureIgnoreCase))
                {
                    log.DebugFormat("Name of the window [{0}] has been changed to [{1}] by [{2}]", oldFilename, newFilename,
                        tracker.DocumentWindow.AppType);
                    this.SchedulePollFilesInUse(tracker.DocumentWindow.AppType);
                    this.SendInUseBadgeEvent(activeOfficeAppWindow);
                }
            }
        }

        /// <summary>
        /// Re-evaluates the foreground window when a file is submitted. The file in the active
        /// window may just have gained a cloud id, which SendInUseBadgeEvent requires before
        /// showing the badge.
        /// </summary>
        private void OnFileSubmitted(TrackedFile trackedFile)
        {
            this.UpdateActiveAppWindow(NativeMethods.GetForegroundWindow());
            if (this.activeOfficeAppWindow.ApplicationType.HasValue)
            {
                this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
            }
        }

        /// <summary>
        /// Recognises newly created Office windows by class name and picks the editor window to
        /// connect through. On a successful connection it makes that window active, polls its app
        /// type and updates the badge. Unknown classes, and PowerPoint frames outside a PowerPoint
        /// main window, do nothing.
        /// </summary>
        private void OnWindowShow(IntPtr hWnd)
        {
            IntPtr officeEditor = IntPtr.Zero;
            string windowClassName = OfficeHelper.GetWindowClassName(hWnd);

            OfficeAppType? officeAppType = null;

            // Main editor classes are used directly. App-level classes are mapped to their editor
            // child with GetEditorWindowHandle.
            switch (windowClassName)
            {
                // Word
                case NativeMethods.WindowClassNames.WordMain:
                    officeAppType = OfficeAppType.MicrosoftWord;
                    officeEditor = hWnd;
                    break;
                case NativeMethods.WindowClassNames.WordUnknown:
                    officeAppType = OfficeAppType.MicrosoftWord;
                    officeEditor = OfficeHelper.GetEditorWindowHandle(officeAppType.Value, hWnd);
                    break;
                // Excel
                case NativeMethods.WindowClassNames.ExcelMain:
                    officeAppType = OfficeAppType.MicrosoftExcel;
                    officeEditor = hWnd;
                    break;
                case NativeMethods.WindowClassNames.ExcelApp:
                    officeAppType = OfficeAppType.MicrosoftExcel;
                    officeEditor = OfficeHelper.GetEditorWindowHandle(officeAppType.Value, hWnd);
                    break;
                // PPT
                case NativeMethods.WindowClassNames.PPTFrame:
                // PowerPoint frame classes count only when their root window is a PowerPoint main
                // window. Otherwise officeAppType stays null.
                case NativeMethods.WindowClassNames.PPTFrame2016:
                    IntPtr rootWindowHandle = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);
                    OfficeAppType? toBePpt = OfficeHelper.GetAppTypeByMainWindowClass(rootWindowHandle != IntPtr.Zero
                        ? OfficeHelper.GetWindowClassName(rootWindowHandle)
                        : null);
                    if (toBePpt == OfficeAppType.MicrosoftPowerPoint)
                    {
                        officeAppType = OfficeAppType.MicrosoftPowerPoint;
                        officeEditor = hWnd;
                    }
                    break;
                case NativeMethods.WindowClassNames.NetUIHwnd: // whether splash screen or real ribbon
                    // The window text is compared with a constant to pick out the docked top-frame
                    // window. Its root window then decides the app type and the editor handle.
                    if (OfficeHelper.GetWindowText(hWnd) == NativeMethods.WindowClassNames.NetUIAuxillaryWindowMsoCtlBarTopFrameDockingWindow)
                    {
                        IntPtr rootWindow2Handle = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);
                        officeAppType = OfficeHelper.GetAppTypeByMainWindowClass(rootWindow2Handle != IntPtr.Zero ? OfficeHelper.GetWindowClassName(rootWindow2Handle) : null);
                        if (officeAppType.HasValue)
                        {
                            officeEditor = OfficeHelper.GetEditorWindowHandle(officeAppType.Value, rootWindow2Handle);
                        }
                    }
                    break;
            }
            
            if (officeAppType.HasValue)
            {
                log.DebugFormat("Run tracker for window: [{0}] [{1}] [{2}]", officeAppType, windowClassName, officeEditor.ToString("X"));

                OfficeApp newOfficeApp = null;
                // A failed connection leaves the active window and the badge untouched.
                if (TryConnectToOfficeApplication(officeAppType.Value, officeEditor, out newOfficeApp))
                {
                    this.UpdateActiveAppWindow(officeEditor);
                    this.SchedulePollFilesInUse(officeAppType);
                    // UpdateActiveAppWindow resolves the root of officeEditor again and may still
                    // end on a non-Office window, in which case the badge is hidden.
                    if (this.activeOfficeAppWindow.ApplicationType.HasValue)
                    {
                        this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
                    }
                    else
                    {
                        this.SendDeactivateInUseBadgeEvent();
                    }
                }
            }
        }

        /// <summary>
        /// A destroyed window loses its document tracker. If it was the active main window, the
        /// badge is hidden and its app type re-polled. activeOfficeAppWindow itself stays until the
        /// next foreground change replaces it.
        /// </summary>
        private void OnWindowHide(IntPtr hWnd)
        {
            this.officeDocumentStateTrackers.RemoveDocumentStateTracker(hWnd);

            if (activeOfficeAppWindow.Handle != IntPtr.Zero && activeOfficeAppWindow.Handle == hWnd)
            {
                log.DebugFormat("Stop tracker for main Office window: [{0}] [{1}] [{2}]",
                    this.activeOfficeAppWindow.ApplicationType,
                    this.activeOfficeAppWindow.ClassName,
                    hWnd.ToString("X"));
                this.SendDeactivateInUseBadgeEvent();
                this.SchedulePollFilesInUse(activeOfficeAppWindow.ApplicationType);
            }
        }

        /// <summary>
        /// Runs once on the fiber, queued by StartOverride. It registers trackers for document
        /// windows already open in Excel, Word and PowerPoint, and connects to each owning
        /// application. It then sets the active window from the foreground window and queues one
        /// poll per app type found. Several windows of one process connect only once, because
        /// TryConnectToOfficeApplication reuses the OfficeApp stored for that process id.
        /// </summary>
        private void ConnectToRunningOfficeApplications()
        {
            IEnumerable<WindowInUse> excelDocumentWindows = ExcelHelper.GetDocumentWindows();
            this.officeDocumentStateTrackers.AddDocumentStateTrackers(excelDocumentWindows);

            IEnumerable<WindowInUse> wordDocumentWindows = WordHelper.GetDocumentWindows();
            this.officeDocumentStateTrackers.AddDocumentStateTrackers(wordDocumentWindows);

            IEnumerable<WindowInUse> powerPointDocumentWindows = PowerPointHelper.GetDocumentWindows();
            this.officeDocumentStateTrackers.AddDocumentStateTrackers(powerPointDocumentWindows);

            WindowInUse[] connectedDocumentWindows =
                this.officeDocumentStateTrackers.GetAllDocumentStateTrackers()
                    .Select(x => x.DocumentWindow)
                    .ToArray();
            
            foreach (WindowInUse connectedDocumentWindow in connectedDocumentWindows)
            {
                OfficeApp officeApp = null;
                TryConnectToOfficeApplication(connectedDocumentWindow.AppType, connectedDocumentWindow.Handle, out officeApp);
            }

            UpdateActiveAppWindow(NativeMethods.GetForegroundWindow());
            if (this.activeOfficeAppWindow.ApplicationType.HasValue)
            {
                this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
            }

            // Distinct gives one poll request per app type, for example three Word windows and one
            // Excel window queue Word and Excel once each.
            foreach (OfficeAppType appType in connectedDocumentWindows.Select(x => x.AppType).Distinct())
            {
                this.SchedulePollFilesInUse(appType);
            }

            log.DebugFormat("ConnectToRunningOfficeApplications: found {0} apps", this.processIdToOfficeApp.Count);
        }

        /// <summary>
        /// Detaches and disposes each hook source and nulls its field, so a second call skips
        /// sources already released. It then switches off the input hooks and drops all document
        /// trackers.
        /// </summary>
        private void CleanUp()
        {
            if (this.eventSourceWindowMoveSize != null)
            {
                this.eventSourceWindowMoveSize.EventRaised -= OnWindowMoveSizeMessageEvent;
                this.eventSourceWindowMoveSize.Dispose();
                this.eventSourceWindowMoveSize = null;
            }

            if (this.eventSourceWindowObject != null)
            {
                this.eventSourceWindowObject.EventRaised -= OnWindowObjectMessageEvent;
                this.eventSourceWindowObject.Dispose();
                this.eventSourceWindowObject = null;
            }

            if (this.eventSourceWindowActivation != null)
            {
                this.eventSourceWindowActivation.EventRaised -= OnWindowActivationMessageEvent;
                this.eventSourceWindowActivation.Dispose();
                this.eventSourceWindowActivation = null;
            }

            if (this.eventSourceWindowMinimizeEnd != null)
            {
                this.eventSourceWindowMinimizeEnd.EventRaised -= OnWindowActivationMessageEvent;
                this.eventSourceWindowMinimizeEnd.Dispose();
                this.eventSourceWindowMinimizeEnd = null;
            }

            this.DisableInUseMouseHooks();
            this.DisableInUseKeyboardHooks();
            this.officeDocumentStateTrackers.RemoveAllDocumentStateTrackers();
        }
        
        /// <summary>
        /// Gets an OfficeApp for the process owning officeWindowHwnd. It makes sure a document
        /// tracker exists for the window and returns the stored OfficeApp for that process if there
        /// is one. Otherwise it fetches the COM application object, wraps it, and keeps it only for
        /// version 12 or higher. Returns false with officeApp null for a zero handle, a tracker
        /// that cannot be made, no application object, an older version or any exception.
        /// </summary>
        private bool TryConnectToOfficeApplication(OfficeAppType officeAppType, IntPtr officeWindowHwnd, out OfficeApp officeApp)
        {
            officeApp = null;
            if (IntPtr.Zero == officeWindowHwnd)
            {
                return false;
            }

            OfficeDocumentStateTracker tracker;
            if (!this.TryGetOrCreateDocumentStateTracker(officeAppType, officeWindowHwnd, out tracker))
            {
                return false;
            }

            var documentWindow = tracker.DocumentWindow;

            // if there is already an existing instance of OfficeApp for running office app we do not need another one
            if (this.processIdToOfficeApp.TryGetValue(documentWindow.ProcessId, out officeApp))
            {
                return true;
            }

            try
            {
                object application = GetApplicationByDocumentWindow(documentWindow);
                if (application == null)
                {
                    return false;
                }

                try
                {
                    officeApp = CreateOfficeApp(documentWindow.ProcessId, application);
                }
                finally
                {
                    // For Excel and Word the raw COM application object is released once wrapped,
                    // whether or not CreateOfficeApp threw. The PowerPoint object is handed to
                    // PowerPointApp and is not released here.
                    if (documentWindow.AppType.IsAny(new[]
                        {
                            OfficeAppType.MicrosoftExcel, 
                            OfficeAppType.MicrosoftWord,
                        }))
                    {
                        COMInterop.SafeReleaseComObject(application);
                    }
                }

                if ((int)officeApp.ApplicationVersion >= 12) //we have to support only Microsoft Office starting from 2007 (12)
                {
                    // Stored before events are wired. A later Exited or LastFileClosed leads to
                    // DisconnectOfficeApp, which removes the entry and disposes the app.
                    this.processIdToOfficeApp = this.processIdToOfficeApp.Add(officeApp.ProcessId, officeApp);
                    officeApp.ConnectEvents();
                    // Exited and FileStateChanged handlers are enqueued onto the fiber, so they
                    // run in order with the tracker's other state changes.
                    officeApp.Exited += (sender, e) => fiber.Enqueue(() => OfficeApplicationExited(sender, e));
                    if (officeApp.ApplicationType == OfficeAppType.MicrosoftPowerPoint)
                    {
                        officeApp.FileStateChanged += (sender, e) => fiber.Enqueue(() => OfficeAppFileStateChanged(sender, e));
                        // LastFileClosed is attached directly, so OfficeAppLastFileClosed runs on
                        // whatever thread raises it, unlike the enqueued handlers above.
                        officeApp.LastFileClosed += this.OfficeAppLastFileClosed;
                    }
                    return true;
                }

                // Reached for versions below 12. The wrapper is disposed and not stored, so a
                // later show or focus event tries again.
                log.DebugFormat(CultureInfo.InvariantCulture, "Failed to connect to office application because it is not supported by the Dordalor client: {0}.", officeApp);
                if (officeApp != null)
                {
                    officeApp.Dispose();
                    officeApp = null;
                }
            }
            catch (OperationCanceledException ex)
            {
                log.Debug(ConnectionToOfficeAppCancelledLogMessage, ex);
                officeApp = null;
            }
            catch (Exception ex)
            {
                log.Debug(ConnectionToOfficeAppCancelledLogMessage, ex);
                officeApp = null;
            }

            return false;
        }

        /// <summary>
        /// Returns the tracker already stored for the window, or creates one for its root window.
        /// The window must have the editor class of officeAppType, and its root must resolve to a
        /// WindowInUse; otherwise false. When no OfficeApp exists yet for the root's process,
        /// RegisterApplicationInROT is called before the tracker is added. The final lookup uses
        /// the root's handle, so success depends on the tracker being stored under that handle.
        /// </summary>
        private bool TryGetOrCreateDocumentStateTracker(OfficeAppType officeAppType, IntPtr officeWindowHwnd, out OfficeDocumentStateTracker documentStateTracker)
        {
            documentStateTracker = officeDocumentStateTrackers.GetByDocumentWindowHandle(officeWindowHwnd);
            if (documentStateTracker != null)
            {
                return true;
            }

            string windowClassName = OfficeHelper.GetWindowClassName(officeWindowHwnd);
            if (officeAppType != OfficeHelper.GetAppTypeByDocumentEditorClass(windowClassName))
            {
                return false;
            }

            IntPtr rootWindowHandle = NativeMethods.GetAncestor(officeWindowHwnd, NativeMethods.AncestorFlags.Root);
            WindowInUse rootDocumentWindow = OfficeHelper.GetWindowInUseByHandle(rootWindowHandle);
            if (rootDocumentWindow == null)
            {
                return false;
            }

            OfficeApp officeApp = null;
            if (!processIdToOfficeApp.TryGetValue(rootDocumentWindow.ProcessId, out officeApp))
            {
                OfficeHelper.RegisterApplicationInROT(officeAppType, rootWindowHandle, rootDocumentWindow.ProcessId);
            }

            this.officeDocumentStateTrackers.AddDocumentStateTracker(rootDocumentWindow);

            documentStateTracker = officeDocumentStateTrackers.GetByDocumentWindowHandle(rootDocumentWindow.Handle);
            return documentStateTracker != null;
        }

        /// <summary>
        /// Picks the wrapper by the COM interface the object implements. Word and Excel wrappers
        /// receive only the Version string, while PowerPoint receives the object itself. Each
        /// wrapper is built through OfficeHelper.Dispatcher.InvokeFunc. Other objects throw
        /// NotSupportedException, which the caller's general handler turns into a false result.
        /// </summary>
        private OfficeApp CreateOfficeApp(uint processId, object application)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            OfficeApp officeApp = null;
            if (application is Microsoft.Office.Interop.Word._Application)
            {
                officeApp = OfficeHelper.Dispatcher.InvokeFunc(() => 
                    new WordApp(officeDocumentStateTrackers, processId, ((Microsoft.Office.Interop.Word._Application) application).Version));
            }
            else if (application is Microsoft.Office.Interop.Excel._Application)
            {
                officeApp = OfficeHelper.Dispatcher.InvokeFunc(() => 
                    new ExcelApp(officeDocumentStateTrackers, processId, ((Microsoft.Office.Interop.Excel._Application) application).Version));
            }
            else if (application is Microsoft.Office.Interop.PowerPoint.Application)
            {
                officeApp = OfficeHelper.Dispatcher.InvokeFunc(() => 
                    new PowerPointApp(officeDocumentStateTrackers, processId, (Microsoft.Office.Interop.PowerPoint.Application) application));
            }
            else
            {
                throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "Not supported type of the office application."));
            }
            
            return officeApp;
        }

        /// <summary>
        /// When a tracker reports an unsaved document, its events are disconnected.
        /// OnLocalMachineOpenedFile calls ConnectEvents again for that file name once the file is
        /// published as opened. In both cases the app type is re-polled so the change is picked up.
        /// </summary>
        private void OnDocumentStateTrackerFileStateChanged(object sender, OfficeDocumentStateTrackers.FileStateChangedEventArgs e)
        {
            OfficeDocumentStateTracker tracker = e.DocumentStateTracker;

            if (tracker.IsDocumentSaved == false)
            {
                tracker.DisconnectEvents();
            }

            this.SchedulePollFilesInUse(e.AppType);
        }

        /// <summary>
        /// Holds the calling thread until a deadline of now plus
        /// MESSAGE_PUBLISHING_TIMEOUT_ON_EXIT. After each wake-up the remaining span is recomputed
        /// from GetUtcNow, and the loop continues until the deadline has passed. With a 5 s timeout
        /// and a wake at 2 s, it waits again for the remaining 3 s.
        /// </summary>
        private void BlockWhilePublishing()
        {
            DateTime timerTickedAt = serviceLocator.GetUtcNow() + MESSAGE_PUBLISHING_TIMEOUT_ON_EXIT;

            lock (publishingPulser)
            {
                log.Debug("Waiting for monitor pulse...");
                var diff = timerTickedAt - serviceLocator.GetUtcNow();
                while (diff > TimeSpan.Zero)
                {
                    Monitor.Wait(publishingPulser, diff);
                    diff = timerTickedAt - serviceLocator.GetUtcNow();
                }
            }
        }

        /// <summary>
        /// Returns the COM application object behind a document window. For PowerPoint, a window
        /// that yields none falls back to the active PowerPoint application, fetched through the
        /// dispatcher.
        /// </summary>
        private static object GetApplicationByDocumentWindow(WindowInUse documentWindowInUse)
        {
            if (documentWindowInUse == null)
            {
                throw new ArgumentNullException(nameof(documentWindowInUse));
            }

            if (documentWindowInUse.AppType == OfficeAppType.MicrosoftPowerPoint)
            {
                var app = documentWindowInUse.GetApplication();
                if (app == null)
                {
                    app = OfficeHelper.Dispatcher.InvokeFunc(PowerPointHelper.GetActiveApplication);
                }
                return app;
            }
            else
            {
                return documentWindowInUse.GetApplication();
            }
        }

        /// <summary>
        /// Runs StartOverride, then an immediate poll of every app type on the calling thread,
        /// outside the batching channel. ConnectToRunningOfficeApplications is only queued on the
        /// fiber, so this poll may find no connected apps yet. In that case PollFilesInUse returns
        /// an empty list and the fiber's own polls fill the snapshot later.
        /// </summary>
        public void Start()
        {
            this.StartOverride();
            this.PollFilesInUseImplementation(officeAppTypes);
            log.InfoFormat(CultureInfo.InvariantCulture, "In Use polling started. Total files in use: [{0}]", this.currentFilesInUse.Count);
        }

        /// <summary>
        /// Subscriptions that act only after start, plus the queued connection to Office apps that
        /// are already running. The tracker events are enqueued onto the fiber like the other
        /// handlers.
        /// </summary>
        protected virtual void StartOverride()
        {
            this.serviceLocator.Sync.FileSubmitted.Subscribe(this.fiber, m => this.OnFileSubmitted(m.TrackedFile));
            this.serviceLocator.InUseNotifications.LocalMachineOpenedFile.Subscribe(this.fiber, this.OnLocalMachineOpenedFile);
            this.officeDocumentStateTrackers.LastFileClosed += (sender, e) => fiber.Enqueue(() => this.OfficeAppLastFileClosed(sender, e));
            this.officeDocumentStateTrackers.FileStateChanged += (sender, e) => fiber.Enqueue(() => this.OnDocumentStateTrackerFileStateChanged(sender, e));
            this.fiber.Enqueue(this.ConnectToRunningOfficeApplications);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Enumerates the dictionary that is current at call time. A later swap of
        /// currentFilesInUse does not affect an enumeration already begun.
        /// </summary>
        public IEnumerator<FileInUse> GetEnumerator()
        {
            return this.currentFilesInUse.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns the entries of every machine, local and remote, for the path, taken from the
        /// snapshot current at the call.
        /// </summary>
        public IEnumerable<FileInUse> GetFileInUseInformation(SyncPath syncPath)
        {
            return this.currentFilesInUse.Values.Where(fileInUse => fileInUse.SyncPath == syncPath);
        }

        /// <summary>
        /// Returns the local entry for the path, or null. Most server-event handlers use this check
        /// to decide whether a file concerns this machine.
        /// </summary>
        public FileInUse FindLocalFileInUse(SyncPath syncPath)
        {
            return this.currentFilesInUse.Values.FirstOrDefault(fileInUse => fileInUse.CurrentMachine && fileInUse.SyncPath == syncPath);
        }

        /// <summary>
        /// Asks each connected OfficeApp of the requested types for its open files and turns them
        /// into local FileInUse entries, stamped with one timestamp per app. An app that throws is
        /// recorded as cancelled and gets a fresh poll scheduled. After all apps are tried, an
        /// InUseException naming the cancelled types is thrown. filesInUse is assigned first, so
        /// the caller still has the results of the apps that succeeded.
        /// </summary>
        protected virtual void PollFilesInUse(IEnumerable<OfficeAppType> officeAppTypes, out ICollection<FileInUse> filesInUse)
        {
            filesInUse = new List<FileInUse>();

            // With no connected apps the result is empty, which the caller treats as every
            // previous local file of these types being closed.
            if (!this.processIdToOfficeApp.Any())
            {
                return;
            }

            OfficeApp[] officeApps = this.processIdToOfficeApp.Values.Where(x => officeAppTypes.Contains(x.ApplicationType)).ToArray();

            List<OfficeAppType> canceledAppTypes = new List<OfficeAppType>();

            foreach (OfficeApp officeApp in officeApps)
            {
                try
                {
                    var localFilesInUse = officeApp.EnumerateFiles().ToArray();

                    var timestamp = serviceLocator.GetUtcNow();

                    foreach (var localFileInUse in localFilesInUse)
                    {
                        var syncPath = new SyncPath(localFileInUse.FullFileName);
                        // Any status other than Edited, as reported by the app, is stored as
                        // Opened by CreateFileInUse.
                        bool edited = localFileInUse.Status == FileInUseStatus.Edited;

                        filesInUse.Add(this.CreateFileInUse(syncPath, localFileInUse.AppType, edited, timestamp));
                    }
                }
                catch (OperationCanceledException cex)
                {
                    log.DebugFormat("{0}: Officeapp: {1}", cex.Message, officeApp);
                    canceledAppTypes.Add(officeApp.ApplicationType);
                }
                catch (System.Exception ex)
                {
                    COMException comException = ex as COMException;
                    // RPC_E_SERVERCALL_RETRYLATER is logged as a timeout and any other failure as
                    // an error. Both lead to the same retry and cancellation.
                    string reason = comException != null && comException.ErrorCode == COMInterop.RPC_E_SERVERCALL_RETRYLATER
                        ? "timeout" 
                        : "error";
                    string msg = String.Format(CultureInfo.InvariantCulture,
                        "Failed to poll files in use by Officeapp due to {0}: {1}", reason, officeApp);
                    log.DebugFormat(msg);
                    canceledAppTypes.Add(officeApp.ApplicationType);
                }
            }

            if (canceledAppTypes.Any())
            {
                foreach (OfficeAppType canceledAppType in canceledAppTypes)
                {
                    this.SchedulePollFilesInUse(canceledAppType);
                }
                throw new InUseException("Files in use has not been polled by at least one Officeapp", canceledAppTypes);
            }
        }

        /// <summary>
        /// Queues a poll for one app type, or for every app type when appType is null. The channel
        /// batches these, so several calls within a second give one PollFilesInUseImplementation
        /// run. Callers that pass a non-Office window's ApplicationType pass null and so poll
        /// everything.
        /// </summary>
        protected void SchedulePollFilesInUse(OfficeAppType? appType)
        {
            if (appType.HasValue)
            {
                this.pollFilesInUseChannel.Publish(appType.Value);
                return;
            }

            foreach (OfficeAppType _appType in officeAppTypes)
            {
                this.pollFilesInUseChannel.Publish(_appType);
            }
        }

        /// <summary>
        /// Reconnects the document trackers' events for the file that is now open, using the
        /// original local path computed from the sync path.
        /// </summary>
        private void OnLocalMachineOpenedFile(FileInUse fileInUse)
        {
            string fileName = fileInUse.SyncPath.CalculateOriginalPath();
            officeDocumentStateTrackers.ConnectEvents(fileName);
        }

        /// <summary>
        /// Removes the entries the new exclusion covers. Local ones with a cached cloud id get
        /// LocalMachineClosedFile and a Closed status through the mediator. Local ones without a
        /// cloud id are dropped silently, as are remote ones. Nothing changes unless at least one
        /// local entry is excluded.
        /// </summary>
        private void OnExclusionAdded(Exclusion exclusion)
        {
            IDictionary<FileInUseKey, FileInUse> _currentFilesInUse = currentFilesInUse;
            Dictionary<FileInUseKey, FileInUse> new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>(_currentFilesInUse.Count);
            List<FileInUse> closedLocalFiles = new List<FileInUse>();

            foreach (KeyValuePair<FileInUseKey, FileInUse> kv in _currentFilesInUse)
            {
                FileInUseKey key = kv.Key;
                FileInUse fileInUse = kv.Value;

                if (exclusion.Excludes(fileInUse.SyncPath, false))
                {
                    if (fileInUse.CurrentMachine)
                    {
                        closedLocalFiles.Add(fileInUse);
                    }
                }
                else
                {
                    new_currentFilesInUse[key] = fileInUse;
                }
            }

            if (closedLocalFiles.Count == 0)
            {
                return;
            }

            this.currentFilesInUse = new_currentFilesInUse;

            foreach (FileInUse closedLocalFile in closedLocalFiles)
            {
                TrackedFile trackedFile = null;
                if (this.serviceLocator.Cache.SyncDataCache.TryGetFile(closedLocalFile.SyncPath, out trackedFile))
                {
                    if (trackedFile.CloudFileId.HasValue)
                    {
                        this.serviceLocator.InUseNotifications.LocalMachineClosedFile.Publish(closedLocalFile);
                        serviceLocator.InUseNotifications.InUseMediator.PublishFileStatus(trackedFile.SyncPointId, trackedFile.CloudFileId.Value, FileInUseStatus.Closed);
                    }
                }
            }
        }

        /// <summary>
        /// Files that were excluded may count again, so every app type is re-polled. The poll then
        /// sees them as newly opened, because they are absent from the previous local entries.
        /// </summary>
        private void OnExclusionsRemoved(IEnumerable<Exclusion> exclusions)
        {
            this.SchedulePollFilesInUse(null);
        }

        /// <summary>
        /// Runs when this machine switched a file's version. It clears the version id of every
        /// remote entry on the same path that carried one. A cleared entry with Closed status
        /// leaves the dictionary and is published as a remote close. Opened or Edited ones stay and
        /// are published again as a remote open or edit.
        /// </summary>
        private void OnSwitchedFileVersion(FileInUse fileInUse)
        {
            IDictionary<FileInUseKey, FileInUse> _currentFilesInUse = currentFilesInUse;
            Dictionary<FileInUseKey, FileInUse> new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>(_currentFilesInUse.Count);
            List<FileInUse> openedOrEditedFiles = new List<FileInUse>();
            List<FileInUse> closedFiles = new List<FileInUse>();

            foreach (KeyValuePair<FileInUseKey, FileInUse> kv in _currentFilesInUse)
            {
                FileInUseKey key = kv.Key;
                FileInUse existingFileInUse = kv.Value;

                // Version ids are set by OnNewsFeedEvent and carried through later remote events.
                // Local entries, and remote entries without a version, are kept unchanged.
                bool isRemoteFileWithVersionUpdated = !existingFileInUse.CurrentMachine &&
                                                      existingFileInUse.FileVersionId.HasValue &&
                                                      Equals(existingFileInUse.SyncPath, fileInUse.SyncPath);
                if (isRemoteFileWithVersionUpdated)
                {
                    FileInUse updatedFileInUse = new FileInUse(existingFileInUse.SyncPath, existingFileInUse.AppType, existingFileInUse.Status, existingFileInUse.CurrentMachine, existingFileInUse.MachineGuid, existingFileInUse.UserGuid, existingFileInUse.Timestamp, null);
                    if (updatedFileInUse.Status == FileInUseStatus.Closed)
                    {
                        closedFiles.Add(updatedFileInUse);
                    }
                    else
                    {
                        openedOrEditedFiles.Add(updatedFileInUse);
                        new_currentFilesInUse[key] = updatedFileInUse;
                    }
                }
                else
                {
                    new_currentFilesInUse[key] = existingFileInUse;
                }
            }

            // If no remote entry on the path carried a version id, the snapshot is left untouched
            // and nothing is published.
            if (openedOrEditedFiles.Count == 0 && closedFiles.Count == 0)
            {
                return;
            }

            this.currentFilesInUse = new_currentFilesInUse;

            foreach (FileInUse openedFile in openedOrEditedFiles)
            {
                switch(openedFile.Status)
                {
                    case FileInUseStatus.Opened:
                        this.serviceLocator.InUseNotifications.RemoteMachineOpenedFile.Publish(openedFile);
                        break;
                    case FileInUseStatus.Edited:
                        this.serviceLocator.InUseNotifications.RemoteMachineEditedFile.Publish(openedFile);
                        break;
                }
            }

            foreach (FileInUse closedFile in closedFiles)
            {
                this.serviceLocator.InUseNotifications.RemoteMachineClosedFile.Publish(closedFile);
            }
        }

        /// <summary>
        /// Core diff step, run on the fiber with a batch of app types. It polls those types and
        /// compares the result, by sync path, with the previous local entries of the same types.
        /// Each file is sorted as unchanged opened, unchanged edited, newly seen, opened to edited,
        /// edited to opened, or vanished. Every transition passes CanLogInUseEvent before it is
        /// published. A new snapshot is built and swapped in before any notification goes out.
        /// </summary>
        private void PollFilesInUseImplementation(IList<OfficeAppType> publishedAppTypes)
        {
            var oldFilesInUse = this.currentFilesInUse.Values.ToArray();

            // A batch can repeat a type; for example three Word focus events give [Word, Word,
            // Word], which Distinct reduces to one poll.
            var appTypes = new List<OfficeAppType>(publishedAppTypes.Distinct());
            ICollection<FileInUse> newFilesInUse = null;
            try
            {
                this.PollFilesInUse(appTypes, out newFilesInUse);
            }
            catch (InUseException cex)
            {
                {
                    var canceledAppTypes = new List<OfficeAppType>(cex.CanceledAppTypes);
                    // Failed types are removed from appTypes. Their old entries then land in
                    // difAppTypesFiles below and survive unchanged, instead of being reported as
                    // closed.
                    appTypes.RemoveAll(appType => canceledAppTypes.Contains(appType));
                    log.DebugFormat(CultureInfo.InvariantCulture, "Polling in use files for the following Office applications has been cancelled: {0}",
                        string.Join(",", canceledAppTypes));
                }
            }
            
            if(newFilesInUse == null)
            {
                throw new InvalidOperationException("Some excepction happened before finding new files in use.");
            }

            // This holds local and remote entries of the polled types. Both are split apart below.
            var oldPolledFilesInUse = oldFilesInUse.Where(fileInUse => appTypes.Contains(fileInUse.AppType)).ToArray();
            // Nothing was polled and nothing was known before for these types, so the snapshot is
            // left as is.
            if (newFilesInUse.Count == 0 && oldPolledFilesInUse.Length == 0)
            {
                return;
            }

            var polledFilesPaths = newFilesInUse.Select(fileInUse => fileInUse.SyncPath).ToList();

            var remoteFiles = oldPolledFilesInUse.Where(fileInUse => !fileInUse.CurrentMachine).ToList();
            var oldLocalFiles = oldPolledFilesInUse.Where(fileInUse => fileInUse.CurrentMachine).ToArray();
            var oldLocalFilesPaths = oldLocalFiles.Select(fileInUse => fileInUse.SyncPath).ToList();

            // Unchanged states are joined on sync path. A path that is Opened in both polls goes
            // to openedFiles and is kept without any notification.
            FileInUse[] openedFiles = (
                from fileInUse in newFilesInUse
                join oldFileInUse in oldLocalFiles on fileInUse.SyncPath equals oldFileInUse.SyncPath
                where fileInUse.Status == FileInUseStatus.Opened && oldFileInUse.Status == FileInUseStatus.Opened
                select fileInUse).ToArray();

            FileInUse[] editedFiles = (
                from fileInUse in newFilesInUse
                join oldFileInUse in oldLocalFiles on fileInUse.SyncPath equals oldFileInUse.SyncPath
                where fileInUse.Status == FileInUseStatus.Edited && oldFileInUse.Status == FileInUseStatus.Edited
                select fileInUse).ToArray();

            // Any polled path not among the previous local paths is new, whatever its status. A
            // file first seen already edited is checked and logged as an Edit but published under
            // Opened.
            FileInUse[] openedTransitionFiles = newFilesInUse
                .Where(fileInUse => !oldLocalFilesPaths.Contains(fileInUse.SyncPath)).ToArray();

            // previous Opened, now Edited. editedFormOpenedFiles below is the reverse: previous
            // Edited, now Opened.
            FileInUse[] openedFromEditedFiles = (
                from fileInUse in newFilesInUse
                join oldFileInUse in oldLocalFiles on fileInUse.SyncPath equals oldFileInUse.SyncPath
                where fileInUse.Status == FileInUseStatus.Edited && oldFileInUse.Status == FileInUseStatus.Opened
                select fileInUse).ToArray();

            FileInUse[] editedFormOpenedFiles = (
                from fileInUse in newFilesInUse
                join oldFileInUse in oldLocalFiles on fileInUse.SyncPath equals oldFileInUse.SyncPath
                where fileInUse.Status == FileInUseStatus.Opened && oldFileInUse.Status == FileInUseStatus.Edited
                select fileInUse).ToArray();

            // Previous local paths missing from this poll are treated as closed.
            List<FileInUse> closedTransitionFiles = oldLocalFiles
                .Where(fileInUse => !polledFilesPaths.Contains(fileInUse.SyncPath)).ToList();

            Dictionary<FileInUseKey, FileInUse> new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>();

            List<ConfirmedFileInUse> confirmedOpenedFiles = new List<ConfirmedFileInUse>(openedTransitionFiles.Length);
            List<ConfirmedFileInUse> confirmedEditedFiles = new List<ConfirmedFileInUse>(openedFromEditedFiles.Length);
            List<ConfirmedFileInUse> confirmedClosedFiles = new List<ConfirmedFileInUse>(closedTransitionFiles.Count);
            List<ConfirmedFileInUse> confirmedOpenedFromlEditedFiles = new List<ConfirmedFileInUse>(editedFormOpenedFiles.Length);

            List<FileInUse> readOnlyOrExcluded = new List<FileInUse>();
            List<FileInUse> outdatedOpenedFiles = new List<FileInUse>(openedTransitionFiles.Length);
            // Only confirmed new files are published. Read-only ones are kept in the snapshot
            // without publishing, so the next poll does not see them as new again. Not-synced or
            // excluded ones are dropped and reconsidered on the next poll.
            foreach (FileInUse openedTransitionFile in openedTransitionFiles)
            {
                FileInUseEvent fileInUseEvent = openedTransitionFile.Status == FileInUseStatus.Edited ? FileInUseEvent.Edit : FileInUseEvent.Open;
                TrackedFile trackedFile;
                var canLogResult = CanLogInUseEvent(openedTransitionFile.SyncPath, fileInUseEvent, out trackedFile);
                if (canLogResult == CanLogInUseEventResult.True)
                {
                    LogFileInUseEventInfo(openedTransitionFile, fileInUseEvent);
                    confirmedOpenedFiles.Add(new ConfirmedFileInUse(openedTransitionFile, trackedFile));
                }
                else if (canLogResult == CanLogInUseEventResult.ReadOnly)
                {
                    readOnlyOrExcluded.Add(openedTransitionFile);
                }
                // The outdated check runs for every newly seen file that has a cached entry,
                // whatever CanLogInUseEvent returned. If the local VersionId differs from
                // CloudVersionId, OutdatedFileOpened is published after the swap.
                if (trackedFile != null && trackedFile.VersionId != trackedFile.CloudVersionId)
                {
                    outdatedOpenedFiles.Add(openedTransitionFile);
                }
            }

            // Returning from Edited to Opened is checked and logged as an Open event and published
            // as Opened.
            foreach (FileInUse editedFormOpenedFile in editedFormOpenedFiles)
            {
                FileInUseEvent fileInUseEvent = FileInUseEvent.Open;
                TrackedFile trackedFile;
                var canLogResult = CanLogInUseEvent(editedFormOpenedFile.SyncPath, fileInUseEvent, out trackedFile);
                if (canLogResult == CanLogInUseEventResult.True)
                {
                    LogFileInUseEventInfo(editedFormOpenedFile, fileInUseEvent);
                    confirmedOpenedFromlEditedFiles.Add(new ConfirmedFileInUse(editedFormOpenedFile, trackedFile));
                }
                else if (canLogResult == CanLogInUseEventResult.ReadOnly)
                {
                    readOnlyOrExcluded.Add(editedFormOpenedFile);
                }
            }

            // A change from Opened to Edited is checked as an Edit, so on a read-only sync point
            // the entry is kept but nothing is published.
            foreach (FileInUse openedFromEditedFile in openedFromEditedFiles)
            {
                FileInUseEvent fileInUseEvent = FileInUseEvent.Edit;
                TrackedFile trackedFile;
                var canLogResult = CanLogInUseEvent(openedFromEditedFile.SyncPath, fileInUseEvent, out trackedFile);
                if (canLogResult == CanLogInUseEventResult.True)
                {
                    LogFileInUseEventInfo(openedFromEditedFile, fileInUseEvent);
                    confirmedEditedFiles.Add(new ConfirmedFileInUse(openedFromEditedFile, trackedFile));
                }
                else if (canLogResult == CanLogInUseEventResult.ReadOnly)
                {
                    readOnlyOrExcluded.Add(openedFromEditedFile);
                }
            }

            // Vanished files are never copied into the new snapshot. Only the confirmed ones are
            // published as Closed.
            foreach (FileInUse closedTransitionFile in closedTransitionFiles)
            {
                FileInUseEvent fileInUseEvent = FileInUseEvent.Close;
                TrackedFile trackedFile;
                if (this.CanLogInUseEvent(closedTransitionFile.SyncPath, fileInUseEvent, out trackedFile) == CanLogInUseEventResult.True)
                {
                    LogFileInUseEventInfo(closedTransitionFile, fileInUseEvent);
                    confirmedClosedFiles.Add(new ConfirmedFileInUse(closedTransitionFile, trackedFile));
                }
            }

            // Closing a file locally also drops remote entries on the same path. This matches
            // CanProsessServerFileInUseEvent, which handles server events only while the file is
            // open here.
            closedTransitionFiles.ForEach(
                closedLocalFile => 
                    remoteFiles.RemoveAll(fileInUseRemote => fileInUseRemote.SyncPath == closedLocalFile.SyncPath));

            // Entries of app types not polled this round, including types whose poll failed, are
            // carried over unchanged.
            FileInUse[] difAppTypesFiles = oldFilesInUse.Where(fileInUse => !appTypes.Contains(fileInUse.AppType)).ToArray();
            
            // The remote handlers build FileInUseKey from the sync path and machine id, so local
            // and remote entries for one path live side by side. On a repeated key, the list
            // appended later wins.
            AppendValuesToDictionary(new_currentFilesInUse,
                confirmedOpenedFiles.Select(p => p.FileInUse),
                confirmedEditedFiles.Select(p => p.FileInUse),
                confirmedOpenedFromlEditedFiles.Select(p => p.FileInUse),
                openedFiles,
                editedFiles,
                readOnlyOrExcluded,
                remoteFiles,
                difAppTypesFiles);
            
            // Swapped before publishing, so subscribers that query the tracker already see the new
            // states.
            this.currentFilesInUse = new_currentFilesInUse;

            this.PublishFileStatuses(confirmedOpenedFiles, FileInUseStatus.Opened);
            this.PublishFileStatuses(confirmedOpenedFromlEditedFiles, FileInUseStatus.Opened);
            this.PublishFileStatuses(confirmedEditedFiles, FileInUseStatus.Edited);
            this.PublishFileStatuses(confirmedClosedFiles, FileInUseStatus.Closed);

            foreach (FileInUse outdatedFile in outdatedOpenedFiles)
            {
                this.serviceLocator.InUseNotifications.OutdatedFileOpened.Publish(outdatedFile);
            }
        }

        /// <summary>
        /// Publishes each confirmed file on the local-machine channel for fileInUseStatus and sends
        /// the same status to InUseMediator by sync point and cloud id. CloudFileId has a value
        /// here because ConfirmedFileInUse is only created after CanLogInUseEvent returned True,
        /// which requires it.
        /// </summary>
        private void PublishFileStatuses(IEnumerable<ConfirmedFileInUse> confirmedFiles, FileInUseStatus fileInUseStatus)
        {
            var inUseMediator = this.serviceLocator.InUseNotifications.InUseMediator;
            var inUseNotifications = this.serviceLocator.InUseNotifications;
            foreach (ConfirmedFileInUse confirmedFile in confirmedFiles)
            {
                switch (fileInUseStatus)
                {
                    case FileInUseStatus.Opened:
                        inUseNotifications.LocalMachineOpenedFile.Publish(confirmedFile.FileInUse);
                        break;
                    case FileInUseStatus.Edited:
                        inUseNotifications.LocalMachineEditedFile.Publish(confirmedFile.FileInUse);
                        break;
                    case FileInUseStatus.Closed:
                        inUseNotifications.LocalMachineClosedFile.Publish(confirmedFile.FileInUse);
                        break;
                }

                // ReSharper disable once PossibleInvalidOperationException
                inUseMediator.PublishFileStatus(confirmedFile.TrackedFile.SyncPointId, confirmedFile.TrackedFile.CloudFileId.Value, fileInUseStatus);
            }
        }

        private void LogFileInUseEventInfo(FileInUse fileInUse, string fileInUseEventName)
        {
            // Local events log the event name and path; remote ones also log the machine id.
            var logMsg = fileInUse.CurrentMachine
                ? String.Format(CultureInfo.InvariantCulture, "FileInUse_?_LocalMachine : {0}, {1}", fileInUseEventName, fileInUse.SyncPath)
                : String.Format(CultureInfo.InvariantCulture, "FileInUse_?_RemoteMachine: {0}, {1}, {2}", fileInUseEventName, fileInUse.SyncPath, fileInUse.MachineGuid);
            log.Info(logMsg);
        }

        private void LogFileInUseEventInfo(FileInUse fileInUse, FileInUseEvent fileInUseEvent)
        {
            this.LogFileInUseEventInfo(fileInUse, ToLogName(fileInUseEvent));
        }

        /// <summary>
        /// Decides whether an in-use event may be published. The file must be cached with a cloud
        /// id and not excluded. For Edit events its sync point must also exist and not be
        /// read-only. trackedFile is set from the cache even when the result is not True, and
        /// PollFilesInUseImplementation relies on that for its outdated-file check.
        /// </summary>
        private CanLogInUseEventResult CanLogInUseEvent(SyncPath syncPath, FileInUseEvent fileInUseEvent, out TrackedFile trackedFile)
        {
            if (!this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile) || !trackedFile.CloudFileId.HasValue)
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Not logging {0} event for file {1} because it is not synced", syncPath, fileInUseEvent);
                return CanLogInUseEventResult.NotSynced;
            }

            if (this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Not logging {0} event for file {1} because it is excluded by exclusion rule", trackedFile.SyncPath, fileInUseEvent);
                return CanLogInUseEventResult.Excluded;
            }

            if (FileInUseEvent.Edit == fileInUseEvent)
            {
                SyncPoint syncPoint = null;
                if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint) || syncPoint == null)
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Not logging {0} event for file {1} because sync point {2} was not found", trackedFile.SyncPath, fileInUseEvent, trackedFile.SyncPointId);
                    return CanLogInUseEventResult.SyncPointNotFound;
                }
                
                if (SharingPermission.ReadOnly == syncPoint.Permission)
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Not logging {0} event for file {1} because read-only permission for syncpoint {2}", trackedFile.SyncPath, fileInUseEvent, trackedFile.SyncPointId);
                    return CanLogInUseEventResult.ReadOnly;
                }
            }

            return CanLogInUseEventResult.True;
        }

        /// <summary>
        /// Finds the connected app of the entry's type that reports the file open, matching on the
        /// original local path. Returns null if none does.
        /// </summary>
        internal OfficeApp GetOfficeAppByFileInUse(FileInUse fileInUse)
        {
            var fileInUseFileName = fileInUse.SyncPath.CalculateOriginalPath();
            return this.processIdToOfficeApp.Values.FirstOrDefault(officeApp =>
                officeApp.ApplicationType == fileInUse.AppType && 
                officeApp.IsFileOpened(fileInUseFileName));
        }

        /// <summary>
        /// Queues a Word poll only while Word is the active app and its editor has focus. The poll
        /// then decides whether the document really changed state.
        /// </summary>
        private void OnFileEditSuspected()
        {
            if (this.activeOfficeAppWindow.ApplicationType == OfficeAppType.MicrosoftWord && this.activeOfficeAppWindow.IsEditorWindowFocused)
            {
                this.fiber.Enqueue(() =>
                {
                    this.SchedulePollFilesInUse(OfficeAppType.MicrosoftWord);
                });
            }
        }

        /// <summary>
        /// On a left click while an Office window is active, resolves the clicked window's root, or
        /// its enabled root owner, to an app type. When that is an Office type and the active main
        /// window is enabled, a poll for the clicked app's type is queued. That type can differ
        /// from the active one.
        /// </summary>
        private void OnMouseInputEvent(MouseInputEventParams e)
        {
            OfficeAppType? officeAppType = this.activeOfficeAppWindow.ApplicationType;
            if (officeAppType == null ||  e.Type != MouseInputType.LeftButtonDown)
            {
                return;
            }

            if (e.Type == MouseInputType.LeftButtonDown)
            {
                // The screen point of the input message is truncated to whole pixels for
                // WindowFromPoint.
                IntPtr clickedWindow = NativeMethods.WindowFromPoint(new NativeMethods.POINT() { x = (int)e.Point.X, y = (int)e.Point.Y });
                if (IntPtr.Zero != clickedWindow)
                {
                    officeAppType = null;
                    IntPtr window = NativeMethods.GetAncestor(clickedWindow, NativeMethods.AncestorFlags.Root);
                    if (IntPtr.Zero != window)
                    {
                        officeAppType = OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(window));
                    }

                    if (!officeAppType.HasValue)
                    {
                        IntPtr owner = NativeMethods.GetAncestor(clickedWindow, NativeMethods.AncestorFlags.RootOwner);
                        if (IntPtr.Zero != owner)
                        {
                            var isEnabled = NativeMethods.IsWindowEnabled(owner);
                            officeAppType = isEnabled
                                ? OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(owner))
                                : null;
                        }
                    }

                    if (officeAppType.HasValue &&
                        this.activeOfficeAppWindow.Handle != IntPtr.Zero &&
                        NativeMethods.IsWindowEnabled(this.activeOfficeAppWindow.Handle))
                    {
                        this.fiber.Enqueue(() =>
                        {
                            this.SchedulePollFilesInUse(officeAppType.Value);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the fiber for foreground and restore events. Only when the active window really
        /// changed does it clear any move/resize flag and re-poll the new app type, or all types
        /// for a non-Office window. It then shows or hides the badge.
        /// </summary>
        private void OnSystemForegroundChanged(IntPtr windowHandle)
        {
            if (this.UpdateActiveAppWindow(windowHandle))
            {
                this.resizedAppWindowHandle = IntPtr.Zero;
                this.SchedulePollFilesInUse(this.activeOfficeAppWindow.ApplicationType);
                if (this.activeOfficeAppWindow.ApplicationType.HasValue)
                {
                    this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
                }
                else
                {
                    this.SendDeactivateInUseBadgeEvent();
                }
            }
        }

        private bool SendInUseBadgeEvent(MainOfficeAppWindow officeAppWindow)
        {
            return this.SendInUseBadgeEvent(officeAppWindow.GetDocumentInfo(), officeAppWindow.Handle);
        }

        /// <summary>
        /// Shows the badge for windowHandle only when all of these hold: the document is in a
        /// normal view, it is cached with a cloud id, it is not excluded, and no move or resize is
        /// in progress. Every other case hides the badge. Returns what VisibilityChanged.Publish
        /// returned.
        /// </summary>
        private bool SendInUseBadgeEvent(OfficeDocumentInfo documentInfo, IntPtr windowHandle)
        {
            if (windowHandle != IntPtr.Zero && documentInfo != null && !documentInfo.SpecialViewMode)
            {
                var syncPath = new SyncPath(documentInfo.FileName);

                TrackedFile trackedFile = null;
                if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile) && trackedFile.CloudFileId.HasValue) 
                {
                    if (!serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, false))
                    {
                        if (resizedAppWindowHandle != IntPtr.Zero)
                        {
                            // Don't publish the badge for the moving window
                            return this.SendDeactivateInUseBadgeEvent();
                        }

                        return this.SendActivateInUseBadgeEvent(syncPath, windowHandle);
                    }
                }
                else
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Not sending badge event for {0} because file is not synced", syncPath);
                }
            }

            return this.SendDeactivateInUseBadgeEvent();
        }

        private bool SendActivateInUseBadgeEvent(SyncPath syncPath, IntPtr windowhandle)
        {
            return InUseBadgeEvents.VisibilityChanged.Publish(
                InUseBadgeVisibilityChangeEventArgs.CreateVisible(windowhandle, syncPath));
        }

        private bool SendDeactivateInUseBadgeEvent()
        {
            return InUseBadgeEvents.VisibilityChanged.Publish(
                    InUseBadgeVisibilityChangeEventArgs.CreateHidden());
        }

        /// <summary>
        /// Runs on the hook thread. Only window-level foreground and restore events are forwarded
        /// to the fiber.
        /// </summary>
        private void OnWindowActivationMessageEvent(object sender, WindowMessageEventArgs e)
        {
            if (e.ObjectId != NativeMethods.EventObjectStyle.OBJID_WINDOW || e.ChildId != NativeMethods.EventObjectStyle.CHILDID_SELF)
            {
                return;
            }

            switch (e.Type)
            {
                case NativeMethods.EventIds.EVENT_SYSTEM_FOREGROUND:
                case NativeMethods.EventIds.EVENT_SYSTEM_MINIMIZEEND: // a minimized window is shown
                    this.fiber.Enqueue(() => this.OnSystemForegroundChanged(e.WindowHandle));
                    break;
            }
        }
        
        /// <summary>
        /// Log names for local events. They also serve as the eventName in the server handlers'
        /// messages.
        /// </summary>
        private static string ToLogName(FileInUseEvent fileInUseEvent)
        {
            switch (fileInUseEvent)
            {
                case FileInUseEvent.Open:
                    return "FileInUse_FileOpenedOnLocalComputer";
                case FileInUseEvent.Edit:
                    return "FileInUse_FileEditingOnLocalComputer";
                case FileInUseEvent.Close:
                    return "FileInUse_FileClosedOnLocalComputer";
                default:
                    throw new ArgumentOutOfRangeException(nameof(fileInUseEvent), string.Format("Not supported file in use event {0}", fileInUseEvent));
            }
        }

        /// <summary>
        /// Local entries carry this machine's and user's ids from registry settings, CurrentMachine
        /// true and no version id.
        /// </summary>
        protected FileInUse CreateFileInUse(SyncPath syncPath, OfficeAppType appType, bool edited, DateTime timestamp)
        {
            var registrySettings = serviceLocator.Settings.RegistrySettings;
            return new FileInUse(syncPath, appType,
                    edited ? FileInUseStatus.Edited : FileInUseStatus.Opened,
                    true, registrySettings.MachineId, registrySettings.UserId, timestamp, null);
        }

        /// <summary>
        /// Remote entries keep the sender's machine and user ids. fileVersionId is passed through,
        /// so a version recorded by OnNewsFeedEvent survives later status changes.
        /// </summary>
        private FileInUse CreateRemoteFileInUse(SyncPath syncPath, OfficeAppType appType,
            FileInUseStatus status, Events.Message.Machine machine, Events.Message.User user, DateTime timestamp, long? fileVersionId)
        {
            return new FileInUse(syncPath, appType, status, false, machine.Id, user.Id, timestamp, fileVersionId);
        }

        /// <summary>
        /// Writes each list in order into the dictionary, so for a repeated key the value from a
        /// later list replaces the earlier one.
        /// </summary>
        private static void AppendValuesToDictionary(IDictionary<FileInUseKey, FileInUse> dictionary,
            params IEnumerable<FileInUse>[] fileInUseLists)
        {
            foreach (var fileInUseList in fileInUseLists)
            {
                foreach (FileInUse fileInUse in fileInUseList)
                {
                    dictionary[FileInUseKey.Create(fileInUse)] = fileInUse;
                }
            }
        }

        /// <summary>
        /// Reacts to a change on disk for a file that is open locally. If the entry is already
        /// Edited, the change counts as a save: LocalMachineSavedFile is published and a poll
        /// queued. If the entry is only Opened, the write counts as an edit, if CanLogInUseEvent
        /// allows it. The entry becomes Edited, timestamped with the file's last write time or now,
        /// and is logged and published locally and to the mediator.
        /// </summary>
        private void OnFileCreatedOrModified(TrackedFile file)
        {
            var now = serviceLocator.GetUtcNow();

            FileInUse localFileInUse = FindLocalFileInUse(file.SyncPath);
            if (localFileInUse == null)
            {
                // file is not in "use", nothing to do
                return;
            }

            if (localFileInUse.Status == FileInUseStatus.Edited)
            {
                this.serviceLocator.InUseNotifications.LocalMachineSavedFile.Publish(localFileInUse);
                this.SchedulePollFilesInUse(localFileInUse.AppType);
                return;
            }

            FileInUseEvent fileInUseEvent = FileInUseEvent.Edit;
            TrackedFile trackedFile = null;
            if (this.CanLogInUseEvent(localFileInUse.SyncPath, fileInUseEvent, out trackedFile) == CanLogInUseEventResult.True)
            {
                FileInUse editedFile = this.CreateFileInUse(localFileInUse.SyncPath, localFileInUse.AppType, true,
                    file.LastWriteTimeUtc ?? now);
                UpdateFileInCurrentFilesInUse(editedFile);

                LogFileInUseEventInfo(editedFile, fileInUseEvent);

                this.serviceLocator.InUseNotifications.LocalMachineEditedFile.Publish(editedFile);

                // ReSharper disable once PossibleInvalidOperationException
                this.serviceLocator.InUseNotifications.InUseMediator.PublishFileStatus(trackedFile.SyncPointId, trackedFile.CloudFileId.Value, editedFile.Status);

                this.SchedulePollFilesInUse(localFileInUse.AppType);
            }
        }

        /// <summary>
        /// Applies a close reported by the server for another machine, for a file open here. The
        /// remote entry is kept with Closed status when it carries a version id from a news-feed
        /// update; otherwise it is removed.
        /// </summary>
        private void OnFileInUseFileClosedOnRemoteComputer(FileInUseEventMessage message)
        {
            string eventName = ToLogName(FileInUseEvent.Close);

            FileInUse localFileInUse = null;
            TrackedFile trackedFile = null;
            if (!this.CanProsessServerFileInUseEvent(eventName, message.SyncPointId, message.CloudFileId, message.Machine.Id, allowForCurrentMachine: false, localFileInUse: out localFileInUse, trackedFile: out trackedFile))
            {
                return;
            }

            // A working copy of the snapshot, swapped in once the entry is replaced or removed.
            var new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>(this.currentFilesInUse);

            var inUseKey = new FileInUseKey(localFileInUse.SyncPath, message.Machine.Id);

            FileInUse existingFileInUse = null;
            long? fileVersionId = null;
            if (new_currentFilesInUse.TryGetValue(inUseKey, out existingFileInUse))
            {
                fileVersionId = existingFileInUse.FileVersionId;
            }

            var updatedFileInUse = this.CreateRemoteFileInUse(
                localFileInUse.SyncPath, localFileInUse.AppType, FileInUseStatus.Closed, 
                message.Machine, message.User, message.Timestamp, fileVersionId);

            if (fileVersionId.HasValue) // file is tracked locally
            {
                new_currentFilesInUse[inUseKey] = updatedFileInUse;
            }
            else
            {
                new_currentFilesInUse.Remove(inUseKey);
            }

            this.currentFilesInUse = new_currentFilesInUse;

            LogFileInUseEventInfo(updatedFileInUse, eventName);

            this.serviceLocator.InUseNotifications.RemoteMachineClosedFile.Publish(updatedFileInUse);

            this.SchedulePollFilesInUse(localFileInUse.AppType);
        }

        /// <summary>
        /// Handles an edit reported by the server for another machine. It is stored as a remote
        /// Edited entry that keeps any existing version id, then logged and published, and the app
        /// type is re-polled.
        /// </summary>
        private void OnFileInUseFileEditingOnRemoteComputer(FileInUseEventMessage message)
        {
            string eventName = ToLogName(FileInUseEvent.Edit);

            FileInUse localFileInUse = null;
            TrackedFile trackedFile = null;
            if (!this.CanProsessServerFileInUseEvent(eventName, message.SyncPointId, message.CloudFileId, message.Machine.Id, allowForCurrentMachine: false, localFileInUse: out localFileInUse, trackedFile: out trackedFile))
            {
                return;
            }

            var inUseKey = new FileInUseKey(localFileInUse.SyncPath, message.Machine.Id);

            FileInUse existingFileInUse = null;
            long? fileVersionId = null;
            if (this.currentFilesInUse.TryGetValue(inUseKey, out existingFileInUse))
            {
                fileVersionId = existingFileInUse.FileVersionId;
            }

            var updatedFileInUse = this.CreateRemoteFileInUse(
                localFileInUse.SyncPath, localFileInUse.AppType, FileInUseStatus.Edited,
                message.Machine, message.User, message.Timestamp, fileVersionId);

            this.UpdateFileInCurrentFilesInUse(updatedFileInUse);

            LogFileInUseEventInfo(updatedFileInUse, eventName);

            this.serviceLocator.InUseNotifications.RemoteMachineEditedFile.Publish(updatedFileInUse);

            this.SchedulePollFilesInUse(localFileInUse.AppType);
        }

        /// <summary>
        /// Handles an open reported by the server for another machine. It is stored as a remote
        /// Opened entry that keeps any existing version id, then logged and published, and the app
        /// type is re-polled.
        /// </summary>
        private void OnFileInUseFileOpenedOnRemoteComputer(FileInUseEventMessage message)
        {
            string eventName = ToLogName(FileInUseEvent.Open);

            FileInUse localFileInUse = null;
            TrackedFile trackedFile = null;
            if (!this.CanProsessServerFileInUseEvent(eventName, message.SyncPointId, message.CloudFileId, message.Machine.Id, allowForCurrentMachine: false, localFileInUse: out localFileInUse, trackedFile: out trackedFile))
            {
                return;
            }

            var inUseKey = new FileInUseKey(localFileInUse.SyncPath, message.Machine.Id);

            FileInUse existingFileInUse = null;
            long? fileVersionId = null;
            if (this.currentFilesInUse.TryGetValue(inUseKey, out existingFileInUse))
            {
                fileVersionId = existingFileInUse.FileVersionId;
            }

            var updatedFileInUse = this.CreateRemoteFileInUse(
                localFileInUse.SyncPath, localFileInUse.AppType, FileInUseStatus.Opened,
                message.Machine, message.User, message.Timestamp, fileVersionId);

            this.UpdateFileInCurrentFilesInUse(updatedFileInUse);

            LogFileInUseEventInfo(updatedFileInUse, eventName);

            this.serviceLocator.InUseNotifications.RemoteMachineOpenedFile.Publish(updatedFileInUse);

            this.SchedulePollFilesInUse(localFileInUse.AppType);
        }

        /// <summary>
        /// Handles update and restore news for a file open here, including news from this machine.
        /// It is skipped when the server file's DateAddedUtc is not later than the cached one, or
        /// when the version id already matches. The sender's entry is then stored with the server
        /// version id, which OnSwitchedFileVersion can later clear.
        /// </summary>
        private void OnNewsFeedEvent(NewsFeedEventMessage message)
        {
            DateTime timestamp = serviceLocator.GetUtcNow();
            if (message.Type == EventType.FileUpdated || message.Type == EventType.FileRestored)
            {
                FileInUse localFileInUse = null;
                TrackedFile trackedFile = null;
                if (!this.CanProsessServerFileInUseEvent(UpdateFileEvent, message.SyncPointId, message.File.CloudFileId, message.MachineId, allowForCurrentMachine: true, localFileInUse: out localFileInUse, trackedFile: out trackedFile))
                {
                    return;
                }

                if (message.File.DateAddedUtc <= trackedFile.DateAddedUtc)
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Not logging '{0}' event for file '{1}' because server file has same creation time as local file", UpdateFileEvent, trackedFile.SyncPath);
                    return;
                }

                if (message.File.VersionId == trackedFile.VersionId)
                {
                    log.DebugFormat(CultureInfo.InvariantCulture, "Not logging '{0}' event for file '{1}' because server file has same VersionId as local file", UpdateFileEvent, trackedFile.SyncPath);
                    return;
                }

                var inUseKey = new FileInUseKey(localFileInUse.SyncPath, message.MachineId);
                // The status depends only on whether an entry already exists for the sending
                // machine. An update from a machine with no entry is stored as Closed but still
                // keeps the new version id.
                FileInUseStatus fileInUseStatus = currentFilesInUse.ContainsKey(inUseKey) ? FileInUseStatus.Opened : FileInUseStatus.Closed;

                FileInUse updatedFileInUse = new FileInUse(localFileInUse.SyncPath, localFileInUse.AppType, fileInUseStatus,
                    message.MachineId == localFileInUse.MachineGuid, 
                    message.MachineId, message.UserId, (message.File.LastWriteTimeUtc ?? timestamp), message.File.VersionId);
                
                UpdateFileInCurrentFilesInUse(updatedFileInUse);

                LogFileInUseEventInfo(updatedFileInUse, UpdateFileEvent);
                if (!updatedFileInUse.CurrentMachine)
                {
                    this.serviceLocator.InUseNotifications.RemoteMachineSavedFile.Publish(updatedFileInUse);
                }

                this.SchedulePollFilesInUse(localFileInUse.AppType);
            }
        }

        /// <summary>
        /// Copy-on-write update: a new dictionary with one entry added or replaced is built and
        /// swapped in, so readers holding the old dictionary are unaffected.
        /// </summary>
        private void UpdateFileInCurrentFilesInUse(FileInUse fileInUse)
        {
            var new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>(this.currentFilesInUse);
            new_currentFilesInUse[FileInUseKey.Create(fileInUse)] = fileInUse;
            this.currentFilesInUse = new_currentFilesInUse;
        }

        /// <summary>
        /// Filters server events. The file must be cached under the sync point and cloud id, and
        /// currently open on this machine. With allowForCurrentMachine false, events sent by this
        /// machine are dropped as well. On true, both out values are set.
        /// </summary>
        private bool CanProsessServerFileInUseEvent(string eventName, SyncPointId syncPointId, long cloudFileId, Guid machineId, bool allowForCurrentMachine, 
            out FileInUse localFileInUse, out TrackedFile trackedFile)
        {
            localFileInUse = null;

            if (!this.serviceLocator.Cache.SyncDataCache.TryGetByCloudId(syncPointId, cloudFileId, out trackedFile))
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Not logging '{0}' event for the file with Cloud File Id '{1}' in Sync Point '{2}' because file is not cached locally", eventName, syncPointId, cloudFileId);
                return false;
            }

            localFileInUse = FindLocalFileInUse(trackedFile.SyncPath);
            if (localFileInUse == null)
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Not logging '{0}' event for file '{1}' because file is not in use locally", eventName, trackedFile.SyncPath);
                return false;
            }

            if (!allowForCurrentMachine && machineId == serviceLocator.Settings.RegistrySettings.MachineId)
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Not logging '{0}' event for file '{1}' because this event occured on local machine", eventName, trackedFile.SyncPath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Merges the remote states the mediator returned for a subscribed file that is open here.
        /// Each other machine's state becomes a remote entry without a version id, replacing any
        /// entry for that machine. RemoteMachineSubscribedFile is then published with the local
        /// entry, and the app type is re-polled.
        /// </summary>
        private void OnFileInUseSubscribed(FileInUseSubscriptionMessage message)
        {
            TrackedFile localTrackedFile;
            if (!serviceLocator.Cache.SyncDataCache.TryGetByCloudId(message.SyncPointId, message.CloudFileId, out localTrackedFile))
            {
                return;
            }

            var localFileInUse = this.FindLocalFileInUse(localTrackedFile.SyncPath);
            if (localFileInUse == null)
            {
                return;
            }

            var new_currentFilesInUse = new Dictionary<FileInUseKey, FileInUse>(this.currentFilesInUse);

            foreach (SubscriptionFileStatus subscriptionFileStatus in message.States)
            {
                if (subscriptionFileStatus.Machine.Id == serviceLocator.Settings.RegistrySettings.MachineId)
                {
                    continue;
                }
                var updatedFileInUse = CreateRemoteFileInUse(localTrackedFile.SyncPath, localFileInUse.AppType,
                    Convert(subscriptionFileStatus.FileStatus), subscriptionFileStatus.Machine, subscriptionFileStatus.User, subscriptionFileStatus.TimestampUtc, null);

                new_currentFilesInUse[FileInUseKey.Create(updatedFileInUse)] = updatedFileInUse;

                LogFileInUseEventInfo(updatedFileInUse, subscriptionFileStatus.FileStatus);
            }

            this.currentFilesInUse = new_currentFilesInUse;

            this.serviceLocator.InUseNotifications.RemoteMachineSubscribedFile.Publish(localFileInUse);
            this.SchedulePollFilesInUse(localFileInUse.AppType);
        }

        /// <summary>
        /// Drops the process's trackers and its OfficeApp. The map entry is removed before events
        /// are disconnected, and Dispose runs even if disconnecting throws.
        /// </summary>
        private void DisconnectOfficeApp(uint officeAppProcessId)
        {
            officeDocumentStateTrackers.RemoveDocumentStateTrackersByProcessId(officeAppProcessId);

            OfficeApp officeApp;
            if (this.processIdToOfficeApp.TryGetValue(officeAppProcessId, out officeApp))
            {
                try
                {
                    this.processIdToOfficeApp = this.processIdToOfficeApp.Remove(officeAppProcessId);
                    officeApp.DisconnectEvents();
                }
                finally
                {
                    officeApp.Dispose();
                }
            }
        }

        private void OfficeAppFileStateChanged(object sender, OfficeFileStateChangedEventArgs e)
        {
            this.SchedulePollFilesInUse(e.AppType);
        }

        /// <summary>
        /// Hides the badge and releases the app once its last document closes. A later connection
        /// creates a new OfficeApp for the process.
        /// </summary>
        private void OfficeAppLastFileClosed(object sender, OfficeAppEventArgs e)
        {
            this.SendDeactivateInUseBadgeEvent();
            this.DisconnectOfficeApp(e.AppProcessId);
            this.SchedulePollFilesInUse(e.AppType);
        }

        /// <summary>
        /// Releases the app and its trackers when the Office process exits, then re-polls so its
        /// files are reported as closed.
        /// </summary>
        private void OfficeApplicationExited(object sender, OfficeAppEventArgs e)
        {
            log.DebugFormat("Received Exited event from Office App {0}(pid: {1})", e.AppType, e.AppProcessId);
            this.DisconnectOfficeApp(e.AppProcessId);
            this.SchedulePollFilesInUse(e.AppType);
        }

        /// <summary>
        /// The input-hook switches run on the UI fiber, not on this tracker's fiber.
        /// </summary>
        private void EnableInUseMouseHooks()
        {
            this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.EnableMouseInputEvents);
        }

        private void EnableInUseKeyboardHooks()
        {
            this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.EnableKeyboardInputEvents);
        }

        private void DisableInUseMouseHooks()
        {
            this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.DisableMouseInputEvents);
        }

        private void DisableInUseKeyboardHooks()
        {
            this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.DisableKeyboardInputEvents);
        }

        /// <summary>
        /// Maps the event kind reported by the mediator to the status stored in FileInUse.
        /// </summary>
        private static FileInUseStatus Convert(FileInUseEvent value)
        {
            switch (value)
            {
                case FileInUseEvent.Open:
                    return FileInUseStatus.Opened;
                case FileInUseEvent.Edit:
                    return FileInUseStatus.Edited;
                case FileInUseEvent.Close:
                    return FileInUseStatus.Closed;
                default:
                    throw new NotSupportedException("Not supported conversion of file in use event" + value);
            }
        }

        /// <summary>
        /// Pairs a FileInUse with the cached file that confirmed it, so PublishFileStatuses can
        /// address the mediator by sync point and cloud id.
        /// </summary>
        private sealed class ConfirmedFileInUse
        {
            private readonly FileInUse fileInUse;

            private readonly TrackedFile trackedFile;

            public ConfirmedFileInUse(FileInUse fileInUse, TrackedFile trackedFile)
            {
                this.fileInUse = fileInUse;
                this.trackedFile = trackedFile;
            }

            public FileInUse FileInUse => this.fileInUse;

            public TrackedFile TrackedFile => this.trackedFile;
        }

        /// <summary>
        /// Result of CanLogInUseEvent. Besides True, only ReadOnly is treated specially by
        /// PollFilesInUseImplementation, which keeps such files without publishing them.
        /// </summary>
        private enum CanLogInUseEventResult
        {
            True,
            NotSynced,
            Excluded,
            SyncPointNotFound,
            ReadOnly
        }
    }
}
