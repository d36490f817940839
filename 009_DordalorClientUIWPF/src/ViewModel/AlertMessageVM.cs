/*
 * View model for a single popup alert: it exposes the alert's text, icon and window placement for
 * binding and drives an auto-close timer on the UI fiber. Setting AlertMessage or AutoCloseDelay
 * re-arms the timer; mouse enter cancels it and raises StopClosing, and mouse leave re-arms it
 * with the full delay. When the timer fires it raises StartClosing and leaves the actual closing
 * to the view. OnShow subscribes to the setting that hides sync error notifications and OnClosed
 * releases that subscription, so the two are expected in that order.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Retlang.Core;
using Retlang.Fibers;

using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.Cache;
using Dordalor.Client.Message;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class AlertMessageVM : UIElement , IAlertMessageVM
    {
        private readonly UILocator uiLocator;
        private ITimerControl closeTimerControl = null;
        private IUnsubscriber closeIfUserDisablesAlerts = null;
        private TimeSpan autoCloseDelay = TimeSpan.Zero;
        private double left;
        private double top;
        private double width;
        private double height;

        private AlertMessage alertMessage;

        public double Left
        {
            get { return this.left; }
            // Each placement setter raises PropertyChanged for its own name only; Covers reads
            // these four values.
            set { this.left = value; this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Left")); }
        }
        public double Top
        {
            get { return this.top; }
            set { this.top = value; this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Top")); }
        }
        public double Width
        {
            get { return this.width; }
            set { this.width = value; this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Width")); }
        }
        public double Height
        {
            get { return this.height; }
            set { this.height = value; this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Height")); }
        }

        public TimeSpan AutoCloseDelay
        {
            get { return this.autoCloseDelay; }
            set { this.autoCloseDelay = value; this.UpdateCloseTimerControl(); }
        }

        public AlertMessage AlertMessage
        {
            get { return alertMessage; }
            set
            {
                this.alertMessage = value;
                this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("AlertMessage"));
                // Title, Message and Image are computed from the alert, so they are announced
                // together with it.
                this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Title"));
                this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Message"));
                this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Image"));
                this.UpdateCloseTimerControl();
            }
        }

        public ImageSource Image
        {
            get
            {
                // Only file state changes get an icon, taken from the file's original path; every
                // other type binds to null. Like Title and Message, this reads the alert without a
                // null check, so AlertMessage must be set before bindings read it.
                if (this.alertMessage.Type == AlertType.FileStateChange)
                {
                    return this.uiLocator.SystemIconManager.GetAssociatedIcon(this.AlertMessage.SyncPath.OriginalPath);
                }
                else
                {
                    return null;
                }
            }
        }

        public AlertMessageVM(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
        }

        private void UpdateCloseTimerControl()
        {
            // Any running timer is cancelled first, so at most one close is pending.
            if (null != closeTimerControl)
            {
                closeTimerControl.Cancel();
            }

            if (null != this.AlertMessage)
            {
                // Only Normal priority alerts with a positive delay close by themselves; the rest
                // stay until closed some other way. For example, with a 5 second delay re-armed
                // when the mouse leaves at time t, StartClosing is raised at t plus 5 seconds.
                if ((AlertPriority.Normal == this.AlertMessage.Priority) && (this.AutoCloseDelay > TimeSpan.Zero))
                {
                    this.closeTimerControl = this.uiLocator.Fiber.Schedule(() => StartClosing.SafeCall(this, new EventArgs()), this.AutoCloseDelay);
                }
                else
                {
                    this.closeTimerControl = null;
                }
            }
        }

        #region IAlertMessageVM

        public string Title
        {
            get { return this.alertMessage.Title; }
        }

        public string Message
        {
            get { return this.alertMessage.Message; }
        }

        public event EventHandler Show;

        public event EventHandler Closed;

        public event EventHandler StopClosing;

        public event EventHandler StartClosing;

        public void OnMouseEnter()
        {
            if (null != closeTimerControl)
            {
                closeTimerControl.Cancel();
                // Cleared so that a later call does not cancel a timer that is already gone;
                // StopClosing still fires even when no timer was running.
                closeTimerControl = null;
            }

            this.StopClosing.SafeCall(this, new EventArgs());
        }

        public void OnMouseLeave()
        {
            UpdateCloseTimerControl();
        }

        public void OnClosed()
        {
            if (null != closeIfUserDisablesAlerts)
            {
                closeIfUserDisablesAlerts.Dispose();
                closeIfUserDisablesAlerts = null;
            }
            
            this.Closed.SafeCall(this, new EventArgs());
        }

        public void OnClick()
        {
            // Alerts without a sync path ignore clicks, and a failure to open the file is shown to
            // the user in a message box with the exception text.
            if (null != AlertMessage.SyncPath)
            {
                try
                {
                    uiLocator.OpenFile(AlertMessage.SyncPath.OriginalPath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        public void OnShow()
        {
            this.Show.SafeCall(this, new EventArgs());
            closeIfUserDisablesAlerts = uiLocator.UIEvents.HideSyncErrorNotifications_Changed.Subscribe(uiLocator.Fiber, UserChangedHideDownloadNotifications);
        }

        private void UserChangedHideDownloadNotifications(bool hideDownloadNotifications)
        {
            // Only download or upload error alerts close early, and only when the setting turns
            // hiding on.
            if(hideDownloadNotifications && alertMessage != null && (alertMessage.IsDownloadError || alertMessage.IsUploadError))
            {
                StartClosing.SafeCall(this, new EventArgs());
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
