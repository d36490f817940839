/*
 * Backs one pop-up alert: it holds the alert's screen position and size, exposes its title,
 * message and, for downloaded-file alerts, a file icon, and raises events that tell the view to
 * show, start or stop closing, or that it closed. Setting AlertMessage or AutoCloseDelay
 * reschedules an auto-close timer on the UI fiber; mouse entry cancels it and mouse exit restarts
 * it. OnShow subscribes to a settings channel so upload and download error alerts close when the
 * user hides such notifications, and OnClosed disposes that subscription. A click opens the sync
 * status window for connectivity errors, or the alert's folder or file otherwise.
 */
using System;
using System.Windows;
using System.Windows.Media;
using log4net;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class AlertMessageViewModel : BindableObject, IAlertMessageViewModel
    {
        private readonly UILocator uiLocator;
        private readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Handle to the pending auto-close callback; it is cancelled before any new one is
        /// scheduled, so at most one is active.
        /// </summary>
        private ITimerControl closeTimerControl;
        /// <summary>
        /// Made in OnShow and disposed in OnClosed, so the settings callback stops once the alert
        /// has closed.
        /// </summary>
        private IUnsubscriber closeIfUserDisablesAlerts;

        private double left;
        private double top;
        private double width;
        private double height;
        private AlertMessage alertMessage;

        /// <summary>
        /// Zero disables auto-close, because a timer is scheduled only for a delay above zero.
        /// </summary>
        private TimeSpan autoCloseDelay = TimeSpan.Zero;
        private ImageSource image;
        /// <summary>
        /// Set on the first read of Image for a FileDownloaded alert, so the icon lookup runs once
        /// even if it returns null.
        /// </summary>
        private bool imageExtracted;

        public AlertMessageViewModel( UILocator uiLocator, ServiceLocator serviceLocator )
        {
            this.uiLocator = uiLocator;
            this.serviceLocator = serviceLocator;
        }

        public double Left
        {
            get { return this.left; }
            set { this.SetValue( ref this.left, value, null, null, "Left" ); }
        }

        public double Top
        {
            get { return this.top; }
            set { this.SetValue( ref this.top, value, null, null, "Top" ); }
        }

        public double Width
        {
            get { return this.width; }
            set { this.SetValue( ref this.width, value, null, null, "Width" ); }
        }

        public double Height
        {
            get { return this.height; }
            set { this.SetValue( ref this.height, value, null, null, "Height" ); }
        }

        public TimeSpan AutoCloseDelay
        {
            get { return this.autoCloseDelay; }
            set
            {
                // Rescheduling counts the new delay from now: changing 5 s to 10 s three seconds
                // after showing fires 10 s after the change.
                this.autoCloseDelay = value;
                this.UpdateCloseTimerControl();
            }
        }

        public AlertMessage AlertMessage
        {
            get { return this.alertMessage; }
            set
            {
                this.SetValue( ref this.alertMessage, value, null, null, "AlertMessage" );
                // Title, Message and Image read through the alert, so bindings must be told they
                // changed along with it.
                this.RaisePropertyChanged("Title");
                this.RaisePropertyChanged("Message");
                this.RaisePropertyChanged("Image");
                this.UpdateCloseTimerControl();
            }
        }

        public ImageSource Image
        {
            get
            {
                // The icon is looked up at most once per instance, and only for FileDownloaded
                // alerts; every other type binds a null image.
                if ( this.alertMessage.Type == AlertType.FileDownloaded )
                {
                    if ( !this.imageExtracted )
                    {
                        this.imageExtracted = true;
                        this.image = this.uiLocator.SystemIconManager.GetAssociatedIcon( this.AlertMessage.SyncPath.CalculateOriginalPath() );
                    }
                    return this.image;
                }
                return null;
            }
        }

        /// <summary>
        /// Cancels any pending timer, then schedules one only for a low-priority alert with a
        /// positive delay; for example Low with 5 s raises StartClosing 5 s later, while any other
        /// priority or a zero delay leaves no timer.
        /// </summary>
        private void UpdateCloseTimerControl()
        {
            if ( this.closeTimerControl != null )
            {
                this.closeTimerControl.Cancel();
            }

            if ( this.AlertMessage != null )
            {
                if ( this.AlertMessage.Priority == AlertPriority.Low
                        && this.AutoCloseDelay > TimeSpan.Zero )
                {
                    // Running on the UI fiber puts StartClosing on the same fiber that delivers
                    // the settings callback.
                    this.closeTimerControl = this.uiLocator.Fiber.Schedule( () =>
                    {
                        this.StartClosing?.Invoke(this, EventArgs.Empty);
                    }, this.AutoCloseDelay );
                }
                else
                {
                    this.closeTimerControl = null;
                }
            }
        }

        public string Title
        {
            get { return this.alertMessage.Title; }
        }

        public string Message
        {
            get { return this.alertMessage.Message; }
        }

        /// <summary>
        /// Hovering cancels auto-close and raises StopClosing so the view can halt a close it has
        /// already begun.
        /// </summary>
        public void OnMouseEnter()
        {
            if ( this.closeTimerControl != null )
            {
                this.closeTimerControl.Cancel();
                this.closeTimerControl = null;
            }
            this.StopClosing?.Invoke(this, EventArgs.Empty);
        }

        public void OnMouseLeave()
        {
            // Restarts the full delay rather than resuming the time that was left.
            this.UpdateCloseTimerControl();
        }

        public void OnClosed()
        {
            if ( this.closeIfUserDisablesAlerts != null )
            {
                this.closeIfUserDisablesAlerts.Dispose();
                this.closeIfUserDisablesAlerts = null;
            }

            this.Closed?.Invoke(this, EventArgs.Empty);
        }

        public void OnClick()
        {
            // Connectivity errors return early and never touch the sync path.
            if ( this.AlertMessage.Type == AlertType.NetworkConnectivityError )
            {
                this.uiLocator.ShowSyncStatusWindow();
                return;
            }

            // An alert with no sync path does nothing on click.
            if ( this.AlertMessage.SyncPath != null )
            {
                var originalPath = this.AlertMessage.SyncPath.CalculateOriginalPath();
                try
                {
                    // The directory check picks folder or file; any failure in the check or the
                    // open is logged and shown in a message window instead of propagating.
                    if ( this.serviceLocator.IO.FileSystemAdapter.GetDirectory( this.AlertMessage.SyncPath ).Exists )
                    {
                        this.uiLocator.OpenDirectory( originalPath );
                    }
                    else
                    {
                        this.uiLocator.OpenFile( originalPath );
                    }
                }
                catch ( Exception ex )
                {
                    log.Warn( "Cannot open file: " + originalPath, ex );
                    this.uiLocator.ShowMessageWindow( ex.Message, Messages.Dordalor, null, null );
                }
            }
        }

        public void OnShow()
        {
            this.Show?.Invoke(this, EventArgs.Empty);

            // Subscribed after Show is raised; the callback runs on the UI fiber.
            this.closeIfUserDisablesAlerts = this.uiLocator.UIEvents
                .HideSyncErrorNotifications_Changed.Subscribe( this.uiLocator.Fiber,
                    this.UserChangedHideDownloadNotifications );
        }

        private void UserChangedHideDownloadNotifications( bool hideDownloadNotifications )
        {
            // Only a change to true closes alerts, and only upload or download error alerts;
            // turning the setting off leaves open alerts as they are.
            if ( hideDownloadNotifications )
            {
                if ( this.alertMessage != null )
                {
                    if ( this.alertMessage.IsDownloadError || this.alertMessage.IsUploadError )
                    {
                        this.StartClosing?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler Show;
        public event EventHandler Closed;
        public event EventHandler StopClosing;
        public event EventHandler StartClosing;


        private static readonly ILog log = LogManager.GetLogger( typeof( AlertMessageViewModel ) );
    }
}
