using System.Collections.Generic;
using System.Windows;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Shows the alerts the service publishes (Events.DisplayAlertMessage) and those the UI raises
    /// itself: a high-priority alert in its own window that stays until closed, a low-priority one
    /// as a passing alert stacked above the others in the corner of the work area. Sync error
    /// alerts and downloaded-file alerts are not shown while the user hides them. UILocator
    /// initializes it.
    /// </summary>
    public class AlertManager : IAlertManager, IUIInitializable
    {
        private const double AlertWidth = 360, AlertHeight = 90, Gap = 8;
        private readonly List<IAlertMessageViewModel> shown = new List<IAlertMessageViewModel>();
        private UILocator uiLocator;

        public void Initialize(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            uiLocator.Events.DisplayAlertMessage.Subscribe(uiLocator.Fiber, DisplayAlert);
        }

        public void DisplayAlert(AlertMessage alertMessage)
        {
            if ((alertMessage.IsDownloadError || alertMessage.IsUploadError) && uiLocator.UISettings?.HideSyncErrorNotifications == true)
            {
                return;
            }
            if (alertMessage.Type == AlertType.FileDownloaded && uiLocator.UISettings?.HideDownloadNotifications == true)
            {
                return;
            }

            if (alertMessage.Priority == AlertPriority.High)
            {
                uiLocator.CreateHighPriorityAlertWindow(alertMessage);
                return;
            }

            var viewModel = uiLocator.CreateAlertMessageViewModel(alertMessage);
            var workArea = SystemParameters.WorkArea;
            viewModel.Width = AlertWidth;
            viewModel.Height = AlertHeight;
            viewModel.Left = workArea.Right - AlertWidth - Gap;
            viewModel.Top = workArea.Bottom - (shown.Count + 1) * (AlertHeight + Gap);
            shown.Add(viewModel);
            viewModel.Closed += (s, e) => shown.Remove(viewModel);
            viewModel.OnShow();
        }
    }
}
