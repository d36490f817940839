using System;
using System.Globalization;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The bandwidth window's model: the upload and download limits, in megabits per second, that
    /// the company policy gives for the current network (GetBandwidthProfile); empty is unlimited.
    /// The program keeps no limits of the user's own (the policy alone sets them), so a rate the
    /// user changes goes back to the policy's when it is checked.
    /// </summary>
    public class ManageBandwidthViewModel : BindableObject, IManageBandwidthViewModel
    {
        private readonly UILocator uiLocator;
        private readonly IDisposable subscription;
        private BandwidthProfile profile;
        private string uploadRate;
        private string downloadRate;

        public ManageBandwidthViewModel(UILocator uiLocator)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            SaveCommand = new RelayCommand(_ => RequestCloseWindow?.Invoke(this, EventArgs.Empty));
            ShowProfile(uiLocator.SyncService.GetBandwidthProfile());
            subscription = uiLocator.Events.BandwidthProfileChanged.Subscribe(uiLocator.Fiber, ShowProfile);
        }

        public string UploadRate
        {
            get { return uploadRate; }
            set { SetValue(ref uploadRate, value); }
        }

        public string DownloadRate
        {
            get { return downloadRate; }
            set { SetValue(ref downloadRate, value); }
        }

        public RelayCommand SaveCommand { get; }

        public event EventHandler RequestCloseWindow;

        public void ValidateUploadRate()
        {
            UploadRate = Format(profile?.MaxUploadBytesPerSecond);
        }

        public void ValidateDownloadRate()
        {
            DownloadRate = Format(profile?.MaxDownloadBytesPerSecond);
        }

        public void Dispose()
        {
            subscription.Dispose();
        }

        private void ShowProfile(BandwidthProfile bandwidthProfile)
        {
            profile = bandwidthProfile;
            ValidateUploadRate();
            ValidateDownloadRate();
        }

        private static string Format(double? bytesPerSecond)
        {
            return bytesPerSecond == null || double.IsInfinity(bytesPerSecond.Value)
                ? string.Empty
                : (bytesPerSecond.Value / BandwidthProfile.MEGABITS_2_BYTES).ToString("0.##", CultureInfo.CurrentCulture);
        }
    }
}
