using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The bandwidth window's model: the user's limits per network type (a row each, rates in
    /// megabits per second, empty is unlimited), read from and saved to the settings, and the
    /// company policy's limits for the current network (GetBandwidthProfile), which the user's own
    /// can only lower. A save applies at once.
    /// </summary>
    public class ManageBandwidthViewModel : BindableObject, IManageBandwidthViewModel
    {
        private readonly UILocator uiLocator;
        private readonly Bandwidth.IBandwidthController controller;
        private readonly IDisposable subscription;
        private BandwidthProfile profile;

        public ManageBandwidthViewModel(UILocator uiLocator, ServiceLocator serviceLocator)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            controller = serviceLocator.Bandwidth.BandwidthController;
            var settings = serviceLocator.Settings.RegistrySettings;
            // One row per NetworkType value, in enum order. Each row reads its saved values once,
            // here.
            Networks = Enum.GetValues(typeof(NetworkType)).Cast<NetworkType>().Select(type => new NetworkBandwidthViewModel(type, settings)).ToArray();
            SaveCommand = new RelayCommand(_ => Save());
            // The policy is shown at once, then replaced on every BandwidthProfileChanged event,
            // which runs on uiLocator.Fiber.
            ShowProfile(uiLocator.SyncService.GetBandwidthProfile());
            subscription = uiLocator.Events.BandwidthProfileChanged.Subscribe(uiLocator.Fiber, ShowProfile);
        }

        public IReadOnlyList<NetworkBandwidthViewModel> Networks { get; }

        /// <summary>
        /// Empty when there is no profile or the policy limit is infinite, meaning unlimited.
        /// </summary>
        public string PolicyUploadRate => Format(profile?.MaxUploadBytesPerSecond);

        public string PolicyDownloadRate => Format(profile?.MaxDownloadBytesPerSecond);

        public RelayCommand SaveCommand { get; }

        public event EventHandler RequestCloseWindow;

        /// <summary>
        /// The window does not say which row's box lost focus, so every row's upload rate is
        /// checked.
        /// </summary>
        public void ValidateUploadRate()
        {
            foreach (var network in Networks)
            {
                network.ValidateUploadRate();
            }
        }

        public void ValidateDownloadRate()
        {
            foreach (var network in Networks)
            {
                network.ValidateDownloadRate();
            }
        }

        /// <summary>
        /// Every row is checked and written to the settings before ApplySettings is queued, so the
        /// controller applies the new values; the window then closes.
        /// </summary>
        public void Save()
        {
            foreach (var network in Networks)
            {
                network.Save();
            }
            uiLocator.RunInBackground(controller.ApplySettings);
            RequestCloseWindow?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            // Ends the policy profile subscription.
            subscription.Dispose();
        }

        private void ShowProfile(BandwidthProfile bandwidthProfile)
        {
            profile = bandwidthProfile;
            RaisePropertyChanged(nameof(PolicyUploadRate));
            RaisePropertyChanged(nameof(PolicyDownloadRate));
        }

        /// <summary>
        /// Null or infinity gives an empty string. Any other value shows as megabits per second
        /// with at most two decimals in the current culture, so 2.5 × MEGABITS_2_BYTES bytes per
        /// second shows as "2.5", or "2,5" where the comma is the decimal mark.
        /// </summary>
        internal static string Format(double? bytesPerSecond)
        {
            return bytesPerSecond == null || double.IsInfinity(bytesPerSecond.Value)
                ? string.Empty
                : (bytesPerSecond.Value / BandwidthProfile.MEGABITS_2_BYTES).ToString("0.##", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A rate in megabits per second as bytes per second; null unless it is a positive number.
        /// </summary>
        internal static double? Parse(string megabitsPerSecond)
        {
            // Empty text, zero, negative values, NaN and infinity all give null. "1.5" gives 1.5 ×
            // MEGABITS_2_BYTES.
            return double.TryParse(megabitsPerSecond, NumberStyles.Float, CultureInfo.CurrentCulture, out var rate) && rate > 0 && !double.IsInfinity(rate)
                ? rate * BandwidthProfile.MEGABITS_2_BYTES
                : (double?)null;
        }
    }

    /// <summary>
    /// One network type's row: its download and upload limits and whether sync pauses on it
    /// (never on an enterprise network). A rate that is not a positive number goes back to the
    /// saved one when checked.
    /// </summary>
    public class NetworkBandwidthViewModel : BindableObject
    {
        private readonly ISettings settings;
        private bool downloadLimitEnabled;
        private string downloadRate;
        private bool uploadLimitEnabled;
        private string uploadRate;
        private bool pauseSync;

        /// <summary>
        /// The settings are read once; later changes to them are not reflected in this row.
        /// </summary>
        public NetworkBandwidthViewModel(NetworkType type, ISettings settings)
        {
            Type = type;
            this.settings = settings;
            downloadLimitEnabled = settings.GetDownloadLimitEnabled(type);
            downloadRate = ManageBandwidthViewModel.Format(settings.GetDownloadBytesPerSecond(type));
            uploadLimitEnabled = settings.GetUploadLimitEnabled(type);
            uploadRate = ManageBandwidthViewModel.Format(settings.GetUploadBytesPerSecond(type));
            pauseSync = settings.GetPauseOnNetworkType(type);
        }

        public NetworkType Type { get; }

        /// <summary>
        /// Only the check box depends on CanPause: Save writes PauseSync for the enterprise row
        /// too, as it was read.
        /// </summary>
        public bool CanPause => Type != NetworkType.Enterprise;

        public bool DownloadLimitEnabled
        {
            get { return downloadLimitEnabled; }
            set { SetValue(ref downloadLimitEnabled, value); }
        }

        public string DownloadRate
        {
            get { return downloadRate; }
            set { SetValue(ref downloadRate, value); }
        }

        public bool UploadLimitEnabled
        {
            get { return uploadLimitEnabled; }
            set { SetValue(ref uploadLimitEnabled, value); }
        }

        public string UploadRate
        {
            get { return uploadRate; }
            set { SetValue(ref uploadRate, value); }
        }

        public bool PauseSync
        {
            get { return pauseSync; }
            set { SetValue(ref pauseSync, value); }
        }

        /// <summary>
        /// A rate Parse rejects goes back to the saved rate, shown empty when that rate is
        /// infinite.
        /// </summary>
        public void ValidateDownloadRate()
        {
            DownloadRate = Checked(DownloadRate, settings.GetDownloadBytesPerSecond);
        }

        public void ValidateUploadRate()
        {
            UploadRate = Checked(UploadRate, settings.GetUploadBytesPerSecond);
        }

        public void Save()
        {
            // Checked first so the text matches what is stored: SaveRate re-parses the two-decimal
            // text, so "1.234" is saved as 1.23 megabits per second.
            ValidateDownloadRate();
            ValidateUploadRate();
            SaveRate(DownloadRate, settings.SetDownloadBytesPerSecond);
            SaveRate(UploadRate, settings.SetUploadBytesPerSecond);
            // The enabled flags are saved apart from the rates, so turning a limit off keeps its
            // rate for later.
            settings.SetDownloadLimitEnabled(Type, DownloadLimitEnabled);
            settings.SetUploadLimitEnabled(Type, UploadLimitEnabled);
            settings.SetPauseOnNetworkType(Type, PauseSync);
        }

        /// <summary>
        /// Anything Parse rejects, empty text included, is replaced by the saved rate, not cleared.
        /// </summary>
        private string Checked(string rate, Func<NetworkType, double> saved)
        {
            return ManageBandwidthViewModel.Format(ManageBandwidthViewModel.Parse(rate) ?? saved(Type));
        }

        private void SaveRate(string rate, Action<NetworkType, double> save)
        {
            var bytesPerSecond = ManageBandwidthViewModel.Parse(rate);
            // After checking, null means the saved rate shows as empty or is not positive; the
            // stored value is then left as it is.
            if (bytesPerSecond != null)
            {
                save(Type, bytesPerSecond.Value);
            }
        }
    }
}
