/*
 * Shows the application's Windows Forms tray icon and its context menu, and keeps the icon's
 * picture and tooltip in step with the sync service's transfer state. Initialize must run before
 * Display, since Display and the click and menu handlers all read the stored UILocator. Display
 * builds the icon and menu once and subscribes to state changes. Each refresh goes through
 * UpdateTrayIconStatus, which can show a sync error as synced and, for busy states, hands off to a
 * timer that cycles eight rotation frames. A shutdown flag set by the exiting-sync callback stops
 * all later icon updates and animation.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Resources;

using Application = System.Windows.Application;
using Icon = System.Drawing.Icon;
using MenuItem = System.Windows.Forms.MenuItem;
using Timer = System.Windows.Forms.Timer;
using Dordalor.Client.UI.WPF.Properties;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.Cache;
using Dordalor.Client.Threading;


namespace Dordalor.Client.UI.WPF
{
    public class IconView : IIconView, IUIInitializable
    {

        /// <summary>
        /// Eight frames of the rotating sync icon, indexed by currAnimationIconIndex. Their count
        /// also divides the one-second animation period into the tick interval.
        /// </summary>
        private readonly Icon[] syncingIcons;
        private readonly SyncStatusLocator syncStatusLocator;
        /// <summary>
        /// Set once the application starts exiting. From then on UpdateTrayIconStatus,
        /// StartIconAnimation and Animation_Tick return without touching the icon.
        /// </summary>
        private bool applicationExiting;
        private UILocator uiLocator;
        /// <summary>
        /// Guards Display against building a second icon and menu. It is set only after the menu is
        /// fully built.
        /// </summary>
        private bool iconAlreadyDisplayed;
        private MenuItem pauseResumeItem;
        /// <summary>
        /// True once the user has clicked the icon during a sync error, which makes
        /// UpdateTrayIconStatus show the error as synced. A raw Synced state or a newly reported
        /// failing path clears it.
        /// </summary>
        private bool errorAcknowledged;
        /// <summary>
        /// Paths reported by upload or download alerts. A path enters on its first failure alert
        /// and leaves on any non-error alert for it.
        /// </summary>
        private HashSet<SyncPath> filesWithSyncErrors = new HashSet<SyncPath>();

        public IconView(SyncStatusLocator syncStatusLocator)
        {
            this.syncStatusLocator = syncStatusLocator;
            // Animation_Tick walks these frames in array order, so their order here is the order
            // they are shown.
            syncingIcons = new Icon[]
                               {
                                   Properties.Resources.tray_icon_syncing_000,
                                   Properties.Resources.tray_icon_syncing_045,
                                   Properties.Resources.tray_icon_syncing_090,
                                   Properties.Resources.tray_icon_syncing_135,
                                   Properties.Resources.tray_icon_syncing_180,
                                   Properties.Resources.tray_icon_syncing_225,
                                   Properties.Resources.tray_icon_syncing_270,
                                   Properties.Resources.tray_icon_syncing_315,
                               };
        }

        public void Initialize(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            // Runs on the UI fiber. Only a path not already in the set resets errorAcknowledged,
            // so a repeat alert for a known failing path does not bring the warning icon back
            // after the user acknowledged it.
            uiLocator.Events.DisplayAlertMessage.Subscribe(uiLocator.Fiber, alerMessage =>
            {
                if (alerMessage.IsDownloadError || alerMessage.IsUploadError)
                {
                    if (alerMessage.SyncPath != null)
                    {
                        if (!filesWithSyncErrors.Contains(alerMessage.SyncPath))
                        {
                            filesWithSyncErrors.Add(alerMessage.SyncPath);
                            errorAcknowledged = false;
                        }
                    }
                }
                else
                {
                    // Any other alert for a path drops that path from the set. Removing a path
                    // that is absent does nothing.
                    if (alerMessage.SyncPath != null)
                    {
                        filesWithSyncErrors.Remove(alerMessage.SyncPath);
                    }
                }
                // Before Display there is no tray icon to update; Display reads the state itself.
                if (icon != null)
                {
                    UpdateTrayIconStatus(this.uiLocator.SyncService.GetTransferInformation());
                }
            });
        }

        public void Display()
        {
            // Once a first call has completed, later calls return here, so the menu and the
            // subscriptions below are made only once.
            if (iconAlreadyDisplayed)
            {
                return;
            }
            icon = new NotifyIcon();
            icon.Visible = true;
            // If the initial state cannot be read, the icon falls back to offline instead of
            // letting Display fail before the menu exists.
            try
            {
                UpdateTrayIconStatus(uiLocator.SyncService.GetTransferInformation());
            }
            catch (Exception ex)
            {
                log.Warn("Exception gettings initial client state for tray icon", ex);
                icon.Icon = Properties.Resources.tray_icon_offline;
                icon.Text = Messages.TrayIconStatus_Offline;
            }
            System.Windows.Application.Current.Exit += (sender, e) => icon.Dispose();
            icon.MouseClick += IconMouseClick;
            icon.ContextMenu = new ContextMenu();
            icon.ContextMenu.Popup += ContextMenuPopup;

            // These menu items are kept in fields because ContextMenuPopup enables or disables
            // them each time the menu opens.
            syncAllFoldersItem = new MenuItem();


            manageFoldersMenuItem = new MenuItem();
            openDordalorFolderMenuItem = new MenuItem();

            manageFoldersMenuItem.Text = Messages.TrayIcon_ContextMenu_ManageFolders;
            manageFoldersMenuItem.Click += (o, e) => uiLocator.ShowManageFolderWindow.Invoke();
            icon.ContextMenu.MenuItems.Add(manageFoldersMenuItem);

            // Most actions are queued on the UI fiber instead of running inside the Windows Forms
            // click handler. Manage folders, sync all, settings and sync status invoke their
            // delegates directly.
            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_BrowseToMyDordalor, (o, e) => uiLocator.Fiber.Enqueue(uiLocator.BrowseToOnlineFileBrowser));

            openDordalorFolderMenuItem.Text = Messages.TrayIcon_ContextMenu_OpenDordalor;
            openDordalorFolderMenuItem.Click += (o, e) => uiLocator.Fiber.Enqueue(uiLocator.OpenDordalorFolder);
            icon.ContextMenu.MenuItems.Add(openDordalorFolderMenuItem);

            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_ShowRecentFiles,
                (o, e) => uiLocator.Fiber.Enqueue(uiLocator.ShowRecentFiles));

            syncAllFoldersItem.Text = Messages.TrayIcon_ContextMenu_SyncAllFolders;
            syncAllFoldersItem.Click += (o, e) => uiLocator.SyncAllFolders.Invoke();
            icon.ContextMenu.MenuItems.Add(syncAllFoldersItem);

            icon.ContextMenu.MenuItems.Add("-");

            // The sync status item is always added and only hidden when the feature is off, so
            // ContextMenuPopup can make it visible again.
            syncStatusMenuItem = icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_SyncStatus, OnSyncStatusMenuItemClick);
            UpdateSyncStatusMenuItemVisibility();

            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_GetHelp, (o, e) => uiLocator.Fiber.Enqueue(uiLocator.GetHelp));
            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_SendFeedback, (o, e) => uiLocator.Fiber.Enqueue(uiLocator.BrowseToFeedbackPage));
            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_SendLogFile, (o, e) => uiLocator.Fiber.Enqueue(uiLocator.LogFilesManager.ArchiveAndSend));

            icon.ContextMenu.MenuItems.Add("-");
            // The toggle reads the service's paused flag at click time, not the item's text, so it
            // still acts correctly if the paused state was changed elsewhere.
            pauseResumeItem = icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_Pause, (o, e) =>
            {
                if (uiLocator.SyncService.GetTransferInformation().IsPaused)
                {
                    uiLocator.SyncService.Resume(PauseReason.ByUser);
                    pauseResumeItem.Text = Messages.TrayIcon_ContextMenu_Pause;
                }
                else
                {
                    uiLocator.SyncService.Pause(PauseReason.ByUser);
                    pauseResumeItem.Text = Messages.TrayIcon_ContextMenu_Resume;
                }
            });
            // Keeps the pause/resume text in step when the paused state changes outside this menu.
            uiLocator.Events.ApplicationStateChanged.Subscribe(uiLocator.Fiber, _ =>
            {
                if (uiLocator.SyncService.GetTransferInformation().IsPaused)
                {
                    pauseResumeItem.Text = Messages.TrayIcon_ContextMenu_Resume;
                }
                else
                {
                    pauseResumeItem.Text = Messages.TrayIcon_ContextMenu_Pause;
                }
            });
            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_Settings, (o, e) => uiLocator.ShowSettingsWindow.Invoke());
            icon.ContextMenu.MenuItems.Add("-");
            icon.ContextMenu.MenuItems.Add(Messages.TrayIcon_ContextMenu_Quit, (o, e) => uiLocator.Fiber.Enqueue(() => uiLocator.Quit.Invoke(true)));
            iconAlreadyDisplayed = true;

            // These subscriptions come only after the icon exists, because
            // OnApplicationExitingSync clears the icon's menu.
            uiLocator.Quitting += UILocatorQuitting;
            uiLocator.ApplicationExitingSync += OnApplicationExitingSync;

            // A second subscription to the same event redraws the icon itself. Both subscriptions
            // run on the UI fiber.
            uiLocator.Events.ApplicationStateChanged.Subscribe(uiLocator.Fiber, (_) => UpdateTrayIconStatus(uiLocator.SyncService.GetTransferInformation()));
        }

        private void OnApplicationExitingSync()
        {
            // The flag is set before the animation stops so that no later tick or state change
            // restarts it. Detaching the menu leaves the icon without a context menu during
            // shutdown.
            applicationExiting = true;
            StopIconAnimation();
            icon.ContextMenu = null;
        }

        private void UpdateSyncStatusMenuItemVisibility()
        {
            // Re-read on each popup so that the item follows the current IsSyncStatusEnabled
            // value.
            syncStatusMenuItem.Visible = syncStatusLocator.SyncStatusManager.IsSyncStatusEnabled;
        }

        /// <summary>
        ///   <para>Updates the status of the icon in the tray to match the status of the transfers being reported to us.</para>
        /// </summary>
        /// <param name="info">The status to match.</param>
        private void UpdateTrayIconStatus(TransferInformation info)
        {
            if (applicationExiting)
            {
                // don't update the UI if we're shutting down
                return;
            }
            // currentState keeps the raw state before any masking, so IconMouseClick still sees
            // SyncError after the icon has been switched to show synced.
            SynchronizationState state = currentState = info.SynchronizationState;
            // A sync error is shown as synced when error notifications are hidden or the user
            // already acknowledged it. Example: with a raw SyncError, the setting off and
            // errorAcknowledged true, the icon and text become synced while currentState stays
            // SyncError.
            if (state == SynchronizationState.SyncError
                && (
                    uiLocator.UISettings.HideSyncErrorNotifications || errorAcknowledged
                  ))
            {
                state = SynchronizationState.Synced;
            }
            else if (state == SynchronizationState.SyncError && uiLocator.IsStatusWindowShowing.Invoke())
            {
                // While the status window is showing, the error is treated as seen: the locator's
                // acknowledging flag is set and the icon shows synced.
                uiLocator.IsUserAcknowledgingSyncErrors = true;
                state = SynchronizationState.Synced;
            }
            else if (state == SynchronizationState.Synced)
            {
                // Only a raw Synced state clears the acknowledgement, so the next sync error shows
                // the warning icon again. A masked error never reaches this branch.
                errorAcknowledged = false;
            }
            switch (state)
            {
                case SynchronizationState.OverQuota:
                    // Over quota still animates while any download is in progress. The error icon
                    // is shown only when there are none.
                    if (info.CurrentDownloads.Any())
                    {
                        StartIconAnimation();
                        icon.Text = Messages.TrayIconStatus_Syncing;
                    }
                    else
                    {
                        StopIconAnimation();
                        icon.Icon = Properties.Resources.tray_icon_error;
                        icon.Text = Messages.TrayIconStatus_OverQuota;
                    }
                    break;
                case SynchronizationState.Paused:
                    StopIconAnimation();
                    icon.Icon = Properties.Resources.tray_icon_paused;
                    icon.Text = Messages.TrayIconStatus_Paused;
                    break;
                case SynchronizationState.Offline:
                    StopIconAnimation();
                    icon.Icon = Properties.Resources.tray_icon_offline;
                    icon.Text = Messages.TrayIconStatus_Offline;
                    break;
                case SynchronizationState.Starting:
                    // The animated states set only the text. The picture comes from
                    // StartIconAnimation and the timer.
                    StartIconAnimation();
                    icon.Text = Messages.TrayIconStatus_Syncing;
                    break;
                case SynchronizationState.Working:
                    StartIconAnimation();
                    icon.Text = Messages.TrayIconStatus_Syncing;
                    break;
                case SynchronizationState.SyncError:
                    StopIconAnimation();
                    icon.Icon = Properties.Resources.tray_icon_warning;
                    icon.Text = Dordalor.Client.Resources.Messages.TrayIconStatus_SyncError;
                    break;
                case SynchronizationState.Syncing:
                    StartIconAnimation();
                    icon.Text = Messages.TrayIconStatus_Syncing;
                    break;
                case SynchronizationState.DiskFull:
                    StopIconAnimation();
                    icon.Icon = Properties.Resources.tray_icon_warning;
                    // Uses the plural text when more than one drive is active. One or zero drives
                    // gives the singular text.
                    icon.Text = uiLocator.UIPlatform.NumberOfActiveDrives > 1 ? Messages.TrayIconStatus_DisksFull : Messages.TrayIconStatus_DiskFull;
                    break;
                case SynchronizationState.DiskSpaceLow:
                    StopIconAnimation();
                    icon.Icon = Properties.Resources.tray_icon_warning;
                    icon.Text = Messages.TrayIconStatus_DiskSpaceLow;
                    break;
                default:
                    // Any state not listed above, Synced included, shows the synced icon.
                    StopIconAnimation();
                    icon.Icon = Properties.Resources.tray_icon_synced;
                    icon.Text = Messages.TrayIconStatus_Synced;
                    break;
            }
        }

        private void StartIconAnimation()
        {
            if (applicationExiting)
            {
                return;
            }
            // Repeated calls while animating are ignored, so the frame sequence does not restart
            // on every state update.
            if (animationStarted)
            {
                return;
            }
            animationStarted = true;
            // The timer is always null here after a StopIconAnimation, so each start creates a
            // fresh timer. The first frame is shown at once and index 1 is the next frame.
            if (animationTimer == null)
            {
                icon.Icon = syncingIcons[0];
                currAnimationIconIndex = 1;
                animationTimer = new Timer();
                // 1000 ms split over 8 frames gives a 125 ms tick, which is one full rotation per
                // second.
                animationTimer.Interval = (int)(ANIMATION_INTERVAL / syncingIcons.Length);
                animationTimer.Tick += Animation_Tick;
                animationTimer.Start();
            }
        }

        private void StopIconAnimation()
        {
            // Sets no picture. Every caller assigns a static icon right after stopping; without
            // that, the last animation frame would stay on screen.
            animationStarted = false;
            currAnimationIconIndex = 0;
            if (animationTimer != null)
            {
                // The handler is detached and the field nulled so that StartIconAnimation knows to
                // build a new timer.
                animationTimer.Tick -= Animation_Tick;
                animationTimer.Dispose();
                animationTimer = null;
            }
        }

        private void Animation_Tick(object sender, EventArgs e)
        {
            if (applicationExiting)
            {
                return;
            }
            // Wraps after the last frame. With 8 frames, index 8 goes back to 0, so frames 0 to 7
            // repeat.
            if (currAnimationIconIndex == syncingIcons.Length)
            {
                currAnimationIconIndex = 0;
            }
            icon.Icon = syncingIcons[currAnimationIconIndex];
            currAnimationIconIndex++;
        }

        private void UILocatorQuitting()
        {
            // Disposes the icon when the locator reports quitting. The Exit handler added in
            // Display disposes it on WPF exit.
            icon.Dispose();
        }

        private void IconMouseClick(object sender, MouseEventArgs e)
        {
            // Any click during a visible, unacknowledged sync error acknowledges it and redraws,
            // which masks the error as synced. A failure to read the state is only logged, so the
            // click is still handled.
            if (!uiLocator.UISettings.HideSyncErrorNotifications && currentState == SynchronizationState.SyncError && !errorAcknowledged)
            {
                errorAcknowledged = true;
                uiLocator.IsUserAcknowledgingSyncErrors = true;
                try
                {
                    UpdateTrayIconStatus(uiLocator.SyncService.GetTransferInformation());
                }
                catch (Exception ex)
                {
                    log.Warn("Exception gettings state", ex);
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                // Equality means Control alone. Ctrl with Shift or Alt opens the status window
                // instead.
                if (Control.ModifierKeys == Keys.Control)
                {
                    uiLocator.ShowTraceWindow.Invoke();
                }
                else
                {
                    uiLocator.ShowStatusWindowWithFadeAway(false);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Right-click refreshes the pause/resume text from the current paused flag.
                if (uiLocator.SyncService.GetTransferInformation().IsPaused)
                {
                    pauseResumeItem.Text = Messages.TrayIcon_ContextMenu_Resume;
                }
                else
                {
                    pauseResumeItem.Text = Messages.TrayIcon_ContextMenu_Pause;
                }
            }
            // Every click, with any button, also asks the service to retry connecting.
            uiLocator.SyncService.RetryConnecting();
        }

        private void ContextMenuPopup(object sender, EventArgs e)
        {
            // The manage and open-folder items are disabled only when all three settings forbid
            // it: unmapping is not allowed, local mapping is disabled and adding is disabled.
            bool dordalorIsDisabled =
                (
                    !uiLocator.UISettings.AllowUserToUnmap &&
                    uiLocator.UISettings.DisableLocalSyncPointMapping &&
                    uiLocator.UISettings.DisableAddToDordalor
                );

            // Starts disabled. It is enabled only if some sync point is neither mapped nor
            // implicitly mapped and has no explicitly mapped descendants, and the first match ends
            // the search. The check is skipped when the raw state is Offline or local mapping is
            // disabled.
            syncAllFoldersItem.Enabled = false;

            if (currentState != SynchronizationState.Offline && !uiLocator.UISettings.DisableLocalSyncPointMapping)
            {
                foreach(var syncPoint in uiLocator.SyncService.GetSyncPoints().Where(sp => !sp.State.IsMappedOrImplicitlyMapped()))
                {
                    if (!uiLocator.SyncService.GetExplicitlyMappedDescendentsForSyncPoint(syncPoint.Id).Any())
                    {
                        syncAllFoldersItem.Enabled = true;
                        break;
                    }
                }
            }

            manageFoldersMenuItem.Enabled = !dordalorIsDisabled;
            openDordalorFolderMenuItem.Enabled = !dordalorIsDisabled;



            // Visibility and the connection retry are refreshed on every popup.
            UpdateSyncStatusMenuItemVisibility();
            uiLocator.SyncService.RetryConnecting();
        }

        private void OnSyncStatusMenuItemClick(object sender, EventArgs e)
        {
            uiLocator.ShowSyncStatusWindow.Invoke();
        }

        #region Fields

        /// <summary>
        /// One second in milliseconds. This is the full rotation time that StartIconAnimation
        /// divides by the frame count.
        /// </summary>
        private static readonly double ANIMATION_INTERVAL = TimeSpan.FromSeconds(1.0).TotalMilliseconds;
        /// <summary>
        /// The logger is named after the interface type, not this class.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(IIconView));
        private NotifyIcon icon;
        private int currAnimationIconIndex;
        private MenuItem syncAllFoldersItem;
        private Timer animationTimer;
        /// <summary>
        /// Raw state from the last UpdateTrayIconStatus call. Before the first update it holds the
        /// enum's default value.
        /// </summary>
        private SynchronizationState currentState;
        private bool animationStarted;
        private MenuItem manageFoldersMenuItem;
        private MenuItem openDordalorFolderMenuItem;
        private MenuItem syncStatusMenuItem;

        #endregion
    }
}
