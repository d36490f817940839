using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client
{
    /// <summary>
    /// The Windows platform the client runs on: its known folders, the names Windows accepts for
    /// files and folders, the user and the machine. A scheduled reboot is kept in the registry with
    /// the time the system started, so it holds until the next system start.
    /// </summary>
    public class Platform : IPlatform, IInitializable
    {
        private const string REBOOT_SCHEDULED_NAME = "RebootScheduledAtBoot";
        private const string SYNC_POINT_FOLDER_NAME = "Dordalor";
        /// <summary>
        /// The nine characters Windows forbids in names, plus every control character from 0 to 31.
        /// </summary>
        private static readonly char[] InvalidNameChars =
            "<>:\"/\\|?*".ToCharArray().Concat(Enumerable.Range(0, 32).Select(i => (char)i)).ToArray();
        /// <summary>
        /// Twenty-two device names: CON, PRN, AUX, NUL, COM1 to COM9 and LPT1 to LPT9, matched in
        /// upper case.
        /// </summary>
        private static readonly string[] ReservedNames =
            new[] { "CON", "PRN", "AUX", "NUL" }
                .Concat(Enumerable.Range(1, 9).Select(i => "COM" + i))
                .Concat(Enumerable.Range(1, 9).Select(i => "LPT" + i))
                .ToArray();
        /// <summary>
        /// Entries must stay lower case, since names are lowered before the lookup; "Thumbs.db"
        /// matches this way.
        /// </summary>
        private static readonly string[] ExcludedFromListing = { "desktop.ini", "thumbs.db", "$recycle.bin" };

        private ServiceLocator serviceLocator;
        private bool? isRebootScheduled;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public string SystemName => Environment.OSVersion.Platform.ToString();

        public string SystemVersion => Environment.OSVersion.Version.ToString();

        /// <summary>
        /// Reports the OS bitness, so a 32-bit process on 64-bit Windows still gets "x64".
        /// </summary>
        public string PlatformName => Environment.Is64BitOperatingSystem ? "x64" : "x86";

        public string ComputerName => Environment.MachineName;

        public string UserFullName
        {
            get
            {
                var settings = this.serviceLocator?.Settings.RegistrySettings;
                // Blank parts are dropped so a first name alone carries no trailing space. With no
                // locator or no name at all, the Windows user name is used.
                var fullName = settings == null ? null : string.Join(" ", new[] { settings.FirstName, settings.LastName }.Where(n => !string.IsNullOrWhiteSpace(n)));
                return string.IsNullOrWhiteSpace(fullName) ? Environment.UserName : fullName;
            }
        }

        public SyncPath DocumentsPath => FolderPath(Environment.SpecialFolder.MyDocuments);

        public SyncPath MusicPath => FolderPath(Environment.SpecialFolder.MyMusic);

        public SyncPath PicturesPath => FolderPath(Environment.SpecialFolder.MyPictures);

        public SyncPath DesktopPath => FolderPath(Environment.SpecialFolder.DesktopDirectory);

        public SyncPath FavoritesPath => FolderPath(Environment.SpecialFolder.Favorites);

        public SyncPath UserDirectoryPath => FolderPath(Environment.SpecialFolder.UserProfile);

        public SyncPath HardCodedSyncPointLocation => UserDirectoryPath?.Append(SYNC_POINT_FOLDER_NAME);

        public IEnumerable<SyncPointType> AllSupportedSyncPointTypes => new[]
        {
            SyncPointType.MyDocuments, SyncPointType.MyMusic, SyncPointType.MyPictures,
            SyncPointType.Desktop, SyncPointType.Favorites, SyncPointType.Custom, SyncPointType.DordalorDrive,
        };

        public bool IsSupported(SyncPointType syncPointType) => AllSupportedSyncPointTypes.Contains(syncPointType);

        /// <summary>The user's own folder for the standard types, else the named folder under the default location.</summary>
        public SyncPath GetDefaultSyncPointPath(SyncPoint syncPoint)
        {
            // Only these five types map to known folders. Custom, DordalorDrive and any other type
            // get a named folder under the default location.
            switch (syncPoint.Type)
            {
                case SyncPointType.MyDocuments: return DocumentsPath;
                case SyncPointType.MyMusic: return MusicPath;
                case SyncPointType.MyPictures: return PicturesPath;
                case SyncPointType.Desktop: return DesktopPath;
                case SyncPointType.Favorites: return FavoritesPath;
            }
            // Before Initialize, or with no default location set, the folder goes under the
            // hard-coded location in the user profile.
            var location = this.serviceLocator?.Settings.RegistrySettings.DefaultSyncPointLocation ?? HardCodedSyncPointLocation;
            var name = RemoveInvalidFilenameCharacters(syncPoint.Name);
            // A name that cleans to nothing, such as "???", falls back to the sync point's Id.
            return location.Append(string.IsNullOrWhiteSpace(name) ? syncPoint.Id.ToString() : name);
        }

        /// <summary>The standard type whose folder is exactly this path, or null.</summary>
        public SyncPointType? GetSyncPointType(SyncPath syncPath)
        {
            if (syncPath == null)
            {
                return null;
            }
            // Each comparison queries the known folder afresh, and only an exact match counts, so
            // a subfolder of Documents yields null.
            if (syncPath == DocumentsPath) return SyncPointType.MyDocuments;
            if (syncPath == MusicPath) return SyncPointType.MyMusic;
            if (syncPath == PicturesPath) return SyncPointType.MyPictures;
            if (syncPath == DesktopPath) return SyncPointType.Desktop;
            if (syncPath == FavoritesPath) return SyncPointType.Favorites;
            return null;
        }

        public bool FileNameValid(string fileName) => NameValid(fileName);

        public bool DirectoryNameValid(string directoryName) => NameValid(directoryName);

        public bool IsExcludedFromDirectoryListing(string fileName) =>
            fileName != null && ExcludedFromListing.Contains(fileName.ToLowerInvariant());

        public string RemoveInvalidFilenameCharacters(string fileName)
        {
            if (fileName == null)
            {
                return null;
            }
            // Order matters: invalid characters are dropped first, then surrounding whitespace,
            // then trailing dots. For example, " a:b. " becomes "ab".
            var cleaned = new string(fileName.Where(c => !InvalidNameChars.Contains(c)).ToArray()).Trim().TrimEnd('.');
            // The reserved check takes the whole cleaned name, case-insensitively, so "nul"
            // becomes "_nul".
            return ReservedNames.Contains(cleaned.ToUpperInvariant()) ? "_" + cleaned : cleaned;
        }

        /// <summary>
        /// Only ready fixed drives count. Removable, network and optical drives and drives without
        /// media are left out.
        /// </summary>
        public int NumberOfActiveDrives => DriveInfo.GetDrives().Count(d => d.IsReady && d.DriveType == DriveType.Fixed);

        public string ExpandVariables(string stringToExpand) =>
            stringToExpand == null ? null : Environment.ExpandEnvironmentVariables(stringToExpand);

        public SyncPath GetExpandedPath(string pathToExpand) => SyncPath.ConstructOrNull(ExpandVariables(pathToExpand));

        public bool IsCurrentUserAdmin()
        {
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (Exception)
            {
                // Any failure to read the token counts as not an administrator. Under UAC, a
                // non-elevated process of an administrator account also reports false.
                return false;
            }
        }

        /// <summary>
        /// Set when an update needs the system restarted; it stays set, across restarts of the
        /// client, until the system itself has started again.
        /// </summary>
        public bool IsRebootScheduled
        {
            get
            {
                // The registry is read once per instance. The setter updates this cache as well,
                // so later reads never go back to the registry.
                if (this.isRebootScheduled == null)
                {
                    var stored = Registry.GetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, REBOOT_SCHEDULED_NAME, null) as string;
                    // A stored start time counts only within one minute of the start time computed
                    // now, because two computations of the same start differ by clock changes and
                    // by the gap between reading UtcNow and TickCount. After the system restarts,
                    // the start time no longer matches and the flag reads false. A missing value,
                    // a non-string value or the cleared empty string all read false.
                    this.isRebootScheduled = stored != null && long.TryParse(stored, out var bootTicks)
                                             && Math.Abs(bootTicks - SystemStartTime.Ticks) < TimeSpan.FromMinutes(1).Ticks;
                }
                return this.isRebootScheduled.Value;
            }
            set
            {
                this.isRebootScheduled = value;
                // Stores the current system start time rather than a plain flag. Clearing writes
                // an empty string, which fails long.TryParse in the getter.
                Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, REBOOT_SCHEDULED_NAME, value ? SystemStartTime.Ticks.ToString() : string.Empty);
            }
        }

        /// <summary>
        /// Needs Initialize first, because the locator is dereferenced without a null check.
        /// </summary>
        public string DefaultFeedbackUrl =>
            ServerUrls.UrlCombine(this.serviceLocator.ServerUrls.WwwWebsiteBaseUrl, "feedback");

        /// <summary>The program's own icon, which marks a shared folder.</summary>
        public string SharedFolderIconPath => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;

        /// <summary>The desktop.ini that gives a shared folder its icon.</summary>
        public byte[] SharedFolderIniFileContent =>
            Encoding.Unicode.GetPreamble()
                .Concat(Encoding.Unicode.GetBytes("[.ShellClassInfo]\r\nIconResource=" + SharedFolderIconPath + ",0\r\n"))
                .ToArray();

        /// <summary>
        /// Negating the uint gives a long, so a TickCount past int.MaxValue still counts as elapsed
        /// time: -2,000,000,000 reads as 2,294,967,296 ms, about 26.6 days. Past 2^32 ms, about
        /// 49.7 days of uptime, the count wraps and the computed start time moves.
        /// </summary>
        private static DateTime SystemStartTime => DateTime.UtcNow.AddMilliseconds(-(uint)Environment.TickCount);

        private static SyncPath FolderPath(Environment.SpecialFolder folder)
        {
            // An empty path from GetFolderPath, given for a folder this machine lacks, becomes
            // null.
            var path = Environment.GetFolderPath(folder);
            return string.IsNullOrEmpty(path) ? null : new SyncPath(path);
        }

        private static bool NameValid(string name)
        {
            // Rejects blank names, any invalid character, and a trailing dot or space. It also
            // rejects a reserved base name under a single extension, so "COM1.log" fails just like
            // "COM1".
            return !string.IsNullOrWhiteSpace(name)
                   && name.IndexOfAny(InvalidNameChars) < 0
                   && !name.EndsWith(".") && !name.EndsWith(" ")
                   && !ReservedNames.Contains(Path.GetFileNameWithoutExtension(name).ToUpperInvariant());
        }
    }
}
