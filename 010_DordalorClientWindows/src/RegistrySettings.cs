/*
 * Stores client settings as Windows registry values and answers reads through a short-lived
 * in-memory cache. Reads go through GetRegistryValue: it checks the per-key cache first, then
 * queries each candidate registry key in order, with a later hit replacing an earlier one, and
 * finally falls back to a caller-supplied default. Whatever it resolves, the default included, is
 * cached for 30 seconds. Writes go through SetRegistryValue, which updates the cache before
 * writing, while Registry_DeleteValue always deletes from HKEY_CURRENT_USER and evicts that name
 * from every key's cache. Until Initialize supplies the ServiceLocator nothing is cached, because
 * its clock stamps every cache entry; storage endpoint tokens and the listener port bypass the
 * cache entirely.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.Locks;
using Dordalor.Client.Rest.Json;
using Dordalor.Client.Services.WindowsService;
using Dordalor.Client.Startup;
using Dordalor.Client.SyncStatus;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using CacheSizeRestrictionMode = Dordalor.Client.Drive.CacheSizeRestrictionMode;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using Dordalor.Client.Drivers;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Windows
{
    /// <summary>
    /// Implements ISettings by mapping each property to one named registry value. It implements
    /// IRegistryProvider through the public Registry_* methods, which most reads, writes and
    /// deletions in the class funnel through.
    /// </summary>
    public class RegistrySettings : ISettings, IInitializable, IRegistryProvider
    {
        /// <summary>
        /// Fallback for DriveLogFileSize when no DriveLogSize value is found in either base key.
        /// </summary>
        const int DRIVE_LOG_SIZE_DEFAULT = 10;

        /// <summary>
        /// Absolute key names of the form Registry.GetValue and Registry.SetValue expect. The user
        /// key comes first in BASE_REGISTRY_PATHS, so for most settings a machine-level value, read
        /// later, overrides the user value.
        /// </summary>
        public const string BASE_REGISTRY_USER_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0";
        public const string BASE_REGISTRY_MACHINE_PATH = @"HKEY_LOCAL_MACHINE\Software\Dordalor\1.0";

        /// <summary>
        /// Names the same key as BASE_REGISTRY_USER_PATH but without the hive prefix. Deletions
        /// open it under HKEY_CURRENT_USER, so deleting through it removes only the user value, and
        /// a machine-level value with the same name appears on the next read.
        /// </summary>
        public const string RELATIVE_REGISTRY_PATH = @"Software\Dordalor\1.0";
        /// <summary>
        /// Holds the encrypted per-endpoint tokens, one value per endpoint, named by its Guid
        /// string. The relative form below is used for enumeration and deletion under
        /// HKEY_CURRENT_USER.
        /// </summary>
        public const string STORAGE_TOKENS_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\StorageEndpoints";
        public const string STORAGE_TOKENS_RELATIVE_PATH = @"Software\Dordalor\1.0\StorageEndpoints";

        public const string PLUGIN_HASH_NAME = @"PluginHash";
        public const string SHELL_STORAGE_PROVIDER_CLS_ID_NAME = @"ShellStorageProviderClsId";
        public const string MACHINE_ID_REGISTRY_NAME = @"MachineId";
        public const string EMAIL_REGISTRY_NAME = @"EmailAddress";
        public const string FIRST_NAME_REGISTRY_NAME = @"FirstName";
        public const string LAST_NAME_REGISTRY_NAME = @"LastName";
        public const string IS_BUSINESS_ACCOUNT_REGISTRY_NAME = @"IsBusinessAccount";
        public const string MACHINE_TOKEN_REGISTRY_NAME = @"Token";
        public const string MACHINE_FRIENDLY_NAME_REGISTRY_NAME = @"MachineName";
        public const string DISK_FULL_RETRY_DURATION_NAME = @"DiskFullRetryDuration";

        public const string UPLOAD_THROTTLE_REGISTRY_NAME = @"UploadThrottle";
        public const string DOWNLOAD_BANDWIDTH_REGISTRY_NAME = @"DownloadBandwidth";
        public const string UPLOAD_BANDWIDTH_REGISTRY_NAME = @"UploadBandwidth";
        public const string NUM_SUCCESSES_TO_ENABLE_KEEPALIVE_NAME = "NumSuccessesToEnableKeepalive";
        public const string TOTAL_BYTES_UPLOADED_REGISTRY_NAME = @"TotalBytesUploaded";
        public const string TOTAL_BYTES_DOWNLOADED_REGISTRY_NAME = @"TotalBytesDownloaded";

        public const string USER_ID_REGISTRY_NAME = @"UserId";

        public const string PROXY_FORCE_UPDATE_DEFAULT_WEB_PROXY_NAME = @"ProxyForceUpdateDefaultWebProxy";


        /// <summary>
        /// Same key as BASE_REGISTRY_USER_PATH; AutomationListenerPortNumber reads and writes it
        /// directly, without the cache.
        /// </summary>
        public const string LISTENER_PORT_REGISTRY_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0";
        public const string LISTENER_PORT_REGISTRY_NAME = @"Port";

        public const string DEFAULT_REGISTRATION_MODE_KEY = "WizardMode";
        /// <summary>
        /// DefaultRegistrationMode compares the stored WizardMode with this boxed int. Only a value
        /// that reads back as an int equal to it selects SSO; a QWORD or string holding the same
        /// number does not.
        /// </summary>
        const int REGISTRATION_MODE_SINGLE_SIGN_ON = 0x3;

        public const string ROOT_SYNC_POINT_FOLDER_NAME = "RootSyncPointFolder";
        public const string MY_WEBSITE_SUBDOMAIN_NAME = "WebsiteSubdomain";
        public const string SERVICE_SUBDOMAIN_NAME = "ServiceSubdomain";
        public const string LOG_LEVEL_NAME = "LogLevel";
        public const string LOG_TO_CONSOLE_NAME = "LogToConsole";
        public const string LOG_FILE_SIZE_NAME = "LogFileSize";
        public const string NUM_LOG_ROLL_BACKUPS_NAME = "NumLogRollBackups";
        public const string DEBUG_SHELL_PLUGIN_NAME = "DebugShellPlugin";
        public const string DISABLE_OS_INTEGRATION_NAME = "DisableOSIntegration";
        public const string DATABASE_CACHE_SIZE_REGISTRY_NAME = "DatabaseCacheSize";

        public const string SERVICE_PORT_REGISTRY_NAME = "ServicePort";
        public const string EVENT_PORT_REGISTRY_NAME = "EventPort";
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

        public const string REDISPLAY_SYNC_ERROR_NOTIFICATION_DURATION_IN_SECONDS_NAME =
            "RedisplaySyncErrorNotificationDuration";

        public const string MIN_DISK_SPACE_REQ_NAME = "MinDiskSpaceRequiredForDownload";
        //DEPRECATED: Use SyncStatus\* registry keys
        public const string HIDE_SYNC_ERROR_NOTIFICATIONS_NAME = "HideSyncErrorNotifications";
        public const string HIDE_IN_USE_BADGE_NAME = "HideInUseBadge";
        public const string DISABLE_IN_USE_NOTIFICATIONS_NAME = "DisableInUseNotifications";
        public const string HIDE_OPEN_IN_OFFICE_ONLINE_LINK_IN_APPTAB_NAME = "HideOpenInOfficeOnlineLinkInAppTab";

        public const string FOLDERS_TO_MAP_NAME = "FoldersToMap";
        public const string ALLOW_USER_TO_UNMAP_NAME = "AllowUserToUnmap";
        public const string ALLOW_USER_TO_CHANGE_MAP_LOCATION_NAME = "AllowUserToChangeMapLocation";
        public const string FOLDERS_MAPPED_PREVIOUSLY_NAME = "FoldersMappedPreviously";
        public const string FOLDERS_TO_EXCLUDE_NAME = "FoldersToExclude";
        /// <summary>
        /// Separator for the folder-list values. Entries are split on it with empty entries
        /// dropped, so a folder name that itself contains this character cannot round-trip.
        /// </summary>
        private const char FOLDERS_DELIMITER = ';';

        public const string ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME = @"AddedShortcutToDordalorFolder";

        public const string THRIFT_KEY_NAME = @"ThriftKey";

        public const string IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME = @"InUseBadgePositionOffsetRatio";
        public const string IN_USE_BADGE_POSITION_SIDE_NAME = @"InUseBadgePositionSide";

        public const string IS_DRIVE_ENABLED_NAME = @"DriveEnabled";
        public const string DRIVE_LETTER_NAME = @"DriveLetter";
        public const string LAST_USED_DRIVE_LETTER_NAME = @"LastUsedDriveLetter";
        public const string DRIVE_CACHE_SIZE_NAME = @"DriveCacheSize";
        public const string DRIVE_LOG_LEVEL_NAME = @"DriveLogLevel";
        public const string DRIVE_LOG_SIZE_NAME = @"DriveLogSize";
        public const string DISABLE_LOCAL_SYNC_POINT_MAPPING_NAME = @"DisableLocalSyncPointMapping";
        public const string DISABLE_ADD_TO_DORDALOR_NAME = @"DisableAddToDordalor";
        public const string SYNC_DRIVE_CACHE_SIZE_CONTROL = @"SyncDriveCacheSizeControl";

        public const string ALLOW_LOCAL_SYNC_POINTS_MAPPED_IN_DRIVE_NAME = "AllowLocalSyncPointsMappedInDrive";

        public const string ARE_GLOBAL_EXCLUSIONS_USED_NAME = "GlobalExclusionsAreUsed";
        public const string IS_FAVORITES_ENABLED_NAME = "EnableSyncDriveFavorites";
        public const string ENABLE_FILTER_CALL_BACK_NAME = "EnableFilterCallBack";
        public const string RUN_WITH_DIFFERENT_DRIVER_NAME = "RunWithDifferentDriver";
        public const string CHECKED_DRIVER_VERSION_NAME = "CheckedDriverVersion";
        public const string SHOW_CERTIFICATE_SELECTION_DIALOG_NAME = "ShowCertificateSelectionDialog";
        public const string IS_SYNC_STATUS_ENABLED_NAME = "EnableSyncStatus";
        /// <summary>
        /// Format patterns for the SyncStatus value names that GetEnumValues reads, one name per
        /// SyncIssueReason member. For a member named X the names are XDownload and XUpload.
        /// </summary>
        public const string SYNC_STATUS_DOWNLOAD_VALUE_PATTERN = "{0}Download";
        public const string SYNC_STATUS_UPLOAD_VALUE_PATTERN = "{0}Upload";

        /// <summary>
        /// Sync status values are read from these keys instead of the base keys; the constructor
        /// gives each one its own PathCache.
        /// </summary>
        private const string BASE_REGISTRY_MACHINE_SYNC_STATUS_PATH = @"HKEY_LOCAL_MACHINE\Software\Dordalor\1.0\SyncStatus";
        private const string BASE_REGISTRY_USER_SYNC_STATUS_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\SyncStatus";

        public const string CACHED_ITEMS_LIMIT_NAME = "CachedItemsLimit";
        public const string MAX_NON_PURGEABLE_ITEMS_IN_DB_NAME = "MaxNonPurgeableItemsInDb";
        public const string MAX_NUMBER_OF_FOLDER_ITEMS_REQUESTS_PER_SECOND_NAME = "MaxNumberOfFolderItemsRequestsPerSecond";
        public const string FILESYSTEM_DIAGNOSTICS_LOGGING_NAME = "FilesystemDiagnosticsLogging";

        public const string IS_RUNNING_ON_VDI_NAME = "RunningOnVDI";
        public const string CLEAR_CACHE_ON_LOGOFF_NAME = "ClearCacheOnLogoff";
        public const string VDI_DRIVE_CACHE_SIZE_NAME = "VdiDriveCacheSize";

        public const string DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME = "DisposedWebDriveCacheFolderPath";
        public const string DATABASE_EXCLUSIVE_LOCK_NAME = "DatabaseExclusiveLock";
        public const string IS_SYNC_DRIVE_FOR_ALL_DISABLED_NAME = "IsSyncDriveForAllDisabled";

        static readonly ILog log = LogManager.GetLogger(typeof (RegistrySettings));

        //Cache

        public static readonly TimeSpan CACHE_MAXIMUM_AGE = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Default lookup order for GetRegistryValue. Keys are read in this order and a later hit
        /// replaces an earlier one, so machine-level values win over user values.
        /// </summary>
        private static readonly ImmutableArray<string> BASE_REGISTRY_PATHS = ImmutableArray.Create(
            BASE_REGISTRY_USER_PATH,
            BASE_REGISTRY_MACHINE_PATH);

        /// <summary>
        /// Machine key first and user key last, so a user value overrides a machine value. Because
        /// the machine key comes first, a default generated on a miss is cached under the machine
        /// key.
        /// </summary>
        private static readonly ImmutableArray<string> BASE_REGISTRY_PATHS_REVERSED = BASE_REGISTRY_PATHS.Reverse().ToImmutableArray();
        /// <summary>
        /// User before machine, so a machine-level SyncStatus value overrides the user one when
        /// both exist.
        /// </summary>
        private static readonly ImmutableArray<string> BASE_REGISTRY_SYNC_STATUS_PATHS = ImmutableArray.Create(
            BASE_REGISTRY_USER_SYNC_STATUS_PATH,
            BASE_REGISTRY_MACHINE_SYNC_STATUS_PATH);

        /// <summary>
        /// Per-registry-key cache mapping value names to entries. In this class the values field is
        /// only changed by passing it by reference to ThreadEx.CopyModify.
        /// </summary>
        class PathCache
        {
            public Dictionary<string, CacheEntry> values = new Dictionary<string, CacheEntry>();
        }

        /// <summary>
        /// A cached value and its UTC expiry. The value may be null when a null default was cached;
        /// a live null entry is returned as-is, without touching the registry.
        /// </summary>
        class CacheEntry
        {
            public object value;
            public DateTime expires;
        }

        /// <summary>
        /// Null until Initialize runs. While it is null no cache entries are written, so every read
        /// goes to the registry.
        /// </summary>
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Guards the token methods, so the read, compare and delete in
        /// InvalidateStorageEndpointToken cannot interleave with another locked token call on this
        /// instance. Monitor locks are re-entrant, so nested token calls under the lock do not
        /// deadlock.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Keyed by absolute registry key path. GetRegistryValue and SetCacheEntry index it
        /// directly, so any path passed to them must be one registered in the constructor;
        /// otherwise the Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        readonly Dictionary<string, PathCache> cache = new Dictionary<string, PathCache>();

        /// <summary>
        /// Registers a PathCache for every key that cached reads or writes use: the two base keys,
        /// the two SyncStatus keys and the bandwidth limits key.
        /// </summary>
        public RegistrySettings()
        {
            foreach (string key in BASE_REGISTRY_PATHS)
                cache[key] = new PathCache();
            foreach (string key in BASE_REGISTRY_SYNC_STATUS_PATHS)
                cache[key] = new PathCache();
            cache[BANDWIDTH_LIMITS_PATH] = new PathCache();
        }

        public static string RegistryRootSyncPointFolderName
        {
            get { return ROOT_SYNC_POINT_FOLDER_NAME; }
        }


        #region IInitializable Members

        /// <summary>
        /// Besides enabling caching, the locator supplies the clock for cache expiry and the
        /// platform that DefaultSyncPointLocation falls back to.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        #endregion

        /// <summary>
        /// Stores or replaces the entry for key under one registry path. The change is passed as a
        /// delegate, together with the field by reference, so ThreadEx.CopyModify may replace the
        /// dictionary instance that later TryGetValue calls read.
        /// </summary>
        void SetCacheEntry(string path, string key, CacheEntry cacheEntry)
        {
            ThreadEx.CopyModify(
                ref cache[path].values,
                c => c[key] = cacheEntry);
        }

        /// <summary>
        /// Drops the name from every path's cache, not only the path it was deleted from, so the
        /// next read re-queries all keys. A same-named setting cached under another path, such as
        /// DriveCacheSize under the machine key, is evicted too.
        /// </summary>
        void RemoveCacheEntry(string key)
        {
            foreach (var cachePath in cache.Values)
            {
                ThreadEx.CopyModify(
                    ref cachePath.values, 
                    c => c.Remove(key));
            }
        }

        /// <summary>
        /// Resolves a setting in three stages: a fresh cache hit, then a registry read over every
        /// path, then the default. Example with the default order: user holds DWORD 5 and machine
        /// holds DWORD 7, so both are cached and 7 is returned, and for the next 30 seconds the
        /// cache lookup finds the machine entry last and again returns 7. convert runs only on
        /// registry data, never on the default, so the default must already have the type the
        /// caller casts to.
        /// </summary>
        object GetRegistryValue(string name, Func<object> generateDefaultValue = null, IEnumerable<string> baseRegistryPaths = null,
            Func<object, object> convert = null)
        {
            CacheEntry cacheEntry = null;
            baseRegistryPaths = baseRegistryPaths ?? BASE_REGISTRY_PATHS;
            // Keeps the last cached entry found, mirroring the registry precedence below. If that
            // last entry has expired, the whole lookup goes back to the registry even when an
            // earlier path's entry is still fresh.
            foreach (var path in baseRegistryPaths)
            {
                CacheEntry p;
                if (cache[path].values.TryGetValue(name, out p))
                {
                    cacheEntry = p;
                }
            }

            // An entry whose expiry equals the current time still counts as fresh.
            if (cacheEntry != null && serviceLocator.GetUtcNow() <= cacheEntry.expires)
            {
                return cacheEntry.value;
            }

            object value = null;
            // Every path is queried even after a hit, so a later path's value replaces an earlier
            // one. Each hit is cached under its own path, already converted.
            foreach (var path in baseRegistryPaths)
            {
                // With a null default, Registry.GetValue returns null both when the key is missing
                // and when the value is missing, so either case counts as not set.
                var itemValue = Registry_GetValue(path, name, null);
                if (itemValue != null)
                {
                    if (convert != null)
                        itemValue = convert(itemValue);
                    value = itemValue;
                    if (serviceLocator != null)
                    {
                        cacheEntry = new CacheEntry
                        {
                            value = itemValue,
                            expires =
                                serviceLocator.GetUtcNow() +
                                CACHE_MAXIMUM_AGE
                        };
                        SetCacheEntry(path, name, cacheEntry);
                    }
                }
            }
            if (value != null)
            {
                return value;
            }
            object defaultValue = null;
            // Reached only when no path holds the value. The default, possibly null, is cached
            // under the first path, so repeated misses during the next 30 seconds skip the
            // registry.
            if (generateDefaultValue != null)
                defaultValue = generateDefaultValue();
            if (serviceLocator != null)
            {
                cacheEntry = new CacheEntry
                {
                    value = defaultValue,
                    expires =
                        serviceLocator.GetUtcNow() +
                        CACHE_MAXIMUM_AGE
                };
                var key = name;
                SetCacheEntry(baseRegistryPaths.First(), key, cacheEntry);
            }

            return defaultValue;
        }

        /// <summary>
        /// Reads a DWORD or QWORD flag. Only an int 1 or a long 1 converts to true, so 0, 2, or the
        /// string "1" all read as false. The default, which may be null, is returned only when the
        /// value is absent from every path.
        /// </summary>
        bool? GetRegistryValueNullableBool(string name, bool? defaultValue = null, IEnumerable<string> baseRegistryPaths = null)
        {
            return GetRegistryValue(name, () => defaultValue,
                baseRegistryPaths, v => 1.Equals(v) || 1L.Equals(v)) as bool?;
        }

        /// <summary>
        /// The non-null default guarantees a result when the value is missing, which .Value needs.
        /// </summary>
        bool GetRegistryValueBool(string name, bool defaultValue = false, IEnumerable<string> baseRegistryPaths = null)
        {
            return GetRegistryValueNullableBool(name, defaultValue, baseRegistryPaths).Value;
        }


        /// <summary>
        /// Writes true as DWORD 1 and false as DWORD 0 under rootPath, which defaults to the user
        /// key. The cache keeps the bool itself, the same type GetRegistryValueNullableBool
        /// produces on a fresh read.
        /// </summary>
        void SetRegistryValueBool(string name, bool value, string rootPath = BASE_REGISTRY_USER_PATH)
        {
            SetRegistryValue(name, value, RegistryValueKind.DWord, b => b.Equals(true) ? 1 : 0, rootPath);
        }


        /// <summary>
        /// Returns the members of enum T whose registry value equals filterValue, using the member
        /// name, or the pattern applied to it, as the value name. As a lazy iterator it queries the
        /// registry only when enumerated, and again on each enumeration once cache entries expire.
        /// A non-enum T yields nothing.
        /// </summary>
        IEnumerable<T> GetEnumValues<T>(IEnumerable<string> registryPaths, int filterValue, string pattern = null) where T : IConvertible
        {
            if (!typeof(T).IsEnum)
            {
                yield break;
            }
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                var name = pattern == null ? value.ToString() : string.Format(pattern, value);
                // Uses boxed equality, so with filterValue 0 only a value that reads as int 0,
                // such as DWORD 0, matches; a QWORD 0 reads as long and does not. Missing values
                // default to false and are skipped.
                if ((bool)GetRegistryValue(name, () => false, registryPaths, obj => obj.Equals(filterValue)))
                {
                    yield return value;
                }
            }
        }

        /// <summary>
        /// Caches value before convert runs, so the cache holds the same type a getter's convert
        /// produces from raw data, such as a SyncPath or double rather than the stored string or
        /// QWORD. The cache entry is written before the registry write.
        /// </summary>
        void SetRegistryValue(string name, object value, RegistryValueKind kind, Func<object, object> convert = null, string rootPath = BASE_REGISTRY_USER_PATH)
        {
            if (serviceLocator != null)
            {
                var cacheEntry = new CacheEntry
                {
                    value = value,
                    expires =
                        serviceLocator.GetUtcNow() +
                        CACHE_MAXIMUM_AGE
                };
                SetCacheEntry(
                    rootPath,
                    name,
                    cacheEntry);
            }
            // With no convert, the value is written as given.
            convert = convert ?? NoOp;
            Registry_SetValue(rootPath, name, convert(value), kind);
        }

        object NoOp(object o)
        {
            return o;
        }

        /// <summary>
        /// True only when a token is stored and decrypts to a non-empty string. A token that fails
        /// to decrypt reads as null and so counts as not registered.
        /// </summary>
        public bool Registered
        {
            get { return !string.IsNullOrEmpty(MachineToken); }
        }

        public RegistrationMode DefaultRegistrationMode
        {
            get
            {
                // WizardMode is read with the user key taking precedence and a default of int 0.
                // Anything other than an int equal to REGISTRATION_MODE_SINGLE_SIGN_ON, including
                // a missing value, gives Standard.
                if (GetRegistryValue(DEFAULT_REGISTRATION_MODE_KEY, () => 0, BASE_REGISTRY_PATHS_REVERSED).Equals(REGISTRATION_MODE_SINGLE_SIGN_ON))
                {
                    return RegistrationMode.SSO;
                }
                return RegistrationMode.Standard;
            }
        }

        /// <summary>
        /// Always yields both modes in this order, whatever the registry holds.
        /// </summary>
        public IEnumerable<RegistrationMode> AvailableRegistrationModes
        {
            get
            {
                yield return RegistrationMode.Standard;
                yield return RegistrationMode.SSO;
            }
        }

        #region NSDTOModified

        public string Email
        {
            get
            {
                //don't use user profile because in win 8 it doesn't take into considiration machine level settings and does not only take into consideration manual user settings
                return GetRegistryValue(EMAIL_REGISTRY_NAME) as string;
            }
            set
            {
                // Null deletes the name from the user key only and clears its cache entries, so a
                // machine-level EmailAddress, if present, is what the next read returns.
                if (value == null)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EMAIL_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(EMAIL_REGISTRY_NAME, value, RegistryValueKind.String);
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
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, FIRST_NAME_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(FIRST_NAME_REGISTRY_NAME, value, RegistryValueKind.String);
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
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LAST_NAME_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(LAST_NAME_REGISTRY_NAME, value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Stored encrypted by LocalDataEncryptor as a string value. The cache holds the encrypted
        /// form, so the getter decrypts on every call, cache hits included.
        /// </summary>
        public string MachineToken
        {
            get
            {
                var strValue = GetRegistryValue(MACHINE_TOKEN_REGISTRY_NAME) as string;
                if (strValue == null) return null;
                try
                {
                    return LocalDataEncryptor.DecryptString(strValue);
                }
                catch
                {
                    // We'll eat the exception here since I don't want to leave the da 
                    // user in a place where re-login is impossible.
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_TOKEN_REGISTRY_NAME);
                    return;
                }
                // Only the encrypted string reaches the registry and the cache.
                var encryptedBytes = LocalDataEncryptor.EncryptString(value);
                SetRegistryValue(MACHINE_TOKEN_REGISTRY_NAME, encryptedBytes, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Decrypts the stored value for the endpoint's id. For endpoints with
        /// IsStorageAccessTokenSupported, the plaintext is treated as Base64 of UTF-8 JSON, and the
        /// Token of the deserialized RefreshTokenCacheEntry is returned; other endpoints get the
        /// decrypted string unchanged. A missing value, a decryption failure or a parse failure
        /// returns null, and a parse failure also logs a warning.
        /// </summary>
        public string GetStorageEndpointToken(StorageEndpoint storageEndpoint)
        {
            if (storageEndpoint == null)
            {
                throw new ArgumentNullException("storageEndpoint");
            }
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Getting token for {0}", storageEndpoint);
            }
            var jsonString = GetStorageEndpointToken(storageEndpoint.Id.ToString());
            if (jsonString == null)
            {
                return null;
            }
            string token;
            if (storageEndpoint.IsStorageAccessTokenSupported)
            {
                try
                {
                    // A JSON literal null deserializes to a null entry, which the null-conditional
                    // turns into a null token rather than an exception.
                    token = JsonConvert.DeserializeObject<RefreshTokenCacheEntry>(Encoding.UTF8.GetString(Convert.FromBase64String(jsonString)))?.Token;
                }
                catch (Exception ex)
                {
                    log.Warn(string.Format("Failed to parse token string from setting for {0}", storageEndpoint), ex);
                    token = null;
                }            
            }
            else
            {
                return jsonString;
            }
            return token;
        }

        /// <summary>
        /// Returns the decrypted stored string without JSON parsing, whatever the endpoint type.
        /// </summary>
        public string GetStorageEndpointToken_NoParse(StorageEndpoint storageEndpoint)
        {
            return GetStorageEndpointToken(storageEndpoint.Id.ToString());
        }

        /// <summary>
        /// Reads the registry directly under the lock, skipping the 30-second cache, so a token
        /// written or deleted elsewhere is seen at once. The value name is the endpoint Guid in
        /// string form.
        /// </summary>
        string GetStorageEndpointToken(string registryPropertyName)
        {
            lock (sync)
            {
                var strValue = Registry_GetValue(STORAGE_TOKENS_PATH, registryPropertyName, null) as string;
                if (strValue != null)
                {
                    try
                    {
                        return LocalDataEncryptor.DecryptString(strValue);
                    }
                    catch
                    {
                        // We'll eat the exception here since I don't want to leave the da 
                        // user in a place where re-login is impossible.
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A null token deletes the endpoint's value from the user token key. Any other token is
        /// encrypted and written directly, without updating the cache.
        /// </summary>
        public void SetStorageEndpointToken(StorageEndpoint storageEndpoint, string storageEndpointToken)
        {
            lock (sync)
            {
                if (storageEndpointToken != null)
                {
                    var encryptedString = LocalDataEncryptor.EncryptString(storageEndpointToken);
                    Registry_SetValue(STORAGE_TOKENS_PATH, storageEndpoint.Id.ToString(), encryptedString,
                        RegistryValueKind.String);
                }
                else
                {
                    Registry_DeleteValue(STORAGE_TOKENS_RELATIVE_PATH, storageEndpoint.Id.ToString());
                }
            }
        }

        /// <summary>
        /// Deletes the stored token only if it still matches the caller's, so a token replaced by a
        /// newer one in the meantime survives. The comparison uses the parsed token from
        /// GetStorageEndpointToken, not the stored JSON. If nothing is stored and null is passed,
        /// the two match and the method returns true.
        /// </summary>
        public bool InvalidateStorageEndpointToken(StorageEndpoint storageEndpoint, string storageEndpointToken)
        {
            lock (sync)
            {
                if (GetStorageEndpointToken(storageEndpoint) == storageEndpointToken)
                {
                    SetStorageEndpointToken(storageEndpoint, null);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Lists the endpoint ids that have a stored token by enumerating the value names under the
        /// user token key. Names that are not Guids are logged and skipped, and a missing key
        /// yields an empty list. The list is built under the lock and returned after it is
        /// released.
        /// </summary>
        public IEnumerable<Guid> StorageEndpointIdsWithTokens
        {
            get
            {
                var result = new List<Guid>();
                lock (sync)
                {
                    var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(STORAGE_TOKENS_RELATIVE_PATH);
                    if (key != null)
                    {
                        foreach (var valueName in key.GetValueNames())
                        {
                            Guid guid;
                            if (Guid.TryParse(valueName, out guid))
                            {
                                result.Add(guid);
                            }
                            else
                            {
                                log.WarnFormat("{0} is an invalid storage endpoint id", valueName);
                            }
                        }
                    }
                }
                return result;
            }
        }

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
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_FRIENDLY_NAME_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(MACHINE_FRIENDLY_NAME_REGISTRY_NAME, value,
                        RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Stored as a string. An empty, missing or unparsable value reads as Guid.Empty, because
        /// the parse exception is swallowed. The setter writes Guid.ToString(), the hyphenated
        /// 36-character form, so Guid.Empty is written rather than deleted.
        /// </summary>
        public Guid MachineId
        {
            get
            {
                var val = GetRegistryValue(MACHINE_ID_REGISTRY_NAME) as string;
                if (!String.IsNullOrEmpty(val))
                {
                    try
                    {
                        return new Guid(val);
                    }
                    catch (Exception)
                    {
                    }
                }
                return Guid.Empty;
            }
            set
            {
                SetRegistryValue(MACHINE_ID_REGISTRY_NAME, value.ToString(), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Accepts the value in any registry form: a QWORD as long, a DWORD widened from int, or
        /// text parsed with long.TryParse. For example, REG_SZ "5" gives 5, while "five" or a
        /// missing value gives 3.
        /// </summary>
        public long NumSuccessesToEnableKeepalive
        {
            get
            {
                object value = GetRegistryValue(NUM_SUCCESSES_TO_ENABLE_KEEPALIVE_NAME, () => Convert.ToInt64(3));
                if (value is long)
                {
                    return (long)value;
                }
                if (value is int)
                {
                    return Convert.ToInt64(value);
                }
                long result;
                if (!long.TryParse(value.ToString(), out result))
                {
                    result = 3;
                }
                return result;
            }
        }

        /// <summary>
        /// Here the user key overrides the machine key. A stored string becomes a SyncPath. When
        /// neither key has a value, the platform's hard-coded location is used and cached under the
        /// machine key; since convert does not run on defaults, that location must already be a
        /// SyncPath for the cast.
        /// </summary>
        public SyncPath DefaultSyncPointLocation
        {
            get
            {
                object genPath = GetRegistryValue(ROOT_SYNC_POINT_FOLDER_NAME,
                    () => serviceLocator.Platform.HardCodedSyncPointLocation,
                    BASE_REGISTRY_PATHS_REVERSED, str => new SyncPath(str as string));
                return (SyncPath) genPath;
            }
            set 
            {
                // Writes the string from CalculateOriginalPath to the user key, while the cache
                // keeps the SyncPath itself for the getter's cast.
                SetRegistryValue(ROOT_SYNC_POINT_FOLDER_NAME, value, RegistryValueKind.String,
                    _ => value.CalculateOriginalPath());
            }
        }

        /// <summary>
        /// The as long? test succeeds only for a boxed long, so only a QWORD yields a number; a
        /// DWORD or string reads as null.
        /// </summary>
        public long? DatabaseCacheSize
        {
            get
            {
                return GetRegistryValue(DATABASE_CACHE_SIZE_REGISTRY_NAME) as long?;
            }
        }

        /// <summary>
        /// Removes account, machine, port, logging, counter, badge and bandwidth values from the
        /// user key, plus every stored endpoint token, and evicts each name from the cache.
        /// Machine-key values are untouched and resurface on the next read of any setting that
        /// consults that key. Only the names listed below are removed.
        /// </summary>
        public void Reset()
        {
            // The id list is fully built before this loop starts, so deleting values during the
            // loop does not disturb the enumeration of the registry key.
            foreach (var id in StorageEndpointIdsWithTokens)
            {
                Registry_DeleteValue(STORAGE_TOKENS_RELATIVE_PATH, id.ToString());
            }
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EMAIL_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, FIRST_NAME_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LAST_NAME_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_TOKEN_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IS_BUSINESS_ACCOUNT_REGISTRY_NAME);

            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_ID_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MACHINE_FRIENDLY_NAME_REGISTRY_NAME);

            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DOWNLOAD_BANDWIDTH_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, UPLOAD_BANDWIDTH_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, UPLOAD_THROTTLE_REGISTRY_NAME);

            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, MY_WEBSITE_SUBDOMAIN_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SERVICE_SUBDOMAIN_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LOG_LEVEL_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SERVICE_PORT_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EVENT_PORT_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EVENT_URL_PREFIX_NAME);

            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LISTENER_PORT_REGISTRY_NAME);

            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, TOTAL_BYTES_DOWNLOADED_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, TOTAL_BYTES_UPLOADED_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, INSTALL_TYPE_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_INTERFACE_TYPES_REGISTRY_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, IN_USE_BADGE_POSITION_SIDE_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, HIDE_IN_USE_BADGE_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, ROOT_SYNC_POINT_FOLDER_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_CACHE_SIZE_NAME);
            Registry_DeleteValue(RELATIVE_REGISTRY_PATH, HIDE_SYNC_ERROR_NOTIFICATIONS_NAME);
            // Bandwidth values are deleted for every NetworkType name, matching the value names
            // the bandwidth methods build from the same templates.
            foreach (var networkTypeName in Enum.GetNames(typeof (NetworkType)))
            {
                Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, string.Format(DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, networkTypeName));
                Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, string.Format(UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, networkTypeName));
                Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, string.Format(PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE, networkTypeName));
            }
        }

        public string ServiceSubdomain
        {
            get
            {
                return GetRegistryValue(SERVICE_SUBDOMAIN_NAME) as string;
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
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LOG_LEVEL_NAME);
                }
                else
                {
                    SetRegistryValue(LOG_LEVEL_NAME, value, RegistryValueKind.String);
                }
            }
        }

        // This value will always be considered local
        // Thus it is stored in HKCU
        public bool LogToConsole
        {
            get
            {
                return GetRegistryValueBool(LOG_TO_CONSOLE_NAME);
            }
        }

        public string LogFileSize
        {
            get
            {
                return GetRegistryValue(LOG_FILE_SIZE_NAME) as string;
            }
        }

        public int? NumLogRollBackups
        {
            get
            {
                var val = GetRegistryValue(NUM_LOG_ROLL_BACKUPS_NAME);
                return val != null ? Convert.ToInt32(val) : (int?) null;
            }
        }

        public bool DebugShellPlugin
        {
            get
            {
                return GetRegistryValueBool(DEBUG_SHELL_PLUGIN_NAME);
            }
            set
            {
                SetRegistryValueBool(DEBUG_SHELL_PLUGIN_NAME, value);
            }
        }

        public bool DisableOSIntegration
        {
            get
            {
                // Presence alone decides: any stored value, even DWORD 0, reads as true. That is
                // why the setter deletes instead of writing 0, and a machine-level value keeps
                // this true after the user value is deleted.
                return GetRegistryValue(DISABLE_OS_INTEGRATION_NAME) != null;
            }
            set
            {
                if (value)
                {
                    SetRegistryValue(DISABLE_OS_INTEGRATION_NAME, 1,
                        RegistryValueKind.DWord);
                }
                else
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DISABLE_OS_INTEGRATION_NAME);
                }
            }
        }

        /// <summary>
        /// The direct cast needs a DWORD. A port of 0 means unset: the getter's default is 0, and
        /// the setter deletes rather than storing it.
        /// </summary>
        public int ServicePort
        {
            get
            {
                return (int) GetRegistryValue(SERVICE_PORT_REGISTRY_NAME, () => 0);
            }
            set
            {
                if (value == 0)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SERVICE_PORT_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(SERVICE_PORT_REGISTRY_NAME, value, RegistryValueKind.DWord);
                }
            }
        }

        public int EventPort
        {
            get
            {
                return (int) GetRegistryValue(EVENT_PORT_REGISTRY_NAME, () => 0);
            }
            set
            {
                if (value == 0)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, EVENT_PORT_REGISTRY_NAME);
                }
                else
                {
                    SetRegistryValue(EVENT_PORT_REGISTRY_NAME, value, RegistryValueKind.DWord);
                }
            }
        }

        public string EventUrlPrefix
        {
            get
            {
                var prefix = GetRegistryValue(EVENT_URL_PREFIX_NAME) as string;
                // Falls back to "syncp" when the value is missing or not a string; the cache keeps
                // the null, not the fallback.
                return prefix == null ? "syncp" : prefix;
            }
        }

        public bool ProxyForceUpdateDefaultWebProxy
        {
            get
            {
                var val = GetRegistryValue(PROXY_FORCE_UPDATE_DEFAULT_WEB_PROXY_NAME);
                if (val != null)
                {
                    try
                    {
                        // Convert.ToBoolean maps DWORD 0 to false and any other number to true,
                        // and parses "True" and "False" case-insensitively. Any other string
                        // throws, the exception is swallowed, and the result is true, as for a
                        // missing value.
                        return Convert.ToBoolean(val);
                    }
                    catch
                    {
                    }
                }
                return true;
            }
        }

        public int AutomationListenerPortNumber
        {
            get
            {
                // Reads and writes go straight through Registry_GetValue and Registry_SetValue
                // with no cache. A missing value under an existing key yields the 0 default, and
                // deletion uses the relative form of the same user key.
                return (int) Registry_GetValue(LISTENER_PORT_REGISTRY_PATH, LISTENER_PORT_REGISTRY_NAME, 0);
            }
            set
            {
                if (value == 0)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, LISTENER_PORT_REGISTRY_NAME);
                }
                else
                {
                    Registry_SetValue(LISTENER_PORT_REGISTRY_PATH, LISTENER_PORT_REGISTRY_NAME, value,
                        RegistryValueKind.DWord);
                }
            }
        }

        public bool IsBusinessAccount
        {
            get
            {
                // Only the user key is consulted; a machine-level value with this name is ignored.
                return GetRegistryValueBool(IS_BUSINESS_ACCOUNT_REGISTRY_NAME, baseRegistryPaths: new[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValueBool(IS_BUSINESS_ACCOUNT_REGISTRY_NAME, value);
            }
        }

        public string PluginHash
        {
            get
            {
                return GetRegistryValue(PLUGIN_HASH_NAME) as string;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, PLUGIN_HASH_NAME);
                }
                else
                {
                    SetRegistryValue(PLUGIN_HASH_NAME, value, RegistryValueKind.String);
                }
            }
        }

        public Guid ShellStorageProviderClsId
        {
            get
            {
                var strVal = GetRegistryValue(SHELL_STORAGE_PROVIDER_CLS_ID_NAME) as string;
                Guid guidVal;
                // TryParse returns false for a null or malformed string, so both read as
                // Guid.Empty, and setting Guid.Empty deletes the value.
                return Guid.TryParse(strVal, out guidVal) ? guidVal : Guid.Empty;
            }
            set
            {
                if (value == Guid.Empty)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, SHELL_STORAGE_PROVIDER_CLS_ID_NAME);
                }
                else
                {
                    SetRegistryValue(SHELL_STORAGE_PROVIDER_CLS_ID_NAME, value.ToString(), RegistryValueKind.String);
                }
            }
        }

        public string ProgramInstallDir
        {
            get
            {
                return GetRegistryValue(PROGRAM_DIRECTORY_LOCATION_NAME) as string;
            }
        }

        public Guid UserId
        {
            get
            {
                var val = GetRegistryValue(USER_ID_REGISTRY_NAME) as string;
                if (!String.IsNullOrEmpty(val))
                {
                    try
                    {
                        return new Guid(val);
                    }
                    catch (Exception)
                    {
                    }
                }
                return Guid.Empty;
            }
            set
            {
                SetRegistryValue(USER_ID_REGISTRY_NAME, value.ToString(), RegistryValueKind.String);
            }
        }

        public InstallType InstallationType
        {
            get
            {
                // The object is unboxed directly to InstallType, which C# allows when the boxed
                // value has the enum's underlying type. The default is already boxed as
                // InstallType, so the cast also succeeds on a missing value.
                return (InstallType) GetRegistryValue(INSTALL_TYPE_NAME, () => default(InstallType));
            }
            set
            {
                SetRegistryValue(INSTALL_TYPE_NAME, value, RegistryValueKind.DWord);
            }
        }

        public bool AllowExternalDrives
        {
            get
            {
                return GetRegistryValueBool(ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME, baseRegistryPaths: new[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValueBool(ALLOW_EXTERNAL_DRIVES_REGISTRY_NAME, value);
            }
        }

        public string DriveInterfaceTypes
        {
            get
            {
                // A missing value reads as an empty string rather than null.
                return GetRegistryValue(DRIVE_INTERFACE_TYPES_REGISTRY_NAME, () => string.Empty) as string;
            }
            set
            {
                SetRegistryValue(DRIVE_INTERFACE_TYPES_REGISTRY_NAME, (string) value, RegistryValueKind.String);
            }
        }

        public bool UnlinkInitiated
        {
            get
            {
                return GetRegistryValueBool(UNLINK_INITIATED_FLAG);
            }
            set
            {
                SetRegistryValueBool(UNLINK_INITIATED_FLAG, value);
            }
        }

        public int FileSystemScanIntervalDurationInSeconds
        {
            get
            {
                // 0 is what a missing value yields; the cast expects a DWORD.
                return (int) GetRegistryValue(FILE_SYSTEM_SCAN_INTERVAL_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(FILE_SYSTEM_SCAN_INTERVAL_NAME, value, RegistryValueKind.DWord);
            }
        }

        public int RedisplaySyncErrorNotificationDurationInSeconds
        {
            get
            {
                return (int) GetRegistryValue(REDISPLAY_SYNC_ERROR_NOTIFICATION_DURATION_IN_SECONDS_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(REDISPLAY_SYNC_ERROR_NOTIFICATION_DURATION_IN_SECONDS_NAME, value, RegistryValueKind.DWord);
            }
        }

        public int DiskFullRetryDuration
        {
            get
            {
                // The default is the DownloadController constant's TotalSeconds, truncated to
                // whole seconds; a stored DWORD overrides it.
                return (int)GetRegistryValue(DISK_FULL_RETRY_DURATION_NAME, () => (int)DownloadController.DISKFULL_WAIT_BEFORE_FETCHING_DOWNLOAD_LIST.TotalSeconds);
            }
            set
            {
                SetRegistryValue(DISK_FULL_RETRY_DURATION_NAME, value, RegistryValueKind.DWord);
            }
        }

        public long MinFreeDiskSpaceReqForDownload
        {
            get
            {
                // Convert.ToInt64 accepts a DWORD, a QWORD or a numeric string. A missing value
                // gives the default of 500 * 1024 = 512000. The setter always writes a QWORD.
                return Convert.ToInt64(GetRegistryValue(MIN_DISK_SPACE_REQ_NAME, () => (long)500 * 1024));
            }
            set
            {
                SetRegistryValue(MIN_DISK_SPACE_REQ_NAME, value, RegistryValueKind.QWord);
            }
        }

        public bool HideSyncErrorNotifications
        {
            get
            {
                return GetRegistryValueBool(HIDE_SYNC_ERROR_NOTIFICATIONS_NAME);
            }
            set
            {
                SetRegistryValueBool(HIDE_SYNC_ERROR_NOTIFICATIONS_NAME, value);
            }
        }

        public bool HideInUseBadge
        {
            get
            {
                return GetRegistryValueBool(HIDE_IN_USE_BADGE_NAME);
            }
            set
            {
                SetRegistryValueBool(HIDE_IN_USE_BADGE_NAME, value);
            }
        }

        public bool DisableInUseNotifications
        {
            get
            {
                return GetRegistryValueBool(DISABLE_IN_USE_NOTIFICATIONS_NAME);
            }
            set
            {
                SetRegistryValueBool(DISABLE_IN_USE_NOTIFICATIONS_NAME, value);
            }
        }

        public bool HideOpenInOfficeOnlineLinkInAppTab
        {
            get
            {
                return GetRegistryValueBool(HIDE_OPEN_IN_OFFICE_ONLINE_LINK_IN_APPTAB_NAME);
            }
            set
            {
                 SetRegistryValueBool(HIDE_OPEN_IN_OFFICE_ONLINE_LINK_IN_APPTAB_NAME, value);
            }
        }

        public int MaxDelayOnDownloadErrorInSeconds
        {
            get
            {
                return (int) GetRegistryValue(MAX_DELAY_ON_DOWNLOAD_ERROR_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(MAX_DELAY_ON_DOWNLOAD_ERROR_NAME, value, RegistryValueKind.DWord);
            }
        }

        public IEnumerable<string> FoldersToMap
        {
            get
            {
                // Only the user key is read. The string is split on the delimiter with empty
                // entries dropped but no trimming, so "A;;B;" gives A and B, while "A; B" gives A
                // and " B".
                var foldersString = (string)GetRegistryValue(FOLDERS_TO_MAP_NAME, () => string.Empty, new[] { BASE_REGISTRY_USER_PATH });
                return foldersString.Split(new[] { FOLDERS_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public bool AllowUserToUnmap
        {
            get
            {
                // User key only; false unless a 1 is stored there.
                return GetRegistryValueBool(ALLOW_USER_TO_UNMAP_NAME, baseRegistryPaths: new[] {BASE_REGISTRY_USER_PATH });
            }
        }

        public IEnumerable<string> FoldersMappedPreviously
        {
            get
            {
                var foldersString = (string)GetRegistryValue(FOLDERS_MAPPED_PREVIOUSLY_NAME, () => string.Empty, new[] { BASE_REGISTRY_USER_PATH });
                return foldersString.Split(new[] {FOLDERS_DELIMITER}, StringSplitOptions.RemoveEmptyEntries);
            }
            set
            {
                if (value == null)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, FOLDERS_MAPPED_PREVIOUSLY_NAME);
                    return;
                }
                // Joined with the same delimiter, so an empty sequence stores an empty string,
                // which reads back as no folders.
                SetRegistryValue(FOLDERS_MAPPED_PREVIOUSLY_NAME, string.Join(FOLDERS_DELIMITER.ToString(), value), RegistryValueKind.String);
            }
        }

        public IEnumerable<string> FoldersToExclude
        {
            get
            {
                // Only the machine key is read, and the value may be a multi-string or a single
                // string. Each non-empty element is split on the delimiter and each piece trimmed,
                // so a multi-string of "a; b", "" and "c" yields a, b and c. Evaluation is lazy,
                // so the registry is queried on enumeration.
                var data = GetRegistryValue(FOLDERS_TO_EXCLUDE_NAME, () => (new string[0]), new[] { BASE_REGISTRY_MACHINE_PATH });
                // A multi-string arrives as string[]; any other value, such as a plain string or a
                // number, is wrapped into a one-element array through ToString.
                var stringData = data as string[] ?? new[] { data?.ToString() };
                foreach (var rawValue in stringData.Where(ex => !string.IsNullOrEmpty(ex)))
                {
                    foreach (var value in rawValue.Split(new[] { FOLDERS_DELIMITER }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        yield return value.Trim();
                    }
                }
            }
        }

        public int MaxDelayForGettingDownloadListInSeconds
        {
            get
            {
                return (int) GetRegistryValue(MAX_DELAY_FOR_GETTING_DOWNLOAD_LIST_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(MAX_DELAY_FOR_GETTING_DOWNLOAD_LIST_NAME, value, RegistryValueKind.DWord);
            }
        }

        public int MaxDelayOnUploadErrorInSeconds
        {
            get
            {
                return (int) GetRegistryValue(MAX_DELAY_ON_UPLOAD_ERROR_NAME, () => 0);
            }
            set
            {
                SetRegistryValue(MAX_DELAY_ON_UPLOAD_ERROR_NAME, value, RegistryValueKind.DWord);
            }
        }

        public bool AddedShortcutToDordalorFolder
        {
            get
            {
                return GetRegistryValueBool(ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME, baseRegistryPaths: new[] {BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValueBool(ADDED_SHORTCUT_TO_DORDALOR_FOLDER_NAME, value);
            }
        }

        public double InUseBadgePositionOffsetRatio
        {
            get
            {
                // The double is stored as its raw 64-bit IEEE 754 bit pattern in a QWORD under the
                // user key. The default 0.5 corresponds to 0x3FE0000000000000, and the value is
                // converted back bit for bit on read, so it round-trips exactly.
                return (double)GetRegistryValue(
                    IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME,
                    () => 0.5,
                    new[] { BASE_REGISTRY_USER_PATH }, 
                    int64RegValue => BitConverter.Int64BitsToDouble((long)int64RegValue));
            }
            set
            {
                SetRegistryValue(
                    IN_USE_BADGE_POSITION_OFFSET_RATIO_NAME, 
                    value, 
                    RegistryValueKind.QWord,
                    doubleValue => BitConverter.DoubleToInt64Bits((double)doubleValue),
                    BASE_REGISTRY_USER_PATH);
            }
        }

        public int InUseBadgePositionSide
        {
            get
            {
                return (int)GetRegistryValue(
                    IN_USE_BADGE_POSITION_SIDE_NAME, 
                    () => 0, 
                    new[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                SetRegistryValue(
                    IN_USE_BADGE_POSITION_SIDE_NAME, 
                    value, 
                    RegistryValueKind.DWord, 
                    null,
                    BASE_REGISTRY_USER_PATH);
            }
        }

        public string ThriftKey
        {
            get
            {
                // Encrypted the same way as MachineToken: the cache holds the encrypted string,
                // and each read decrypts it again, returning null when decryption fails.
                var strValue = GetRegistryValue(THRIFT_KEY_NAME) as string;
                if (strValue == null) return null;
                try
                {
                    return LocalDataEncryptor.DecryptString(strValue);
                }
                catch
                {
                    // We'll eat the exception here since I don't want to leave the da 
                    // user in a place where re-login is impossible.
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, THRIFT_KEY_NAME);
                    return;
                }
                var encryptedBytes = LocalDataEncryptor.EncryptString(value);
                SetRegistryValue(THRIFT_KEY_NAME, encryptedBytes, RegistryValueKind.String);
            }
        }

        public bool AllowUserToChangeMapLocation
        {
            get
            {
                // Read only from the machine key. True when missing; any stored value other than 1
                // turns it false.
                return GetRegistryValueBool(ALLOW_USER_TO_CHANGE_MAP_LOCATION_NAME, true, new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }
        #endregion

        public bool IsDriveEnabled
        {
            get
            {
                // Defaults to true when missing from both keys, but any stored value other than 1,
                // even 2, reads as false.
                return GetRegistryValueBool(IS_DRIVE_ENABLED_NAME, true);
            }
            set
            {
                SetRegistryValueBool(IS_DRIVE_ENABLED_NAME, value);
            }
        }

        public SyncPath DefaultDrivePath
        {
            get
            {
                // The DriveLetter value is a bare letter that gets a colon appended, so "X"
                // becomes the SyncPath "X:". With no default generator, a missing value returns
                // null.
                return (SyncPath) GetRegistryValue(DRIVE_LETTER_NAME, null, null, l =>
                {
                    if (l == null)
                    {
                        return null;
                    }
                    return new SyncPath(l + @":");
                });
            }
        }

        public SyncPath ActualUsedDrivePath
        {
            get
            {
                return (SyncPath) GetRegistryValue(LAST_USED_DRIVE_LETTER_NAME, null, null, l =>
                {
                    if (l == null)
                    {
                        return null;
                    }
                    return new SyncPath(l + @":");
                });
            }
            set
            {
                // Accepts only a root path of two characters, such as "X:", and stores just its
                // first character, "X", in the user key. A path with a parent, or a name of any
                // other length, throws InvalidOperationException.
                SetRegistryValue(LAST_USED_DRIVE_LETTER_NAME, value, RegistryValueKind.String, syncPathObj =>
                {
                    var syncPath = ((SyncPath) syncPathObj);
                    if (syncPath.ParentSyncPath != null)
                    {
                        throw new InvalidOperationException("The drive can only map to a drive letter, not a path");
                    }
                    if (syncPath.OriginalName.Length != 2)
                    {
                        throw new InvalidOperationException("The drive can only map to a drive letter, not a path");
                    }
                    return syncPath.OriginalName.Substring(0, 1);
                }, BASE_REGISTRY_USER_PATH);
            }
        }

        public int? DriveCacheSize
        {
            get
            {
                // User key only; the DWORD is unboxed to int?, and a missing value gives null. The
                // machine-level value with the same name is read separately by
                // ProvidedDriveCacheSizeInGigabytes.
                return (int?) GetRegistryValue(DRIVE_CACHE_SIZE_NAME, () => null, new[] { BASE_REGISTRY_USER_PATH });
            }
            set
            {
                if (value == null)
                {
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_CACHE_SIZE_NAME);
                }
                else
                {
                    SetRegistryValue(DRIVE_CACHE_SIZE_NAME, value.Value, RegistryValueKind.DWord);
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
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, DRIVE_LOG_LEVEL_NAME);
                    return;
                }
                SetRegistryValue(DRIVE_LOG_LEVEL_NAME, value, RegistryValueKind.String);
            }
        }

        public int DriveLogFileSize
        {
            get
            {
                return (int) GetRegistryValue(DRIVE_LOG_SIZE_NAME, () => DRIVE_LOG_SIZE_DEFAULT);
            }
            set
            {
                SetRegistryValue(DRIVE_LOG_SIZE_NAME, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Read only from the machine key; a user-level value with this name is ignored, and a
        /// missing value gives false.
        /// </summary>
        public bool DisableLocalSyncPointMapping
        {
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
                // Machine key only. The stored int, or the default 0, is unboxed straight to
                // CacheSizeRestrictionMode, with no range check on the number.
                return (CacheSizeRestrictionMode)GetRegistryValue(SYNC_DRIVE_CACHE_SIZE_CONTROL, () => 0,
                    new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }

        public int ProvidedDriveCacheSizeInGigabytes
        {
            get
            {
                var defaultCacheSize = 3;
                // Same value name as DriveCacheSize but read from the machine key, giving 3 when
                // missing there. The two are cached under different paths and do not shadow each
                // other.
                return (int)GetRegistryValue(DRIVE_CACHE_SIZE_NAME, () => defaultCacheSize, new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }

        public bool AreGlobalExclusionsUsed
        {
            get
            {
                return GetRegistryValueBool(ARE_GLOBAL_EXCLUSIONS_USED_NAME);
            }
            set
            {
                SetRegistryValueBool(ARE_GLOBAL_EXCLUSIONS_USED_NAME, value);
            }
        }

        public bool IsFavoritesEnabled
        {
            get 
            { 
                return GetRegistryValueBool(IS_FAVORITES_ENABLED_NAME, true); 
            }
        }

        public bool IsSyncStatusEnabled
        {
            get 
            { 
                return GetRegistryValueBool(IS_SYNC_STATUS_ENABLED_NAME); 
            }
        }

        /// <summary>
        /// Yields the SyncIssueReason members whose XDownload value under a SyncStatus key reads as
        /// DWORD 0. Any other stored value, or a missing one, leaves the member out.
        /// </summary>
        public IEnumerable<SyncIssueReason> ExcludedSyncStatusDownloadIssueTypes
        {
            get
            {   // We make the call once because KeyName would go after User first.
                // So if single name for machine is specified it could eclipse value in User
                return GetEnumValues<SyncIssueReason>(BASE_REGISTRY_SYNC_STATUS_PATHS, 0, SYNC_STATUS_DOWNLOAD_VALUE_PATTERN);
            }
        }

        public IEnumerable<SyncIssueReason> ExcludedSyncStatusUploadIssueTypes
        {
            get
            {   // We make the call once because KeyName would go after User first.
                // So if single name for machine is specified it could eclipse value in User
                return GetEnumValues<SyncIssueReason>(BASE_REGISTRY_SYNC_STATUS_PATHS, 0, SYNC_STATUS_UPLOAD_VALUE_PATTERN);
            }
        }

        public bool ShowCertificateSelectionDialog
        {
            get
            {
                return GetRegistryValueBool(SHOW_CERTIFICATE_SELECTION_DIALOG_NAME);
            }
        }

        public int? EnableFilterCallBack
        {
            get
            {
                // A missing value gives null; a DWORD gives its number.
                return (int?) GetRegistryValue(ENABLE_FILTER_CALL_BACK_NAME);
            }
        }

        public bool RunWithDifferentDriver
        {
            get
            {
                return GetRegistryValueBool(RUN_WITH_DIFFERENT_DRIVER_NAME);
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
                    Registry_DeleteValue(RELATIVE_REGISTRY_PATH, CHECKED_DRIVER_VERSION_NAME);
                }
                else
                {
                    SetRegistryValue(CHECKED_DRIVER_VERSION_NAME, value, RegistryValueKind.String);
                }
            }
        }

        public bool FilesystemDiagnosticsLogging 
        {
            get
            {
                return GetRegistryValueBool(FILESYSTEM_DIAGNOSTICS_LOGGING_NAME);
            }
        }

        public bool IsRunningOnVDI
        {
            get
            {
                // Machine key only; false unless a 1 is stored there.
                return GetRegistryValueBool(IS_RUNNING_ON_VDI_NAME, baseRegistryPaths: new[] {BASE_REGISTRY_MACHINE_PATH});
            }
        }

        public bool ClearCacheOnLogoff
        {
            get
            {
                return GetRegistryValueBool(CLEAR_CACHE_ON_LOGOFF_NAME, baseRegistryPaths: new[] {BASE_REGISTRY_MACHINE_PATH});
            }
        }

        public int? VdiDriveCacheSizeInKilobytes
        {
            get
            {
                // Machine key only, with no default, so a missing value gives null.
                return (int?)GetRegistryValue(VDI_DRIVE_CACHE_SIZE_NAME, null, new[] { BASE_REGISTRY_MACHINE_PATH });
            }
        }

        public int? CachedItemsLimit
        {
            get
            {
                // The as int? test yields a number only for a DWORD; a QWORD, a string or a
                // missing value reads as null.
                return GetRegistryValue(CACHED_ITEMS_LIMIT_NAME) as int?;
            }
        }

        public int? MaxNonPurgeableItemsInDb
        {
            get
            {
                return GetRegistryValue(MAX_NON_PURGEABLE_ITEMS_IN_DB_NAME) as int?;
            }
        }

        public int? MaxNumberOfFolderItemsRequestsPerSecond
        {
            get
            {
                return GetRegistryValue(MAX_NUMBER_OF_FOLDER_ITEMS_REQUESTS_PER_SECOND_NAME) as int?;
            }
        }

        public string DisposedWebDriveCacheFolderPath
        {
            get
            {
                return GetRegistryValue(DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME) as string;
            }
            set
            {
                SetRegistryValue(DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME, value, RegistryValueKind.String);
            }
        }

        public bool DatabaseExclusiveLock
        {
            get
            {
                // Defaults to true when missing; any stored value other than 1 reads as false.
                return GetRegistryValueBool(DATABASE_EXCLUSIVE_LOCK_NAME, true);
            }
        }

        #region Bandwidth

        private const string BANDWIDTH_LIMITS_NAME = "BandwidthLimits";
        /// <summary>
        /// Absolute key for all bandwidth values, registered in the cache by the constructor; its
        /// relative form is used for deletions under HKEY_CURRENT_USER.
        /// </summary>
        public const string BANDWIDTH_LIMITS_PATH = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\BandwidthLimits";
        public const string BANDWIDTH_LIMITS_RELATIVE_PATH = @"Software\Dordalor\1.0\BandwidthLimits";

        /// <summary>
        /// Value names are built by formatting a NetworkType into these templates, so each enum
        /// member's name is part of the stored value name.
        /// </summary>
        public const string DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE = "{0}DownloadBandwidth";
        public const string UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE = "{0}UploadBandwidth";
        public const string PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE = "PauseOn{0}";

        /// <summary>
        /// Rates are kept per NetworkType; the download and upload pairs differ only in the
        /// template used to build the value name.
        /// </summary>
        public double GetDownloadBytesPerSecond(NetworkType type)
        {
            var key = string.Format(DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            return GetBandwidthRateInBytesPerSecond(key);
        }

        public void SetDownloadBytesPerSecond(NetworkType type, double rate)
        {
            var key = string.Format(DOWNLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            SetBandwidthRateInBytesPerSecond(key, rate);
        }

        public double GetUploadBytesPerSecond(NetworkType type)
        {
            var key = string.Format(UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            return GetBandwidthRateInBytesPerSecond(key);
        }

        public void SetUploadBytesPerSecond(NetworkType type, double rate)
        {
            var key = string.Format(UPLOAD_BYTES_PER_SECOND_KEY_TEMPLATE, type);
            SetBandwidthRateInBytesPerSecond(key, rate);
        }

        /// <summary>
        /// NetworkType.Unknown is never paused. For other types, a stored 1 under the bandwidth key
        /// means pause, and anything else or a missing value means not paused.
        /// </summary>
        public bool GetPauseOnNetworkType(NetworkType type)
        {
            // We can't pause on Unknown
            if (type == NetworkType.Unknown)
            {
                return false;
            }
            var key = string.Format(PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE, type);
            return GetRegistryValueBool(key, false, new[] { BANDWIDTH_LIMITS_PATH });
        }

        public void SetPauseOnNetworkType(NetworkType type, bool shouldPause)
        {
            // We can't pause on Unknown
            if (type == NetworkType.Unknown)
            {
                return;
            }
            var key = string.Format(PAUSE_ON_NETWORK_TYPE_KEY_TEMPLATE, type);
            if (shouldPause)
            {
                // Pausing writes DWORD 1; unpausing deletes the value rather than writing 0, which
                // reads the same.
                SetRegistryValueBool(key, true, BANDWIDTH_LIMITS_PATH);
            }
            else
            {
                Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, key);
            }
        }

        double GetBandwidthRateInBytesPerSecond(string bandwidthRateKey)
        {
            return (double)GetRegistryValue(bandwidthRateKey, () => double.PositiveInfinity, new[] { BANDWIDTH_LIMITS_PATH }, obj => Convert.ToDouble(obj));
        }

        /// <summary>
        /// Infinity, and anything at or below double.Epsilon, including 0 and negative rates,
        /// deletes the value, so those all read back as positive infinity. NaN fails both
        /// comparisons and takes the write path. Other rates go to the bandwidth key with QWORD
        /// kind, while the cache holds the double.
        /// </summary>
        void SetBandwidthRateInBytesPerSecond(string bandwidthRateKey, double rate)
        {
            // Note: According to MSDN, If the input is NaN, then the input is returned unchanged.
            // http://msdn.microsoft.com/en-us/library/wtk6eska.aspx
            if (rate >= double.PositiveInfinity || rate <= double.Epsilon)
            {
                Registry_DeleteValue(BANDWIDTH_LIMITS_RELATIVE_PATH, bandwidthRateKey);
            }
            else
            {
                SetRegistryValue(bandwidthRateKey, rate, RegistryValueKind.QWord, _ => rate, BANDWIDTH_LIMITS_PATH);
            }
        }

        #endregion

        /// <summary>
        /// Virtual, so a subclass can redirect every read that goes through it. Registry.GetValue
        /// takes an absolute key name that includes the hive.
        /// </summary>
        public virtual object Registry_GetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Virtual counterpart for writes; Registry.SetValue creates the key if it does not exist
        /// yet.
        /// </summary>
        public virtual void Registry_SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            Microsoft.Win32.Registry.SetValue(keyName, valueName, value, valueKind);
        }

        /// <summary>
        /// Deletes from HKEY_CURRENT_USER only, then evicts the name from every path's cache, so
        /// the next read sees whatever remains, such as a machine-level value.
        /// </summary>
        public void Registry_DeleteValue(string relativeRegistryPath, string valueName)
        {
            DeleteRegistryValueInt(relativeRegistryPath, valueName);
            RemoveCacheEntry(valueName);
        }

        protected internal virtual void DeleteRegistryValueInt(string relativeRegistryPath, string valueName)
        {
            // A missing subkey makes OpenSubKey return null, and the null-conditional skips the
            // call. DeleteValue with false does not throw when the value is absent, so deleting an
            // unset setting does nothing.
            Microsoft.Win32.Registry.CurrentUser.OpenSubKey(relativeRegistryPath, true)?.DeleteValue(valueName, false);
        }
    }
}
