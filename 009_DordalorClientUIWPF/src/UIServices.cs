using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dordalor.Client.Cache;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Quits the application; false when the user declines or a quit is already under way.
    /// </summary>
    public delegate System.Threading.Tasks.Task<bool> QuitDelegate(bool showQuitMessage = true);

    /// <summary>
    /// The settings the windows read and change.
    /// </summary>
    public interface IUISettings
    {
        string Email { get; }
        string Computer { get; }
        Guid UserId { get; }
        SyncPath DefaultSyncPointLocation { get; set; }
        bool AllowUserToUnmap { get; }
        bool IsUserAllowedToChangeMapLocation { get; }
        bool DisableAddToDordalor { get; }
        bool DisableLocalSyncPointMapping { get; }
        bool ShowCertificateSelectionDialog { get; }
        bool HideDownloadNotifications { get; set; }
        bool HideSyncErrorNotifications { get; set; }
        bool HideInUseBadge { get; set; }
        bool DisableInUseNotifications { get; set; }
        bool HideOpenInOfficeOnlineLinkInAppTab { get; set; }
        double InUseBadgePositionOffsetRatio { get; set; }
        int InUseBadgePositionSide { get; set; }
    }

    /// <summary>
    /// The settings the windows use, read from and written to the program's settings.
    /// </summary>
    public class UISettings : IUISettings
    {
        private readonly ISettings settings;

        public UISettings(ISettings settings)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public string Email => settings.Email;
        public string Computer => settings.Computer;
        public Guid UserId => settings.UserId;

        public SyncPath DefaultSyncPointLocation
        {
            get => settings.DefaultSyncPointLocation;
            set => settings.DefaultSyncPointLocation = value;
        }

        public bool AllowUserToUnmap => settings.AllowUserToUnmap;
        public bool IsUserAllowedToChangeMapLocation => settings.AllowUserToChangeMapLocation;
        public bool DisableAddToDordalor => settings.DisableAddToDordalor;
        public bool DisableLocalSyncPointMapping => settings.DisableLocalSyncPointMapping;
        public bool ShowCertificateSelectionDialog => settings.ShowCertificateSelectionDialog;

        public bool HideDownloadNotifications
        {
            get => settings.HideDownloadNotifications;
            set => settings.HideDownloadNotifications = value;
        }

        public bool HideSyncErrorNotifications
        {
            get => settings.HideSyncErrorNotifications;
            set => settings.HideSyncErrorNotifications = value;
        }

        public bool HideInUseBadge
        {
            get => settings.HideInUseBadge;
            set => settings.HideInUseBadge = value;
        }

        public bool DisableInUseNotifications
        {
            get => settings.DisableInUseNotifications;
            set => settings.DisableInUseNotifications = value;
        }

        public bool HideOpenInOfficeOnlineLinkInAppTab
        {
            get => settings.HideOpenInOfficeOnlineLinkInAppTab;
            set => settings.HideOpenInOfficeOnlineLinkInAppTab = value;
        }

        public double InUseBadgePositionOffsetRatio
        {
            get => settings.InUseBadgePositionOffsetRatio;
            set => settings.InUseBadgePositionOffsetRatio = value;
        }

        public int InUseBadgePositionSide
        {
            get => settings.InUseBadgePositionSide;
            set => settings.InUseBadgePositionSide = value;
        }
    }

    public interface IUIPlatform
    {
        string SystemName { get; }
        string SystemVersion { get; }
        int NumberOfActiveDrives { get; }
        string LogFilePath { get; }
    }

    public class UIPlatform : IUIPlatform
    {
        private readonly IPlatform platform;
        private readonly IPaths paths;

        public UIPlatform(IPlatform platform, IPaths paths)
        {
            this.platform = platform;
            this.paths = paths;
        }

        public string SystemName => platform.SystemName;
        public string SystemVersion => platform.SystemVersion;
        public int NumberOfActiveDrives => platform.NumberOfActiveDrives;
        public string LogFilePath => paths.LogFilePath;
    }

    public interface IUIApplication
    {
        Version Version { get; }
    }

    public class UIApplication : IUIApplication
    {
        private readonly IApplication application;

        public UIApplication(IApplication application)
        {
            this.application = application;
        }

        public Version Version => application.Version;
    }

    public interface IUILogger
    {
        string RemoveSensitiveDataFromUrlForLogging(string url, string paramName);
    }

    public class UILogger : IUILogger
    {
        private readonly ILogger logger;

        public UILogger(ILogger logger)
        {
            this.logger = logger;
        }

        public string RemoveSensitiveDataFromUrlForLogging(string url, string paramName) => logger.RemoveSensitiveDataFromUrlForLogging(url, paramName);
    }

    public interface ISystemIconManager
    {
        ImageSource GetAssociatedIcon(string path);
    }

    /// <summary>
    /// The icon the system shows for a file, as an image for the windows; null when there is none.
    /// </summary>
    public class SystemIconManager : ISystemIconManager
    {
        public ImageSource GetAssociatedIcon(string path)
        {
            try
            {
                using (var icon = Icon.ExtractAssociatedIcon(path))
                {
                    if (icon == null)
                        return null;
                    var image = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    image.Freeze();
                    return image;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
