/*
 * Stores and reads the client's settings as Windows registry values. Each typed property maps to a
 * named value under the current-user or local-machine Dordalor key, the SyncStatus or
 * BandwidthLimits subkeys, or the storage-endpoint token key. Most getters go through
 * GetRegistryValue, which checks a 30-second in-memory cache kept per base path, then reads each
 * candidate path in order, converts what it finds and falls back to a generated default. Most
 * setters go through SetRegistryValue, which caches the caller's value and writes a converted
 * form, and every delete goes through Registry_DeleteValue, which acts on the current-user hive
 * and drops the name from every cache bucket. Storage-endpoint tokens, the automation listener
 * port and the image-rotation check bypass the cache and touch the registry directly, the tokens
 * under a lock. Until Initialize supplies the ServiceLocator no cache entries are written, and
 * defaults that need the platform, clock or disk cannot be built.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Dordalor.Client.Sync;
using Dordalor.Client.Startup;
using Dordalor.Client.Rest.Json; 
using Dordalor.Client.Download;
using Dordalor.Client.Upload;
using Dordalor;
using log4net;
using System.Security;
using Microsoft.Win32;
using Dordalor.Client.Threading;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.IO;
using Dordalor.Client.Drive;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.Cache;
using Dordalor.Client.Windows;
using Newtonsoft.Json;
using System.Collections.Immutable;

namespace Dordalor.Client
{
    /// <summary>
    /// Settings live as values under the current-user and local-machine Dordalor keys. Reads go
    /// through a per-path cache whose entries expire after CACHE_MAXIMUM_AGE. Writes go to the
    /// current-user key unless another root is passed in.
    /// </summary>
    public class RegistrySettings : ISettings, IInitializable, IRegistryProvider
    {
        /// <summary>
        /// Ten: the default for DriveLogFileSize, and also the starting figure that
        /// ProvidedDriveCacheSizeInGigabytes lowers when disk space is short.
        /// </summary>
        private const int DRIVE_LOG_SIZE_DEFAULT = 10;

        /// <summary>
        /// How long a cached read or write stays valid. An entry made at time T is served through T
        /// plus 30 seconds inclusive, because GetRegistryValue compares with &lt;=; after that the
        /// next read goes back to the registry.
        /// </summary>
        public static readonly TimeSpan CACHE_MAXIMUM_AGE = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Full paths with a hive prefix, as Registry.GetValue and Registry.SetValue need; these
        /// two strings are also keys of the read cache.
        /// </summary>
        public const string BASE_REGISTRY_USER_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0";
        public const string BASE_REGISTRY_MACHINE_PATH = @"HKEY_LOCAL_MACHINE\Software\Dordalor\1.0";
        /// <summary>
        /// Same key as BASE_REGISTRY_USER_PATH without the hive prefix. Registry_DeleteValue
        /// resolves it under HKEY_CURRENT_USER, so deletes never reach the machine key.
        /// </summary>
        public const string RELATIVE_REGISTRY_PATH = @"Software\Dordalor\1.0";
        /// <summary>
        /// Holds one value per storage endpoint, named by its Id string. This path has no cache
        /// bucket, so the token members read and write it directly.
        /// </summary>
        public const string STORAGE_TOKENS_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\StorageEndpoints";

        public const string STORAGE_TOKENS_RELATIVE_PATH = @"Software\Dordalor\1.0\StorageEndpoints";

        public const string PLUGIN_HASH_NAME = "PluginHash";
        public const string SHELL_STORAGE_PROVIDER_CLS_ID_NAME = "ShellStorageProviderClsId";

        public const string MACHINE_ID_REGISTRY_NAME = "MachineId";
        public const string COMPANY_ID_REGISTRY_NAME = "CompanyId";
        public const string EMAIL_REGISTRY_NAME = "EmailAddress";
        public const string FIRST_NAME_REGISTRY_NAME = "FirstName";
        public const string LAST_NAME_REGISTRY_NAME = "LastName";
        public const string IS_BUSINESS_ACCOUNT_REGISTRY_NAME = "IsBusinessAccount";
        public const string MACHINE_TOKEN_REGISTRY_NAME = "Token";
        public const string MACHINE_TOKEN_VALID_UNTIL_UTC_NAME = "TokenExpiresOn";
        public const string MACHINE_FRIENDLY_NAME_REGISTRY_NAME = "MachineName";
        public const string DISK_FULL_RETRY_DURATION_NAME = "DiskFullRetryDuration";
        public const string UPLOAD_THROTTLE_REGISTRY_NAME = "UploadThrottle";
        public const string DOWNLOAD_BANDWIDTH_REGISTRY_NAME = "DownloadBandwidth";
        public const string UPLOAD_BANDWIDTH_REGISTRY_NAME = "UploadBandwidth";
        public const string NUM_SUCCESSES_TO_ENABLE_KEEPALIVE_NAME = "NumSuccessesToEnableKeepalive";
        public const string TOTAL_BYTES_UPLOADED_REGISTRY_NAME = "TotalBytesUploaded";
        public const string TOTAL_BYTES_DOWNLOADED_REGISTRY_NAME = "TotalBytesDownloaded";
        public const string USER_ID_REGISTRY_NAME = "UserId";
        public const string PROXY_FORCE_UPDATE_DEFAULT_WEB_PROXY_NAME = "ProxyForceUpdateDefaultWebProxy";

        public const string LISTENER_PORT_REGISTRY_PATH = "HKEY_CURRENT_USER\\Software\\Dordalor\\1.0";
        public const string LISTENER_PORT_REGISTRY_NAME = "Port";
        public const string DEFAULT_REGISTRATION_MODE_KEY = "WizardMode";
        /// <summary>
        /// A WizardMode value equal to this boxed int selects single sign-on; anything else,
        /// including a missing value, selects machine registration.
        /// </summary>
        private const int REGISTRATION_MODE_SINGLE_SIGN_ON = 3;
        public const string ROOT_SYNC_POINT_FOLDER_NAME = "RootSyncPointFolder";
        /// <summary>
        /// Static accessor returning ROOT_SYNC_POINT_FOLDER_NAME, usable where only the class is at
        /// hand.
        /// </summary>
        public static string RegistryRootSyncPointFolderName
        {
            get { return RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME; }
        }
        public const string MY_WEBSITE_SUBDOMAIN_NAME = "WebsiteSubdomain";
        public const string SERVICE_SUBDOMAIN_NAME = "ServiceSubdomain";
        public const string GLOBAL_ORCHESTRATION_LAYER_URL_NAME = "GlobalOrchestrationLayerUrl";
        public const string LOG_LEVEL_NAME = "LogLevel";
        public const string LOG_TO_CONSOLE_NAME = "LogToConsole";
        public const string LOG_FILE_SIZE_NAME = "LogFileSize";
        public const string NUM_LOG_ROLL_BACKUPS_NAME = "NumLogRollBackups";

        public const string DEBUG_SHELL_PLUGIN_NAME = "DebugShellPlugin";
        public const string DISABLE_OS_INTEGRATION_NAME = "DisableOSIntegration";
        public const string DATABASE_CACHE_SIZE_REGISTRY_NAME = "DatabaseCacheSize";
        public const string SERVICE_PORT_REGISTRY_NAME = "ServicePort";
        public const string EVENT_PORT_REGISTRY_NAME = "EventPort";
        public const string SERVER_TOKEN_REGISTRY_NAME = "ServerToken";
        public const string EVENT_URL_PREFIX_NAME = "EventUrlPrefix";
        public const string INSTALL_TYPE_NAME = "InstallationType";
        public const string PROGRAM_DIRECTORY_LOCATION_NAME = "ProgramDir";
        public const string ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME = "AllowExternalDrives";
        public const string DRIVE_INTERFACE_TYPES_REGISTRY_NAME = "DriveInterfaceTypes";
        public const string UNLINK_INITIATED_FLAG = "UnlinkInitiated";
        public const string MAX_DELAY_ON_DOWNLOAD_ERROR_NAME = "MaxDelayOnDownloadError";
        public const string MAX_DELAY_FOR_GETTING_DOWNLOAD_LIST_NAME = "MaxDelayForGettingDownloadList";
        public const string MAX_DELAY_ON_UPLOAD_ERROR_NAME = "MaxDelayOnUploadError";
        public const string FILE_SYSTEM_SCAN_INTERVAL_NAME = "FileSystemScanInterval";
        public const string REDISPLAY_SYNC_ERROR_NOTIFICATION_DURATION_IN_SECONDS_NAME = "RedisplaySyncErrorNotificationDuration";
        public const string MIN_DISK_SPACE_REQ_NAME = "MinDiskSpaceRequiredForDownload";
        public const string HIDE_SYNC_ERROR_NOTIFICATIONS_NAME = "HideSyncErrorNotifications";
        public const string HIDE_DOWNLOAD_NOTIFICATIONS_NAME = "HideDownloadNotifications";
        public const string HIDE_IN_USE_BADGE_NAME = "HideInUseBadge";
        public const string DISABLE_IN_USE_NOTIFICATIONS_NAME = "DisableInUseNotifications";
        public const string HIDE_OPEN_IN_OFFICE_ONLINE_LINK_IN_APPTAB_NAME = "HideOpenInOfficeOnlineLinkInAppTab";
        public const string FOLDERS_TO_MAP_NAME = "FoldersToMap";
        public const string ALLOW_USER_TO_UNMAP_NAME = "AllowUserToUnmap";
        public const string ALLOW_USER_TO_CHANGE_MAP_LOCATION_NAME = "AllowUserToChangeMapLocation";
        public const string FOLDERS_MAPPED_PREVIOUSLY_NAME = "FoldersMappedPreviously";
        public const string FOLDERS_TO_EXCLUDE_NAME = "FoldersToExclude";
        public const string ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME = "AddedShortcutToDordalorFolder";
        public const string THRIFT_KEY_NAME = "ThriftKey";
        public const string IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME = "InUseBadgePositionOffsetRatio";
        public const string IN_USE_BADGE_POSITION_SIDE_NAME = "InUseBadgePositionSide";
        public const string IS_DRIVE_ENABLED_NAME = "DriveEnabled";
        public const string DRIVE_LETTER_NAME = "DriveLetter";
        public const string LAST_USED_DRIVE_LETTER_NAME = "LastUsedDriveLetter";
        public const string DRIVE_CACHE_SIZE_NAME = "DriveCacheSize";
        public const string DRIVE_LOG_LEVEL_NAME = "DriveLogLevel";
        public const string DRIVE_LOG_SIZE_NAME = "DriveLogSize";
        public const string DISABLE_LOCAL_SYNC_POINT_MAPPING_NAME = "DisableLocalSyncPointMapping";
        public const string DISABLE_ADD_TO_DORDALOR_NAME = "DisableAddToDordalor";
        public const string SYNC_DRIVE_CACHE_SIZE_CONTROL = "SyncDriveCacheSizeControl";
        public const string ALLOW_LOCAL_SYNC_POINTS_MAPPED_IN_DRIVE_NAME = "AllowLocalSyncPointsMappedInDrive";
        public const string ARE_GLOBAL_EXCLUSIONS_USED_NAME = "GlobalExclusionsAreUsed";
        public const string IS_FAVORITES_ENABLED_NAME = "EnableSyncDriveFavorites";
        public const string ENABLE_FILTER_CALL_BACK_NAME = "EnableFilterCallBack";
        public const string RUN_WITH_DIFFERENT_DRIVER_NAME = "RunWithDifferentDriver";
        public const string CHECKED_DRIVER_VERSION_NAME = "CheckedDriverVersion";
        public const string SHOW_CERTIFICATE_SELECTION_DIALOG_NAME = "ShowCertificateSelectionDialog";
        public const string IS_SYNC_STATUS_ENABLED_NAME = "EnableSyncStatus";
        public const string IS_THUMBNAILS_FOR_OFFICE_FILES_ENABLED_NAME = "EnableThumbnailsForOfficeFiles";
        public const string SUPPORTED_IMAGE_FILES_FROM_THUMBNAIL_API_NAME = "SupportedImageFilesFromThumbnailApi";
        /// <summary>
        /// Value names in the SyncStatus keys. The pattern is formatted with a SyncIssueReason
        /// member, so a member M gives MDownload or MUpload.
        /// </summary>
        public const string SYNC_STATUS_DOWNLOAD_VALUE_PATTERN = "{0}Download";
        public const string SYNC_STATUS_UPLOAD_VALUE_PATTERN = "{0}Upload";
        private const string BASE_REGISTRY_MACHINE_SYNC_STATUS_PATH = @"HKEY_LOCAL_MACHINE\Software\Dordalor\1.0\SyncStatus";
        private const string BASE_REGISTRY_USER_SYNC_STATUS_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\SyncStatus";
        /// <summary>
        /// Lookup order for most reads: user first, then machine. GetRegistryValue lets the last
        /// path holding a value win, so with this order a machine value overrides the user's.
        /// </summary>
        private static readonly ImmutableArray<string> BASE_REGISTRY_PATHS = ImmutableArray.Create(BASE_REGISTRY_USER_PATH, BASE_REGISTRY_MACHINE_PATH);
        /// <summary>
        /// The reverse order, machine then user, used where the user's own value should take
        /// precedence over a machine-wide one.
        /// </summary>
        private static readonly ImmutableArray<string> BASE_REGISTRY_PATHS_REVERSED = BASE_REGISTRY_PATHS.Reverse().ToImmutableArray();


        public const string CACHED_ITEMS_LIMIT_NAME = "CachedItemsLimit";
        public const string MAX_NON_PURGEABLE_ITEMS_IN_DB_NAME = "MaxNonPurgeableItemsInDb";
        public const string MAX_NUMBER_OF_FOLDER_ITEMS_REQUESTS_PER_SECOND_NAME = "MaxNumberOfFolderItemsRequestsPerSecond";
        public const string FILESYSTEM_DIAGNOSTICS_LOGGING_NAME = "FilesystemDiagnosticsLogging";
        public const string IS_RUNNING_ON_VDI_NAME = "RunningOnVDI";
        public const string CLEAR_CACHE_ON_LOGOFF_NAME = "ClearCacheOnLogoff";
        public const string VDI_DRIVE_CACHE_SIZE_NAME = "VdiDriveCacheSize";
        public const string DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME = "DisposedWebDriveCacheFolderPath";
        public const string DATABASE_EXCLUSIVE_LOCK_NAME = "DatabaseExclusiveLock";
        public const string DATABASE_SYNCHRONOUS_MODE_NAME = "DatabaseSynchronousMode";
        public const string IS_SYNC_DRIVE_FOR_ALL_DISABLED_NAME = "IsSyncDriveForAllDisabled";
        public const string IS_APP_DATA_FOLDER_SYNCING_ENABLED_NAME = "EnableAppDataFolderSyncing";
        private const string BANDWIDTH_LIMITS_NAME = "BandwidthLimits";
        public const string BANDWIDTH_LIMITS_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\BandwidthLimits";
        public const string BANDWIDTH_LIMITS_RELATIVE_PATH = @"Software\Dordalor\1.0\BandwidthLimits";
        /// <summary>
        /// Per-network-type value names in BandwidthLimits, formatted with a NetworkType member.
        /// Reset deletes the rate and pause names for every member.
        /// </summary>
        public const string DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE = "{0}DownloadBandwidth";
        public const string DOWNLOAD_LIMITS_ENABLED_TEMPLATE = "{0}DownloadBandwidthLimitEnabled";
        public const string UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE = "{0}UploadBandwidth";
        public const string UPLOAD_LIMITS_ENABLED_TEMPLATE = "{0}UploadBandwidthLimitEnabled";
        public const string PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE = "PauseOn{0}";
        public const string SHOW_ALL_FOLDERS_IN_DRIVE_NAME = "ShowAllFoldersInDrive";
        public const string SHOW_LINKS_TO_SUBFOLDER_SHARES_IN_DRIVE_NAME = "ShowLinksToSubFolderSharesInDrive";
        public const string DRIVER_BUFFER_SIZE = "DriverBufferSize";
        public const string DRIVER_BUFFER_MANAGER = "DriverBufferManager";
        /// <summary>
        /// Formatted with a file extension and checked under HKEY_CLASSES_ROOT by
        /// IsImageRotationEnabled.
        /// </summary>
        public const string IMAGE_ROTATION_ENABLED_TEMPLATE = @"SystemFileAssociations\{0}\ShellEx\ContextMenuHandlers\ShellImagePreview";
        /// <summary>
        /// Separator for the folder lists that are stored as one string.
        /// </summary>
        private const char FOLDERS_DELIMITER = ';';

        /// <summary>
        /// User then machine SyncStatus keys; as with BASE_REGISTRY_PATHS, the machine value wins
        /// when both hold one.
        /// </summary>
        private static readonly ImmutableArray<string> BASE_REGISTRY_SYNC_STATUS_PATHS = ImmutableArray.Create(BASE_REGISTRY_USER_SYNC_STATUS_PATH, BASE_REGISTRY_MACHINE_SYNC_STATUS_PATH);

        private static readonly ILog log = LogManager.GetLogger(typeof(RegistrySettings));
        /// <summary>
        /// Set by Initialize. While it is null, no cache entries are written. Members that call it
        /// directly (the clock, the platform's default sync location, the drive cache size) cannot
        /// run.
        /// </summary>
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Guards only the storage-endpoint token members, so the compare-and-delete in
        /// InvalidateStorageEndpointToken cannot interleave with another token read or write.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Must run before settings that need the clock or the platform are used. Reads and writes
        /// made earlier still reach the registry but leave the cache empty.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// One bucket per base path, mapping a value name to its cached entry.
        /// </summary>
        private class PathCache
        {
            public Dictionary<string, CacheEntry> values = new Dictionary<string, CacheEntry>();
        }
        /// <summary>
        /// A cached value and its expiry. The value is whatever the getter's convert produced, or
        /// the caller's unconverted object when it came from SetRegistryValue. It may be null for a
        /// cached default.
        /// </summary>
        private class CacheEntry
        {
            public object value;
            public DateTime expires;
        }
        /// <summary>
        /// Keyed by full registry path. Its set of keys is fixed by the constructor; no code adds
        /// one later.
        /// </summary>
        private readonly Dictionary<string, PathCache> cache = new Dictionary<string, PathCache>();
        /// <summary>
        /// Creates a bucket for every path that GetRegistryValue or SetRegistryValue is given
        /// anywhere in this class: both base paths, both SyncStatus paths and the bandwidth-limits
        /// path. Any other path would make cache[path] throw KeyNotFoundException, so a new root
        /// must be added here first.
        /// </summary>
        public RegistrySettings()
        {
            foreach (var path in BASE_REGISTRY_PATHS)
            {
                this.cache[path] = new PathCache();
            }
            foreach (var path in BASE_REGISTRY_SYNC_STATUS_PATHS)
            {
                this.cache[path] = new PathCache();
            }
            this.cache[BANDWIDTH_LIMITS_PATH] = new PathCache();
        }
        /// <summary>
        /// Stores an entry for one name in one path's bucket, routing the change through
        /// ThreadEx.CopyModify on that bucket's dictionary.
        /// </summary>
        private void SetCacheEntry(string path, string key, CacheEntry cacheEntry)
        {
            ThreadEx.CopyModify(ref this.cache[path].values, c =>
            {
                c[key] = cacheEntry;
            });
        }
        /// <summary>
        /// Drops the name from every path's bucket, not only the one whose value was deleted, so
        /// the next read of that name goes to the registry for all paths.
        /// </summary>
        private void RemoveCacheEntry(string key)
        {
            foreach (var path in cache.Values)
            {
                ThreadEx.CopyModify(ref path.values, c =>
                {
                    c.Remove(key);
                });
            }
        }
        /// <summary>
        /// Core read. A fresh cached entry is returned at once. Otherwise every path is read, each
        /// hit is converted and cached under its own path, and the last hit wins. With nothing
        /// found, generateDefaultValue's result (not converted) is cached under the first path and
        /// returned. Example: default paths, user LogLevel "DEBUG", machine "INFO": both are cached
        /// and "INFO" is returned.
        /// </summary>
        private object GetRegistryValue(string name, Func<object> generateDefaultValue = null, IEnumerable<string> baseRegistryPaths = null, Func<object, object> convert = null)
        {
            CacheEntry cacheEntryWithLastActivityTime = null;
            // A null path list means the user and machine keys, in that order.
            baseRegistryPaths = baseRegistryPaths ?? BASE_REGISTRY_PATHS;
            // Every bucket is checked so that, as in the registry loop below, a later path's entry
            // replaces an earlier one's.
            foreach (var path in baseRegistryPaths)
            {
                if (this.cache[path].values.TryGetValue(name, out var c))
                {
                    cacheEntryWithLastActivityTime = c;
                }
            }
            // Entries exist only once serviceLocator is set, so the clock is never asked for while
            // it is null. A cached null default counts as a hit and is returned.
            if (cacheEntryWithLastActivityTime != null && serviceLocator.GetUtcNow() <= cacheEntryWithLastActivityTime.expires)
            {
                return cacheEntryWithLastActivityTime.value;
            }
            object foundValue = null;
            // No early exit: every path is read so that the last one holding the value decides,
            // and every hit refreshes its own cache entry.
            foreach (var path in baseRegistryPaths)
            {
                object itemValue = this.Registry_GetValue(path, name, null);
                if (itemValue != null)
                {
                    // convert only ever sees non-null raw values. Its result, even null, replaces
                    // foundValue and is what gets cached for this path.
                    if (convert != null)
                    {
                        itemValue = convert(itemValue);
                    }
                    foundValue = itemValue;
                    if (serviceLocator != null)
                    {
                        cacheEntryWithLastActivityTime = new CacheEntry
                        {
                            value = itemValue,
                            expires = serviceLocator.GetUtcNow() + CACHE_MAXIMUM_AGE
                        };
                        SetCacheEntry(path, name, cacheEntryWithLastActivityTime);
                    }
                }
            }
            if (foundValue != null)
            {
                return foundValue;
            }
            // The default is built only when no path held a value, so a default that costs work or
            // needs serviceLocator is not evaluated on a hit.
            object defaultValue = null;
            if (generateDefaultValue != null)
            {
                defaultValue = generateDefaultValue();
            }
            if (serviceLocator != null)
            {
                cacheEntryWithLastActivityTime = new CacheEntry
                {
                    value = defaultValue,
                    expires = serviceLocator.GetUtcNow() + CACHE_MAXIMUM_AGE
                };
                // The default is cached under the first path. For the next 30 seconds reads return
                // it without checking the registry, even if the value is written there by another
                // process meanwhile.
                SetCacheEntry(baseRegistryPaths.First(), name, cacheEntryWithLastActivityTime);
            }
            return defaultValue;
        }
        /// <summary>
        /// Reads a flag stored as a DWORD or QWORD. Only an int 1 or a long 1 maps to true; any
        /// other stored value (0, 2, a string "1") maps to false, and a missing value gives
        /// defaultValue, which may be null. A bool cached by SetRegistryValueBool passes the final
        /// cast unchanged.
        /// </summary>
        private bool? GetRegistryValueNullableBool(string name, bool? defaultValue = null, IEnumerable<string> baseRegistryPaths = null)
        {
            return GetRegistryValue(name, () => defaultValue, baseRegistryPaths, v => 1.Equals(v) || 1L.Equals(v)) as bool?;
        }
        /// <summary>
        /// Null clears the value from the current-user key instead of writing it; a machine value,
        /// if there is one, then shows through on the next read.
        /// </summary>
        private void SetRegistryValueNullableBool(string name, bool? value)
        {
            if (value != null)
            {
                SetRegistryValueBool(name, (bool)value, BASE_REGISTRY_USER_PATH);
            }
            else
            {
                this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, name);
            }
        }
        /// <summary>
        /// Non-nullable form; a non-null defaultValue is what lets .Value succeed when nothing is
        /// stored.
        /// </summary>
        private bool GetRegistryValueBool(string name, bool defaultValue, IEnumerable<string> baseRegistryPaths = null)
        {
            return GetRegistryValueNullableBool(name, defaultValue, baseRegistryPaths).Value;
        }
        /// <summary>
        /// Caches the bool itself but writes a DWORD 1 or 0, which GetRegistryValueNullableBool
        /// maps back.
        /// </summary>
        private void SetRegistryValueBool(string name, bool value, string rootPath = RegistrySettings.BASE_REGISTRY_USER_PATH)
        {
            SetRegistryValue(name, value, RegistryValueKind.DWord, b => ((bool)b) ? 1 : 0, rootPath);
        }
        /// <summary>
        /// Lists the members of enum T whose value name holds a value equal to filterValue. The
        /// name is the member formatted into pattern, or the member name alone when pattern is
        /// null. Lazy: each enumeration re-reads one value per member, through the cache.
        /// </summary>
        private IEnumerable<T> GetEnumValues<T>(IEnumerable<string> registryPaths, int filterValue, string pattern = null) where T : IConvertible
        {
            // A non-enum type yields an empty sequence rather than throwing.
            if (!typeof(T).IsEnum)
            {
                yield break;
            }
            var values = Enum.GetValues(typeof(T));
            foreach (var enumValue in values)
            {
                string valueName = pattern == null
                    ? enumValue.ToString()
                    : string.Format(pattern, enumValue);
                // Equals compares boxed values exactly. With filterValue 1, a DWORD 1 matches, but
                // a QWORD 1 (a long) or a string does not; a missing value defaults to false.
                bool isEligible = (bool)GetRegistryValue(valueName, () => false, registryPaths, obj => obj.Equals(filterValue));
                if (isEligible)
                {
                    yield return (T)enumValue;
                }
            }
        }

        /// <summary>
        /// Core write. The unconverted value is cached under rootPath first, then convert's result
        /// is written with the given kind. A read inside the cache window returns the setter's
        /// object without conversion, so a getter's convert must produce the same type its setter
        /// passes in.
        /// </summary>
        private void SetRegistryValue(string name, object value, RegistryValueKind kind, Func<object, object> convert = null, string rootPath = RegistrySettings.BASE_REGISTRY_USER_PATH)
        {
            if (serviceLocator != null)
            {
                CacheEntry cache = new CacheEntry { value = value, expires = serviceLocator.GetUtcNow() + CACHE_MAXIMUM_AGE };
                SetCacheEntry(rootPath, name, cache);
            }
            // Identity conversion when the caller passes none.
            convert = convert ?? NoOp;
            this.Registry_SetValue(rootPath, name, convert(value), kind);
        }

        private object NoOp(object o)
        {
            return o;
        }

        /// <summary>
        /// Depends on MachineToken, which is null when the value is missing or fails to decrypt.
        /// </summary>
        public bool Registered
        {
            get
            {
                return !string.IsNullOrEmpty(MachineToken.ConvertSecureStringToString());
            }
        }

        public RegistrationMode DefaultRegistrationMode
        {
            get
            {
                // The machine value is read first and the user value last, so the user's setting
                // wins. Only a stored int equal to 3 means single sign-on; a string "3" or a
                // missing value (default 0) gives Machine.
                var key = GetRegistryValue(DEFAULT_REGISTRATION_MODE_KEY, () => 0, BASE_REGISTRY_PATHS_REVERSED)
                    .Equals(REGISTRATION_MODE_SINGLE_SIGN_ON) ? RegistrationMode.SingleSignOn 
                    : RegistrationMode.Machine;

                return key;
            }
        }

        /// <summary>
        /// A fixed list, the same on every call and independent of the registry.
        /// </summary>
        public IEnumerable<RegistrationMode> AvailableRegistrationModes
        {
            get
            {
                yield return RegistrationMode.Machine;
                yield return RegistrationMode.SingleSignOn;
            }
        }

        /// <summary>
        /// Null deletes the current-user value; any other string is written to the current-user key
        /// and cached.
        /// </summary>
        public string Email
        {
            get
            {
                return GetRegistryValue(EMAIL_REGISTRY_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EMAIL_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(EMAIL_REGISTRY_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        public string FirstName
        {
            get
            {
                return GetRegistryValue(FIRST_NAME_REGISTRY_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, FIRST_NAME_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(FIRST_NAME_REGISTRY_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }
        public string LastName
        {
            get
            {
                return GetRegistryValue(LAST_NAME_REGISTRY_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LAST_NAME_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(LAST_NAME_REGISTRY_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }
        /// <summary>
        /// Stored as a string encrypted with LocalDataEncryptor. The cache holds the encrypted form
        /// too, so each get decrypts again.
        /// </summary>
        public SecureString MachineToken
        {
            get
            {
                var value = GetRegistryValue(MACHINE_TOKEN_REGISTRY_NAME) as string;
                if (value == null) return null;
                try
                {
                    // Any decryption failure yields null, which Registered then reads as not
                    // registered.
                    return LocalDataEncryptor.DecryptString(value);
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_TOKEN_REGISTRY_NAME);
                }
                else
                {
                    // The SecureString is turned into a plain string only to be encrypted before
                    // storage.
                    var encryptedValue = LocalDataEncryptor.EncryptString(value.ConvertSecureStringToString());
                    SetRegistryValue(MACHINE_TOKEN_REGISTRY_NAME, encryptedValue, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        /// <summary>
        /// Stored as a QWORD made by DateTime.ToBinary, which keeps the DateTime's Kind through
        /// FromBinary. Only a long read back is decoded; a value of any other type yields null.
        /// </summary>
        public DateTime? MachineTokenValidUntilUtc
        {
            get
            {
                var value = GetRegistryValue(MACHINE_TOKEN_VALID_UNTIL_UTC_NAME) as long?;
                return value.HasValue ? DateTime.FromBinary(value.Value) : default(DateTime?);
            }

            set
            {
                if (value != null)
                {
                    var longValue = value.Value.ToBinary();
                    SetRegistryValue(MACHINE_TOKEN_VALID_UNTIL_UTC_NAME, longValue, RegistryValueKind.QWord, null, BASE_REGISTRY_USER_PATH);
                }
                else
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_TOKEN_VALID_UNTIL_UTC_NAME);
                }
            }
        }

        /// <summary>
        /// Returns the token to send for an endpoint. The private overload gives the decrypted
        /// stored string. For endpoints that support storage access tokens, that string is base64
        /// of UTF-8 JSON for a RefreshTokenCacheEntry, and only its Token is returned. A decode or
        /// parse failure is logged and yields null.
        /// </summary>
        public string GetStorageEndpointToken(StorageEndpoint storageEndpoint)
        {
            if (storageEndpoint == null)
            {
                throw new ArgumentNullException(nameof(storageEndpoint));
            }

            string encodedToken = this.GetStorageEndpointToken(storageEndpoint.Id.ToString());
            if (encodedToken == null)
            {
                return null;
            }

            if (storageEndpoint.IsStorageAccessTokenSupported)
            {
                try
                {
                    // Chain: base64 decode, then UTF-8 text, then a JSON object. JSON null gives a
                    // null entry and so a null token.
                    var refreshTokenData = JsonConvert.DeserializeObject<RefreshTokenCacheEntry>(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encodedToken)));
                    return refreshTokenData?.Token;
                }
                catch (Exception ex)
                {
                    log.Warn(string.Format(Properties.Resources.FailedToDecodeToken, storageEndpoint), ex);
                    return null;
                }
            }
            else
            {
                // Other endpoints store the token itself.
                return encodedToken;
            }
        }

        /// <summary>
        /// Returns the decrypted stored string as it is, without the base64 and JSON unwrapping.
        /// </summary>
        public string GetStorageEndpointToken_NoParse(StorageEndpoint storageEndpoint)
        {
            return this.GetStorageEndpointToken(storageEndpoint.Id.ToString());
        }

        /// <summary>
        /// Reads straight from the registry under the lock, bypassing the cache, since
        /// STORAGE_TOKENS_PATH has no bucket. A decryption failure is swallowed and returns null,
        /// as a missing value does.
        /// </summary>
        private string GetStorageEndpointToken(string registryPropertyName)
        {
            lock (sync)
            {
                string encryptedToken = Registry_GetValue(Dordalor.Client.RegistrySettings.STORAGE_TOKENS_PATH, registryPropertyName, null) as string;
                if (encryptedToken != null)
                {
                    try
                    {
                        var decryptedToken = LocalDataEncryptor.DecryptString(encryptedToken);
                        return decryptedToken.ConvertSecureStringToString();
                    }
                    catch
                    {
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Encrypts and writes the token under the endpoint's Id string. A null token deletes it
        /// through the HKEY_CURRENT_USER relative path, which also drops that name from the cache
        /// buckets.
        /// </summary>
        public void SetStorageEndpointToken(StorageEndpoint se, string token)
        {
            lock (sync)
            {
                if (token != null)
                {
                    var encryptedValue = LocalDataEncryptor.EncryptString(token);
                    Registry_SetValue(Dordalor.Client.RegistrySettings.STORAGE_TOKENS_PATH, se.Id.ToString(), encryptedValue, RegistryValueKind.String);
                }
                else
                {
                    this.Registry_DeleteValue(Dordalor.Client.RegistrySettings.STORAGE_TOKENS_RELATIVE_PATH, se.Id.ToString());
                }
            }
        }

        /// <summary>
        /// Compare-and-delete: removes the stored token only when the decoded token from the public
        /// getter equals storageEndpointToken, so a token replaced by another caller in the
        /// meantime survives. The nested getter and setter take the same lock, which C# allows
        /// again on the same thread. Returns whether the token was deleted.
        /// </summary>
        public bool InvalidateStorageEndpointToken(StorageEndpoint storageEndpoint, string storageEndpointToken)
        {
            lock (sync)
            {
                var encryptedToken = this.GetStorageEndpointToken(storageEndpoint);
                if (encryptedToken == storageEndpointToken)
                {
                    this.SetStorageEndpointToken(storageEndpoint, null);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a fresh list under the lock and returns it, so callers can enumerate while tokens
        /// change. Value names that are not Guids are logged and skipped, and a missing key yields
        /// an empty list.
        /// </summary>
        public IEnumerable<Guid> StorageEndpointIdsWithTokens
        {
            get
            {
                List<Guid> ids = new List<Guid>();
                lock (sync)
                {
                    foreach (var v in this.Registry_GetValueNames(Dordalor.Client.RegistrySettings.STORAGE_TOKENS_RELATIVE_PATH))
                    {
                        Guid guid;
                        if (Guid.TryParse(v, out guid))
                        {
                            ids.Add(guid);
                        }
                        else
                        {
                            log.Warn(v + Properties.Resources.IsNotAValidGuid);
                        }
                    }
                }
                return ids;
            }
        }

        /// <summary>
        /// Same storage rules as Email.
        /// </summary>
        public string Computer
        {
            get
            {
                return GetRegistryValue(MACHINE_FRIENDLY_NAME_REGISTRY_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_FRIENDLY_NAME_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(MACHINE_FRIENDLY_NAME_REGISTRY_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        /// <summary>
        /// An empty, missing or unparsable value reads as Guid.Empty. new Guid throws on a bad
        /// string, and the catch turns that into the same result.
        /// </summary>
        public Guid MachineId
        {
            get
            {
                string machineGuid = GetRegistryValue(MACHINE_ID_REGISTRY_NAME) as string;
                if (!string.IsNullOrEmpty(machineGuid))
                {
                    try
                    {
                        return new Guid(machineGuid);
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                }
                return Guid.Empty;
            }
            // Always writes the Guid's string form; unlike ShellStorageProviderClsId, Guid.Empty
            // is not turned into a delete.
            set
            {
                SetRegistryValue(MACHINE_ID_REGISTRY_NAME, value.ToString(), RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Same rules as MachineId, except that an unparsable value is logged. The setter stores
        /// the Guid's string form, as MachineId's does (Mono's registry refuses a Guid object as a
        /// string value).
        /// </summary>
        public Guid CompanyId
        {
            get
            {
                string companyId = GetRegistryValue(COMPANY_ID_REGISTRY_NAME) as string;
                if (!string.IsNullOrEmpty(companyId))
                {
                    Guid g;
                    if (Guid.TryParse(companyId, out g))
                    {
                        return g;
                    }

                    log.Warn(Properties.Resources.CompanyIdIsNotAValidGuid + companyId);
                }
                return Guid.Empty;
            }
            set
            {
                SetRegistryValue(COMPANY_ID_REGISTRY_NAME, value.ToString(), RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
            }
        }
        /// <summary>
        /// Accepts the value as a QWORD (long), a DWORD (int) or a string, with a default of 3.
        /// Example: a REG_SZ "5" gives 5, while "abc" fails TryParse and gives 3.
        /// </summary>
        public long NumSuccessesToEnableKeepalive
        {
            get
            {
                object o = GetRegistryValue(NUM_SUCCESSES_TO_ENABLE_KEEPALIVE_NAME, () => 3L);
                if (o is long)
                {
                    return (long)o;
                }
                else if (o is int)
                {
                    return Convert.ToInt64(o);
                }
                long successes;
                if (!long.TryParse(o.ToString(), out successes))
                {
                    successes = 3;
                }
                return successes;
            }
        }
        /// <summary>
        /// Reads machine then user, so the user's folder wins, and wraps a stored string in a
        /// SyncPath. When nothing is stored, the platform's hard-coded location is returned
        /// unconverted, which needs serviceLocator.
        /// </summary>
        public SyncPath DefaultSyncPointLocation
        {
            get
            {
                return (SyncPath)GetRegistryValue(
                    ROOT_SYNC_POINT_FOLDER_NAME,
                    () => serviceLocator.Platform.HardCodedSyncPointLocation,
                    BASE_REGISTRY_PATHS_REVERSED,
                    s => new SyncPath(s as string)
                );
            }
            set
            {
                // Caches the SyncPath object but writes the string from CalculateOriginalPath,
                // which is what the getter's convert rebuilds from.
                SetRegistryValue(ROOT_SYNC_POINT_FOLDER_NAME, value, RegistryValueKind.String, _ => value.CalculateOriginalPath(), BASE_REGISTRY_USER_PATH);
            }
        }
        /// <summary>
        /// Only a QWORD yields a number: a DWORD reads as a boxed int, which as long? turns into
        /// null.
        /// </summary>
        public long? DatabaseCacheSize
        {
            get
            {
                return GetRegistryValue(DATABASE_CACHE_SIZE_REGISTRY_NAME) as long?;
            }
        }

        /// <summary>
        /// Deletes stored endpoint tokens, then account, identity, port, logging, transfer-count
        /// and drive settings, then per-network bandwidth rate and pause values. All deletes act on
        /// the current-user key only and clear each name from the cache; machine-level values stay
        /// in place.
        /// </summary>
        public void Reset()
        {
            foreach (var seId in StorageEndpointIdsWithTokens)
            {
                this.Registry_DeleteValue(Dordalor.Client.RegistrySettings.STORAGE_TOKENS_RELATIVE_PATH, seId.ToString());
            }
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EMAIL_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, FIRST_NAME_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LAST_NAME_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, COMPANY_ID_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_TOKEN_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_TOKEN_VALID_UNTIL_UTC_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IS_BUSINESS_ACCOUNT_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_ID_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_FRIENDLY_NAME_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, UPLOAD_THROTTLE_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DOWNLOAD_BANDWIDTH_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, UPLOAD_BANDWIDTH_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MY_WEBSITE_SUBDOMAIN_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SERVICE_SUBDOMAIN_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, GLOBAL_ORCHESTRATION_LAYER_URL_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LOG_LEVEL_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SERVICE_PORT_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EVENT_PORT_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EVENT_URL_PREFIX_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LISTENER_PORT_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, TOTAL_BYTES_UPLOADED_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, TOTAL_BYTES_DOWNLOADED_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, INSTALL_TYPE_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_INTERFACE_TYPES_REGISTRY_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IN_USE_BADGE_POSITION_SIDE_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, HIDE_IN_USE_BADGE_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, ROOT_SYNC_POINT_FOLDER_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_CACHE_SIZE_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, HIDE_SYNC_ERROR_NOTIFICATIONS_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IS_THUMBNAILS_FOR_OFFICE_FILES_ENABLED_NAME);
            this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SUPPORTED_IMAGE_FILES_FROM_THUMBNAIL_API_NAME);
            foreach (var v in Enum.GetNames(typeof(NetworkType)))
            {
                this.Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, string.Format(DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, v));
                this.Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, string.Format(UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, v));
                this.Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, string.Format(PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE, v));
            }
            // Written directly rather than through SetRegistryValue, so no cache entry is
            // refreshed; a cached ActualUsedDrivePath can still be served for up to
            // CACHE_MAXIMUM_AGE after this.
            this.Registry_SetValue(BASE_REGISTRY_USER_PATH, WindowsPathMapping.WINDOWS_DRIVE_NAME, 'S', RegistryValueKind.String);
        }

        /// <summary>
        /// Null when unset or stored as a non-string.
        /// </summary>
        public string ServiceSubdomain
        {
            get
            {
                return GetRegistryValue(SERVICE_SUBDOMAIN_NAME) as string;
            }
        }

        /// <summary>
        /// Where the client asks for its regional orchestration layers, when set; else the built-in address.
        /// </summary>
        public string GlobalOrchestrationLayerUrl
        {
            get
            {
                return GetRegistryValue(GLOBAL_ORCHESTRATION_LAYER_URL_NAME) as string;
            }
        }

        public string MyWebsiteSubdomain
        {
            get
            {
                return GetRegistryValue(MY_WEBSITE_SUBDOMAIN_NAME) as string;
            }
        }
        public string LogLevel
        {
            get
            {
                return GetRegistryValue(LOG_LEVEL_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LOG_LEVEL_NAME);
                }
                else
                {
                    SetRegistryValue(LOG_LEVEL_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }
        /// <summary>
        /// True only for a stored 1; the default is false.
        /// </summary>
        public bool LogToConsole
        {
            get
            {
                return GetRegistryValueBool(LOG_TO_CONSOLE_NAME, false);
            }
        }
        public string LogFileSize
        {
            get
            {
                return GetRegistryValue(LOG_FILE_SIZE_NAME) as string;
            }
        }
        /// <summary>
        /// Convert.ToInt32 accepts a DWORD, a QWORD within int range or a numeric string; a
        /// non-numeric string throws FormatException. A missing value gives null.
        /// </summary>
        public int? NumLogRollBackups
        {
            get
            {
                var value = GetRegistryValue(NUM_LOG_ROLL_BACKUPS_NAME);
                if (value != null)
                {
                    return Convert.ToInt32(value);
                }
                return null;
            }
        }

        public bool DebugShellPlugin
        {
            get
            {
                return GetRegistryValueBool(DEBUG_SHELL_PLUGIN_NAME, false);
            }
            set
            {
                SetRegistryValueBool(DEBUG_SHELL_PLUGIN_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }
        /// <summary>
        /// Presence alone disables integration: any stored value, even 0 or a string, reads as
        /// true. The setter writes 1 or deletes.
        /// </summary>
        public bool DisableOSIntegration
        {
            get
            {
                return GetRegistryValue(DISABLE_OS_INTEGRATION_NAME) != null;
            }
            set
            {
                if (value)
                {
                    SetRegistryValue(DISABLE_OS_INTEGRATION_NAME, 1, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
                }
                else
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DISABLE_OS_INTEGRATION_NAME);
                }
            }
        }
        /// <summary>
        /// 0 stands for unset in both directions: a missing value reads as 0, and setting 0 deletes
        /// the value. The cast needs a DWORD; any other stored type makes it throw
        /// InvalidCastException.
        /// </summary>
        public int ServicePort
        {
            get
            {
                return (int)GetRegistryValue(SERVICE_PORT_REGISTRY_NAME, () => 0);
            }
            set
            {
                if (value == 0)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SERVICE_PORT_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(SERVICE_PORT_REGISTRY_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }
        /// <summary>
        /// Same 0-means-unset rule and DWORD cast as ServicePort.
        /// </summary>
        public int EventPort
        {
            get
            {
                return (int)GetRegistryValue(EVENT_PORT_REGISTRY_NAME, () => 0);
            }
            set
            {
                if (value == 0)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EVENT_PORT_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(EVENT_PORT_REGISTRY_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }
        /// <summary>
        /// The code the Thrift listener makes at each start; a process connecting to its ports
        /// sends it first.
        /// </summary>
        public string ServerToken
        {
            get
            {
                return (string)GetRegistryValue(SERVER_TOKEN_REGISTRY_NAME, () => null);
            }
            set
            {
                SetRegistryValue(SERVER_TOKEN_REGISTRY_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Falls back to ClientServiceEvent.EventUrlPrefix when the value is unset or not a string.
        /// </summary>
        public string EventUrlPrefix
        {
            get
            {
                var url = GetRegistryValue(EVENT_URL_PREFIX_NAME) as string;
                return url ?? ClientServiceEvent.EventUrlPrefix;
            }
        }
        /// <summary>
        /// Default true. Convert.ToBoolean maps a DWORD 0 to false and any other number to true,
        /// and parses "True" or "False" strings; any other string throws, and the catch then
        /// returns true.
        /// </summary>
        public bool ProxyForceUpdateDefaultWebProxy
        {
            get
            {
                var value = GetRegistryValue(PROXY_FORCE_UPDATE_DEFAULT_WEB_PROXY_NAME);
                if (value != null)
                {
                    try
                    {
                        return Convert.ToBoolean(value);
                    }
                    catch
                    {
                        // do nothing other than default to true
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Reads and writes HKEY_CURRENT_USER directly, bypassing the cache and the machine key.
        /// When the key exists but the value does not, Registry.GetValue returns the given 0; the
        /// cast needs a stored DWORD.
        /// </summary>
        public int AutomationListenerPortNumber
        {
            get
            {
                return (int)Registry_GetValue(BASE_REGISTRY_USER_PATH, LISTENER_PORT_REGISTRY_NAME, 0);
            }
            set
            {
                if (value == 0)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LISTENER_PORT_REGISTRY_NAME);
                }
                else
                {
                    Registry_SetValue(BASE_REGISTRY_USER_PATH, LISTENER_PORT_REGISTRY_NAME, value, RegistryValueKind.DWord);
                }
            }
        }
        /// <summary>
        /// Reads the current-user key only, so a machine-wide value is ignored.
        /// </summary>
        public bool IsBusinessAccount
        {
            get
            {
                return GetRegistryValueBool(IS_BUSINESS_ACCOUNT_REGISTRY_NAME, false, new string[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValueBool(IS_BUSINESS_ACCOUNT_REGISTRY_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }

        public string PluginHash
        {
            get
            {
                return GetRegistryValue(Dordalor.Client.RegistrySettings.PLUGIN_HASH_NAME) as string;
            }
            set
            {
                // An empty string deletes the value, just as null does.
                if (string.IsNullOrEmpty(value))
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, Dordalor.Client.RegistrySettings.PLUGIN_HASH_NAME);
                }
                else
                {
                    SetRegistryValue(Dordalor.Client.RegistrySettings.PLUGIN_HASH_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        /// <summary>
        /// TryParse fails on null or a non-Guid string, giving Guid.Empty. Setting Guid.Empty
        /// deletes the value, so get and set round-trip.
        /// </summary>
        public Guid ShellStorageProviderClsId
        {
            get
            {
                Guid clsid;
                var clsidString = GetRegistryValue(Dordalor.Client.RegistrySettings.SHELL_STORAGE_PROVIDER_CLS_ID_NAME) as string;
                if (Guid.TryParse(clsidString, out clsid))
                {
                    return clsid;
                }
                return Guid.Empty;
            }
            set
            {
                if (value == Guid.Empty)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, Dordalor.Client.RegistrySettings.SHELL_STORAGE_PROVIDER_CLS_ID_NAME);
                }
                else
                {
                    SetRegistryValue(Dordalor.Client.RegistrySettings.SHELL_STORAGE_PROVIDER_CLS_ID_NAME, value.ToString(), RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        public string ProgramInstallDir
        {
            get { return GetRegistryValue(PROGRAM_DIRECTORY_LOCATION_NAME) as string; }
        }

        /// <summary>
        /// Same parsing and writing rules as MachineId.
        /// </summary>
        public Guid UserId
        {
            get
            {
                string stringVal = GetRegistryValue(USER_ID_REGISTRY_NAME) as string;
                if (!string.IsNullOrEmpty(stringVal))
                {
                    try
                    {
                        return new Guid(stringVal);
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
                return Guid.Empty;
            }
            set
            {
                SetRegistryValue(USER_ID_REGISTRY_NAME, value.ToString(), RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
            }
        }

        public InstallType InstallationType
        {
            get
            {
                // The stored DWORD is unboxed straight to InstallType. The setter caches the enum
                // value itself, which the same cast also accepts.
                return (InstallType)GetRegistryValue(INSTALL_TYPE_NAME, () => InstallType.InstallSyncp);
            }
            set
            {
                SetRegistryValue(INSTALL_TYPE_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Current-user key only, default false.
        /// </summary>
        public bool AllowExternalDrives
        {
            get
            {
                return GetRegistryValueBool(ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME, false, new string[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValueBool(ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }

        public string DriveInterfaceTypes
        {
            get
            {
                return GetRegistryValue(DRIVE_INTERFACE_TYPES_REGISTRY_NAME, () => string.Empty) as string;
            }
            set
            {
                SetRegistryValue(DRIVE_INTERFACE_TYPES_REGISTRY_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Null paths means both base keys, with the machine value winning.
        /// </summary>
        public bool UnlinkInitiated
        {
            get
            {
                return GetRegistryValueBool(UNLINK_INITIATED_FLAG, false, null);
            }
            set
            {
                SetRegistryValueBool(UNLINK_INITIATED_FLAG, value, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Reads 0 when unset; the cast needs a DWORD.
        /// </summary>
        public int FileSystemScanIntervalDurationInSeconds
        {
            get
            {
                return (int)GetRegistryValue(FILE_SYSTEM_SCAN_INTERVAL_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(FILE_SYSTEM_SCAN_INTERVAL_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        public int RedisplaySyncErrorNotificationDurationInSeconds
        {
            get
            {
                return (int)GetRegistryValue(REDISPLAY_SYNC_ERROR_NOTIFICATION_DURATION_IN_SECONDS_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(REDISPLAY_SYNC_ERROR_NOTIFICATION_DURATION_IN_SECONDS_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// The default is the DownloadController wait in seconds, with any fraction dropped by the
        /// int cast.
        /// </summary>
        public int DiskFullRetryDuration
        {
            get
            {
                return (int)GetRegistryValue(DISK_FULL_RETRY_DURATION_NAME, () => (int)DownloadController.DISKFULL_WAIT_BEFORE_FETCHING_DOWNLOAD_LIST.TotalSeconds);
            }
            set
            {
                SetRegistryValue(DISK_FULL_RETRY_DURATION_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Convert.ToInt64 accepts a DWORD or a QWORD, so either kind works on read; the setter
        /// writes a QWORD. Default 512000.
        /// </summary>
        public long MinFreeDiskSpaceReqForDownload
        {
            get
            {
                return Convert.ToInt64(GetRegistryValue(MIN_DISK_SPACE_REQ_NAME, () => 512000L));
            }
            set
            {
                SetRegistryValue(MIN_DISK_SPACE_REQ_NAME, value, RegistryValueKind.QWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        public bool HideSyncErrorNotifications
        {
            get { return GetRegistryValueBool(HIDE_SYNC_ERROR_NOTIFICATIONS_NAME, false); }
            set { SetRegistryValueBool(HIDE_SYNC_ERROR_NOTIFICATIONS_NAME, value, BASE_REGISTRY_USER_PATH); }
        }

        public bool HideDownloadNotifications
        {
            get { return GetRegistryValueBool(HIDE_DOWNLOAD_NOTIFICATIONS_NAME, false); }
            set { SetRegistryValueBool(HIDE_DOWNLOAD_NOTIFICATIONS_NAME, value, BASE_REGISTRY_USER_PATH); }
        }

        /// <summary>
        /// The value name is written inline rather than as a constant, and Reset does not remove
        /// it.
        /// </summary>
        public bool DisableFileDownloadedNotifications
        {
            get { return GetRegistryValueBool("DisableFileDownloadedNotifications", false); }
            set { SetRegistryValueBool("DisableFileDownloadedNotifications", value, BASE_REGISTRY_USER_PATH); }
        }

        /// <summary>
        /// Stored like MachineTokenValidUntilUtc: a QWORD from DateTime.ToBinary, deleted when null.
        /// </summary>
        public DateTime? DriveCreatedDate
        {
            get { return GetRegistryDate("DriveCreatedDate"); }
            set { SetRegistryDate("DriveCreatedDate", value); }
        }

        public DateTime? DriveLastModifiedDate
        {
            get { return GetRegistryDate("DriveLastModifiedDate"); }
            set { SetRegistryDate("DriveLastModifiedDate", value); }
        }

        /// <summary>
        /// Shared decoder for ToBinary dates; any non-long value reads as null.
        /// </summary>
        private DateTime? GetRegistryDate(string name)
        {
            var value = GetRegistryValue(name) as long?;
            return value.HasValue ? DateTime.FromBinary(value.Value) : default(DateTime?);
        }

        /// <summary>
        /// Null deletes from the current-user key; otherwise the ToBinary QWORD is written.
        /// </summary>
        private void SetRegistryDate(string name, DateTime? value)
        {
            if (value != null)
            {
                SetRegistryValue(name, value.Value.ToBinary(), RegistryValueKind.QWord, null, BASE_REGISTRY_USER_PATH);
            }
            else
            {
                this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, name);
            }
        }

        public bool HideInUseBadge
        {
            get
            {
                return GetRegistryValueBool(HIDE_IN_USE_BADGE_NAME, false);
            }

            set
            {
                SetRegistryValueBool(HIDE_IN_USE_BADGE_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }

        public bool DisableInUseNotifications
        {
            get { return GetRegistryValueBool(DISABLE_IN_USE_NOTIFICATIONS_NAME, false); }
            set { SetRegistryValueBool(DISABLE_IN_USE_NOTIFICATIONS_NAME, value, BASE_REGISTRY_USER_PATH); }
        }

        public bool HideOpenInOfficeOnlineLinkInAppTab
        {
            get
            {
                return GetRegistryValueBool(HIDE_OPEN_IN_OFFICE_ONLINE_LINK_IN_APPTAB_NAME, false);
            }

            set
            {
                SetRegistryValueBool(HIDE_OPEN_IN_OFFICE_ONLINE_LINK_IN_APPTAB_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }

        public int MaxDelayOnDownloadErrorInSeconds
        {
            get
            {
                return (int)GetRegistryValue(MAX_DELAY_ON_DOWNLOAD_ERROR_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(MAX_DELAY_ON_DOWNLOAD_ERROR_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Current-user key only, expecting a REG_SZ. The string is split on ';' with empty parts
        /// dropped and no trimming, so "a;;b" gives a and b.
        /// </summary>
        public IEnumerable<string> FoldersToMap
        {
            get
            {
                return (GetRegistryValue(FOLDERS_TO_MAP_NAME, () => string.Empty, new[] { BASE_REGISTRY_USER_PATH }) as string).Split(new[] { FOLDERS_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public bool AllowUserToUnmap
        {
            get
            {
                return GetRegistryValueBool(ALLOW_USER_TO_UNMAP_NAME, false, new[] { BASE_REGISTRY_USER_PATH });
            }
        }

        /// <summary>
        /// Same format as FoldersToMap.
        /// </summary>
        public IEnumerable<string> FoldersMappedPreviously
        {
            get
            {
                return (GetRegistryValue(FOLDERS_MAPPED_PREVIOUSLY_NAME, () => string.Empty, new[] { BASE_REGISTRY_USER_PATH }) as string).Split(new[] { FOLDERS_DELIMITER }, StringSplitOptions.RemoveEmptyEntries); ;
            }

            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, FOLDERS_MAPPED_PREVIOUSLY_NAME);
                }
                else
                {
                    // Joins with ';'. An empty sequence writes an empty string rather than
                    // deleting, which reads back as no folders.
                    SetRegistryValue(FOLDERS_MAPPED_PREVIOUSLY_NAME, String.Join(FOLDERS_DELIMITER.ToString(), value), RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        /// <summary>
        /// Machine key only. A REG_MULTI_SZ arrives as string[] and a REG_SZ as a single string;
        /// each non-empty entry is split on ';' and trimmed. Example: ["A; B", "", "C"] yields A,
        /// B, C. Lazy, so the read happens on enumeration.
        /// </summary>
        public IEnumerable<string> FoldersToExclude
        {
            get
            {
                var value = GetRegistryValue(FOLDERS_TO_EXCLUDE_NAME, () => new string[] { }, new[] { BASE_REGISTRY_MACHINE_PATH });
                var exclusions = value as string[] ?? new[] { value?.ToString() };
                foreach (var exclusion in exclusions.Where(ex => !string.IsNullOrEmpty(ex)))
                {
                    foreach (var subExclusion in exclusion.Split(new[] { FOLDERS_DELIMITER }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        yield return subExclusion.Trim();
                    }
                }
            }
        }

        public int MaxDelayForGettingDownloadListInSeconds
        {
            get
            {
                return (int)GetRegistryValue(MAX_DELAY_FOR_GETTING_DOWNLOAD_LIST_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(MAX_DELAY_FOR_GETTING_DOWNLOAD_LIST_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        public int MaxDelayOnUploadErrorInSeconds
        {
            get
            {
                return (int)GetRegistryValue(MAX_DELAY_ON_UPLOAD_ERROR_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(MAX_DELAY_ON_UPLOAD_ERROR_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        public bool AddedShortcutToDordalorFolder
        {
            get { return GetRegistryValueBool(ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME, false, new[] { BASE_REGISTRY_USER_PATH }); }
            set { SetRegistryValueBool(ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME, value, BASE_REGISTRY_USER_PATH); }
        }

        public double InUseBadgePositionOffsetRatio
        {
            get
            {
                // The QWORD holds the raw IEEE-754 bits of the double, not a rounded number; 0.5
                // is stored as 0x3FE0000000000000. Current-user key only, default 0.5.
                return (double)GetRegistryValue(IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME, () => 0.5, new[] { BASE_REGISTRY_USER_PATH }, int64RegValue => BitConverter.Int64BitsToDouble((long)int64RegValue));
            }
            set
            {
                // Caches the double and writes its bit pattern, which the getter's convert
                // reverses.
                SetRegistryValue(IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME, value, RegistryValueKind.QWord, doubleValue => BitConverter.DoubleToInt64Bits((double)doubleValue), BASE_REGISTRY_USER_PATH);
            }
        }

        public int InUseBadgePositionSide
        {
            get
            {
                // Current-user key only, default 0; the cast needs a DWORD.
                return (int)GetRegistryValue(IN_USE_BADGE_POSITION_SIDE_NAME, () => 0, new[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValue(IN_USE_BADGE_POSITION_SIDE_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
            }
        }

        /// <summary>
        /// Encrypted like MachineToken but exposed as a plain string; a failed decryption gives
        /// null.
        /// </summary>
        public string ThriftKey
        {
            get
            {
                var value = GetRegistryValue(THRIFT_KEY_NAME) as string;
                if (value == null) return null;
                try
                {
                    return LocalDataEncryptor.DecryptString(value).ConvertSecureStringToString();
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, THRIFT_KEY_NAME);
                }
                else
                {
                    var encryptedValue = LocalDataEncryptor.EncryptString(value);
                    SetRegistryValue(THRIFT_KEY_NAME, encryptedValue, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        /// <summary>
        /// Machine key only; true when the machine key holds no value.
        /// </summary>
        public bool AllowUserToChangeMapLocation
        {
            get
            {
                return GetRegistryValueBool(ALLOW_USER_TO_CHANGE_MAP_LOCATION_NAME, true, new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }

        public bool IsDriveEnabled
        {
            get
            {
                // True when no value is stored.
                return GetRegistryValueBool(IS_DRIVE_ENABLED_NAME, true);
            }
            set
            {
                SetRegistryValueBool(IS_DRIVE_ENABLED_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }

        public SyncPath DefaultDrivePath
        {
            get
            {
                // A stored letter becomes a SyncPath of that letter plus
                // KNOWN_DRIVE_LETTER_SUFFIX; nothing stored gives null.
                return (SyncPath)GetRegistryValue(DRIVE_LETTER_NAME, null, null,
                                                  l =>
                                                  l == null ? null : new SyncPath(l + WindowsPathMapping.KNOWN_DRIVE_LETTER_SUFFIX));
            }
        }

        public SyncPath ActualUsedDrivePath
        {
            get
            {
                // Decoded as in DefaultDrivePath, but from the value that Reset sets to 'S'.
                return (SyncPath)GetRegistryValue(WindowsPathMapping.WINDOWS_DRIVE_NAME, null, null,
                                                   l =>
                                                   l == null ? null : new SyncPath(l + WindowsPathMapping.KNOWN_DRIVE_LETTER_SUFFIX));
            }

            set
            {
                // Caches the SyncPath but writes only its letter. Only a root path (no parent)
                // whose OriginalName has two characters is accepted; both checks throw
                // InvalidOperationException with the same message.
                SetRegistryValue(WindowsPathMapping.WINDOWS_DRIVE_NAME, value, RegistryValueKind.String, syncPathObj =>
                {
                    if (syncPathObj is SyncPath syncPath)
                    {
                        if (syncPath.ParentSyncPath != null)
                        {
                            throw new InvalidOperationException(Properties.Resources.CannotSetParentSyncPathAsActualUsedDrivePath);
                        }

                        if (syncPath.OriginalName.Length != 2)
                        {
                            throw new InvalidOperationException(Properties.Resources.CannotSetParentSyncPathAsActualUsedDrivePath);
                        }

                        // remove the : suffix
                        return syncPath.OriginalName.Substring(0, 1);
                    }

                    // Anything that is not a SyncPath, null included, converts to null.
                    return null;
                }, BASE_REGISTRY_USER_PATH);
            }
        }

        public int? DriveCacheSize
        {
            get
            {
                // Current-user key only; null when unset. The nullable cast accepts a DWORD.
                return (int?)GetRegistryValue(DRIVE_CACHE_SIZE_NAME, () => null, new[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                if (!value.HasValue)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_CACHE_SIZE_NAME);
                }
                else
                {
                    SetRegistryValue(DRIVE_CACHE_SIZE_NAME, value.Value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        public string DriveLogLevel
        {
            get
            {
                return GetRegistryValue(DRIVE_LOG_LEVEL_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_LOG_LEVEL_NAME);
                }
                else
                {
                    SetRegistryValue(DRIVE_LOG_LEVEL_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }
        public int DriveLogFileSize
        {
            // Defaults to DRIVE_LOG_SIZE_DEFAULT; the cast needs a DWORD.
            get { return (int)GetRegistryValue(DRIVE_LOG_SIZE_NAME, () => DRIVE_LOG_SIZE_DEFAULT); }
            set { SetRegistryValue(DRIVE_LOG_SIZE_NAME, value, RegistryValueKind.DWord, null, BASE_REGISTRY_USER_PATH); }
        }

        public bool DisableLocalSyncPointMapping
        {
            // Machine-only policy switch, default false, as is DisableAddToDordalor below.
            get { return GetRegistryValueBool(DISABLE_LOCAL_SYNC_POINT_MAPPING_NAME, false, new[] { BASE_REGISTRY_MACHINE_PATH }); }
        }

        public bool DisableAddToDordalor
        {
            get { return GetRegistryValueBool(DISABLE_ADD_TO_DORDALOR_NAME, false, new[] { BASE_REGISTRY_MACHINE_PATH }); }
        }

        public CacheSizeRestrictionMode DriveCacheMode
        {
            get
            {
                // Machine key only; a missing value gives mode 0.
                return (CacheSizeRestrictionMode)GetRegistryValue(SYNC_DRIVE_CACHE_SIZE_CONTROL, () => 0, new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }

        /// <summary>
        /// A machine-wide DriveCacheSize wins. Otherwise the default depends on free space on the
        /// drive holding DriveCachePath. Worked: 30 GB free, half is 15 ≥ 10, gives 10; 12 GB free,
        /// 6 &lt; 10 but ≥ 3, gives 3; 4 GB free, 2, gives 1.
        /// </summary>
        public int ProvidedDriveCacheSizeInGigabytes
        {
            get
            {
                var defaultCacheSize = DRIVE_LOG_SIZE_DEFAULT;
                // The disk is queried on every call, before the registry lookup, even when the
                // cached value ends up being used.
                var freeSpaceInGigabytes = SizeUtil.BytesToGigabytes(serviceLocator.OS.SpaceInDriveProvider.GetSelectedDrive(serviceLocator.Paths.DriveCachePath).AvailableSpaceInBytes);
                if ((freeSpaceInGigabytes / 2) < defaultCacheSize)
                {
                    // Fall back to 3 GB when half of the free space allows it, otherwise to 1 GB
                    defaultCacheSize = (freeSpaceInGigabytes / 2) >= 3 ? 3 : 1;
                }
                // Reads DRIVE_CACHE_SIZE_NAME from the machine key, while DriveCacheSize reads the
                // same name from the current-user key.
                return (int)GetRegistryValue(DRIVE_CACHE_SIZE_NAME, () => defaultCacheSize, new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }

        public bool AreGlobalExclusionsUsed
        {
            get
            {
                return GetRegistryValueBool(ARE_GLOBAL_EXCLUSIONS_USED_NAME, false);
            }
            set
            {
                SetRegistryValueBool(ARE_GLOBAL_EXCLUSIONS_USED_NAME, value, BASE_REGISTRY_USER_PATH);
            }
        }

        public bool IsFavoritesEnabled
        {
            get { return GetRegistryValueBool(IS_FAVORITES_ENABLED_NAME, true); }
        }

        public bool IsSyncStatusEnabled
        {
            get { return GetRegistryValueBool(IS_SYNC_STATUS_ENABLED_NAME, false); }
        }

        public bool IsThumbnailsForOfficeFilesEnabled
        {
            get
            {
                return GetRegistryValueBool(IS_THUMBNAILS_FOR_OFFICE_FILES_ENABLED_NAME, true);
            }
        }

        public IEnumerable<string> SupportedImageFilesFromThumbnailApi
        {
            // Splits on spaces and commas, drops duplicates (case-sensitively) and materialises a
            // list, so "png, jpg,png" gives png and jpg. The default is the PNG_JPG resource
            // string.
            get { return (GetRegistryValue(SUPPORTED_IMAGE_FILES_FROM_THUMBNAIL_API_NAME, () => Properties.Resources.PNG_JPG).ToString()).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList(); }
        }

        /// <summary>
        /// Members whose MDownload value is a DWORD 1 in either SyncStatus key;
        /// SaveDownloadSyncIssueReason writes these values.
        /// </summary>
        public IEnumerable<SyncIssueReason> ExcludedSyncStatusDownloadIssueTypes
        {
            get
            {
                return GetEnumValues<SyncIssueReason>(BASE_REGISTRY_SYNC_STATUS_PATHS, 1, SYNC_STATUS_DOWNLOAD_VALUE_PATTERN);
            }
        }

        public IEnumerable<SyncIssueReason> ExcludedSyncStatusUploadIssueTypes
        {
            get
            {
                // Same rule with MUpload names, written by SaveUploadSyncIssueReason.
                return GetEnumValues<SyncIssueReason>(BASE_REGISTRY_SYNC_STATUS_PATHS, 1, SYNC_STATUS_UPLOAD_VALUE_PATTERN);
            }
        }

        public bool ShowCertificateSelectionDialog
        {
            get
            {
                return GetRegistryValueBool(SHOW_CERTIFICATE_SELECTION_DIALOG_NAME, false);
            }
        }

        public int? EnableFilterCallBack
        {
            get
            {
                // Null when unset; when present, the nullable cast needs a DWORD.
                return (int?)GetRegistryValue(ENABLE_FILTER_CALL_BACK_NAME);
            }
        }

        public bool RunWithDifferentDriver
        {
            get
            {
                return GetRegistryValueBool(RUN_WITH_DIFFERENT_DRIVER_NAME, false);
            }
        }
        public string CheckedDriverVersion
        {
            get
            {
                return GetRegistryValue(CHECKED_DRIVER_VERSION_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, CHECKED_DRIVER_VERSION_NAME);
                }
                else
                {
                    SetRegistryValue(CHECKED_DRIVER_VERSION_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        public bool FilesystemDiagnosticsLogging
        {
            get
            {
                return GetRegistryValueBool(FILESYSTEM_DIAGNOSTICS_LOGGING_NAME, false);
            }
        }

        public bool IsRunningOnVDI
        {
            get { return GetRegistryValueBool(IS_RUNNING_ON_VDI_NAME, false, new[] { BASE_REGISTRY_MACHINE_PATH }); }
        }

        public bool ClearCacheOnLogoff
        {
            get { return GetRegistryValueBool(CLEAR_CACHE_ON_LOGOFF_NAME, false, new[] { BASE_REGISTRY_MACHINE_PATH }); }
        }

        public int? VdiDriveCacheSizeInKilobytes
        {
            get { return (int?)GetRegistryValue(VDI_DRIVE_CACHE_SIZE_NAME, null, new[] { BASE_REGISTRY_MACHINE_PATH }); }
        }

        public int? CachedItemsLimit
        {
            // Uses as int?, so only a DWORD counts and any other type reads as null instead of
            // throwing; the next two properties work the same way.
            get { return GetRegistryValue(CACHED_ITEMS_LIMIT_NAME) as int?; }
        }

        public int? MaxNonPurgeableItemsInDb
        {
            get { return GetRegistryValue(MAX_NON_PURGEABLE_ITEMS_IN_DB_NAME) as int?; }
        }

        public int? MaxNumberOfFolderItemsRequestsPerSecond
        {
            get { return GetRegistryValue(MAX_NUMBER_OF_FOLDER_ITEMS_REQUESTS_PER_SECOND_NAME) as int?; }
        }

        public string DisposedWebDriveCacheFolderPath
        {
            get
            {
                return GetRegistryValue(DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME) as string;
            }
            set
            {
                if (value == null)
                {
                    this.Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME);
                }
                else
                {
                    SetRegistryValue(DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME, value, RegistryValueKind.String, null, BASE_REGISTRY_USER_PATH);
                }
            }
        }

        public bool DatabaseExclusiveLock
        {
            get { return GetRegistryValueBool(DATABASE_EXCLUSIVE_LOCK_NAME, true); }
        }

        public DatabaseSynchronousMode? DatabaseSynchronousMode
        {
            get
            {
                // Accepts the mode as a name or a numeric string, case-insensitively, but only
                // members with underlying value 0 to 2. A DWORD is not a string, so it reads as
                // null.
                return (DatabaseSynchronousMode?)GetRegistryValue(DATABASE_SYNCHRONOUS_MODE_NAME, null, null, objValue =>
                {
                    if (Enum.TryParse(objValue as string, true, out DatabaseSynchronousMode result) && (int)result >= 0 && (int)result <= 2)
                    {
                        return result;
                    }
                    return null;
                });
            }
        }

        public int? DriverBufferSize
        {
            get { return GetRegistryValue(DRIVER_BUFFER_SIZE) as int?; }
        }

        public string DriverBufferManager
        {
            get { return GetRegistryValue(DRIVER_BUFFER_MANAGER) as string; }
        }

        public double GetDownloadBytesPerSecond(NetworkType type)
        {
            // Rate from BandwidthLimits for the given network type; positive infinity when nothing
            // is stored.
            string registryName = string.Format(DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            return GetBandwidthRateInBytesPerSecond(registryName);
        }

        public bool GetDownloadLimitEnabled(NetworkType type)
        {
            string registryName = string.Format(DOWNLOAD_LIMITS_ENABLED_TEMPLATE, type);
            // Absence means disabled: the setter writes 1 for true and deletes for false.
            return GetRegistryValueBool(registryName, false, new[] { BANDWIDTH_LIMITS_PATH });
        }

        public void SetDownloadLimitEnabled(NetworkType type, bool enabled)
        {
            string registryName = string.Format(DOWNLOAD_LIMITS_ENABLED_TEMPLATE, type);
            if (enabled)
            {
                SetRegistryValueBool(registryName, true, BANDWIDTH_LIMITS_PATH);
            }
            else
            {
                this.Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, registryName);
            }
        }

        public void SetDownloadBytesPerSecond(NetworkType type, double rate)
        {
            string registryName = string.Format(DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            SetBandwidthRateInBytesPerSecond(registryName, rate);
        }

        public bool GetUploadLimitEnabled(NetworkType type)
        {
            string registryName = string.Format(UPLOAD_LIMITS_ENABLED_TEMPLATE, type);
            return GetRegistryValueBool(registryName, false, new[] { BANDWIDTH_LIMITS_PATH });
        }

        public void SetUploadLimitEnabled(NetworkType type, bool enabled)
        {
            string registryName = string.Format(UPLOAD_LIMITS_ENABLED_TEMPLATE, type);
            if (enabled)
            {
                SetRegistryValueBool(registryName, true, BANDWIDTH_LIMITS_PATH);
            }
            else
            {
                this.Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, registryName);
            }
        }

        public double GetUploadBytesPerSecond(NetworkType type)
        {
            string registryName = string.Format(UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            return GetBandwidthRateInBytesPerSecond(registryName);
        }

        public void SetUploadBytesPerSecond(NetworkType type, double rate)
        {
            string registryName = string.Format(UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            SetBandwidthRateInBytesPerSecond(registryName, rate);
        }

        public bool GetPauseOnNetworkType(NetworkType type)
        {
            // Enterprise networks never pause: the getter returns false without reading, and the
            // setter ignores the call.
            if (type == NetworkType.Enterprise)
            {
                return false;
            }
            else
            {
                string registryName = string.Format(PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE, type);
                return GetRegistryValueBool(registryName, false, new[] { BANDWIDTH_LIMITS_PATH });
            }
        }

        public void SetPauseOnNetworkType(NetworkType type, bool shouldPause)
        {
            if (type == NetworkType.Enterprise)
            {
                return;
            }

            string registryName = string.Format(PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE, type);
            if (shouldPause)
            {
                SetRegistryValueBool(registryName, true, BANDWIDTH_LIMITS_PATH);
            }
            else
            {
                this.Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, registryName);
            }
        }

        public bool? ShowAllFoldersInDrive
        {
            get
            {
                // Three-state: the user value wins over the machine one, and null when neither key
                // holds a value.
                return GetRegistryValueNullableBool(SHOW_ALL_FOLDERS_IN_DRIVE_NAME, null, BASE_REGISTRY_PATHS_REVERSED);
            }
        }

        public bool? ShowLinksToSubFolderSharesInDrive
        {
            get
            {
                return GetRegistryValueNullableBool(SHOW_LINKS_TO_SUBFOLDER_SHARES_IN_DRIVE_NAME, null, BASE_REGISTRY_PATHS_REVERSED);
            }
            set
            {
                // Null deletes the current-user value.
                SetRegistryValueNullableBool(SHOW_LINKS_TO_SUBFOLDER_SHARES_IN_DRIVE_NAME, value);
            }
        }

        private double GetBandwidthRateInBytesPerSecond(string bandwidthRateKey)
        {
            return (double)GetRegistryValue(bandwidthRateKey, () => double.PositiveInfinity, new[] { BANDWIDTH_LIMITS_PATH }, obj => Convert.ToDouble(obj));
        }

        private void SetBandwidthRateInBytesPerSecond(string bandwidthRateKey, double rate)
        {
            // Only finite rates above double.Epsilon are written. 0, negatives, infinity and NaN
            // (every comparison false) leave the stored value as it was rather than clearing it.
            if (rate < double.PositiveInfinity && rate > double.Epsilon)
            {
                SetRegistryValue(bandwidthRateKey, rate, RegistryValueKind.QWord, null, BANDWIDTH_LIMITS_PATH);
            }
        }

        /// <summary>
        /// Virtual so a subclass can replace registry access. Registry.GetValue returns null when
        /// the key is missing and defaultValue when only the value is.
        /// </summary>
        public virtual object Registry_GetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Registry.SetValue creates the key if it does not exist.
        /// </summary>
        public virtual void Registry_SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            Microsoft.Win32.Registry.SetValue(keyName, valueName, value, valueKind);
        }

        /// <summary>
        /// The single delete path: removes the value from HKEY_CURRENT_USER, then clears the name
        /// from every cache bucket so the next read sees the change.
        /// </summary>
        public void Registry_DeleteValue(string relativeRegistryPath, string valueName)
        {
            this.DeleteRegistryValueInt(relativeRegistryPath, valueName);
            this.RemoveCacheEntry(valueName);
        }

        /// <summary>
        /// Opens the key writable. A missing key does nothing, and DeleteValue with false does not
        /// throw when the value is absent.
        /// </summary>
        protected internal virtual void DeleteRegistryValueInt(string relativeRegistryPath, string valueName)
        {
            (Microsoft.Win32.Registry.CurrentUser.OpenSubKey(relativeRegistryPath, true))?.DeleteValue(valueName, false);
        }

        /// <summary>
        /// Lists value names under an HKEY_CURRENT_USER relative path; empty when the key does not
        /// exist.
        /// </summary>
        public virtual string[] Registry_GetValueNames(string keyRelativePath)
        {
            using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyRelativePath))
            {
                if (registryKey == null)
                {
                    return new string[] { };
                }
                else
                {
                    return registryKey.GetValueNames();
                }
            }
        }

        public void SaveDownloadSyncIssueReason(SyncIssueReason syncIssueReason, bool include)
        {
            // Writes 1 for include and 0 otherwise to the user SyncStatus key; only 1 places the
            // reason in ExcludedSyncStatusDownloadIssueTypes.
            SetRegistryValueBool(string.Format(SYNC_STATUS_DOWNLOAD_VALUE_PATTERN, syncIssueReason), include, BASE_REGISTRY_USER_SYNC_STATUS_PATH);
        }

        public void SaveUploadSyncIssueReason(SyncIssueReason syncIssueReason, bool include)
        {
            // Upload counterpart, feeding ExcludedSyncStatusUploadIssueTypes.
            SetRegistryValueBool(string.Format(SYNC_STATUS_UPLOAD_VALUE_PATTERN, syncIssueReason), include, BASE_REGISTRY_USER_SYNC_STATUS_PATH);
        }

        public bool IsImageRotationEnabled(string fileExtention)
        {
            // True when the ShellImagePreview context-menu handler key exists for the extension
            // under HKEY_CLASSES_ROOT; ".jpg" checks
            // SystemFileAssociations\.jpg\ShellEx\ContextMenuHandlers\ShellImagePreview. Not
            // cached.
            string path = string.Format(IMAGE_ROTATION_ENABLED_TEMPLATE, fileExtention);
            return Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(path) != null;
        }

        public bool IsAppDataFolderSyncingEnabled
        {
            // Both base keys, machine winning; default false.
            get { return GetRegistryValueBool(IS_APP_DATA_FOLDER_SYNCING_ENABLED_NAME, false); }
        }
    }
}
