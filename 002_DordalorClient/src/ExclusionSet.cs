/*
 * Builds this platform's built-in exclusion rules and classifies the drive behind a sync path.
 * ExclusionSet yields, in a fixed order, exclusions for application data folders, known reparse
 * points, two file name patterns and the user profile. ExternalMappedDriveChecker needs Initialize
 * before any check. It then combines the System.IO drive type, a WMI walk from logical disk to
 * partition to physical drive, and a registry pattern of interface types that forces a drive to
 * count as fixed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
namespace Dordalor.Client
{
    public class ExclusionSet : ExclusionSetBase
    {
        /// <summary>
        /// Each exclusion takes its id from GenerateNextBuiltInExclusionId as it is yielded. Ids
        /// therefore follow yield order, and reordering these steps changes which id each exclusion
        /// gets. Enumerating the sequence again calls the generator again.
        /// </summary>
        protected override IEnumerable<Exclusion> ConstructPlatformSpecificBuiltInExclusions()
        {
            // With AppData syncing enabled, only the client's own storage path is excluded;
            // otherwise the user's application data folders are excluded.
            if (this.serviceLocator.Settings.RegistrySettings.IsAppDataFolderSyncingEnabled)
            {
                
                yield return new DirectoryExclusion(serviceLocator,
                GenerateNextBuiltInExclusionId(),
                true,
                this.serviceLocator.Paths.UserStoragePath);
            }
            else
            {
                string localApplicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                string applicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                string localApplicationDataParent = Path.GetDirectoryName(localApplicationDataPath);//"C:\Users\<USER>\AppData\Local"
                string applicationDataParent = Path.GetDirectoryName(applicationDataPath);//"C:\Users\<USER>\AppData\Roaming"
                // This is an ordinal, case-sensitive string comparison. For example,
                // C:\Users\a\AppData\Local and C:\Users\a\AppData\Roaming share the parent
                // C:\Users\a\AppData, so that one folder is excluded. If the parents differ at
                // all, including in letter case, both folders are excluded separately below.
                if (object.Equals(localApplicationDataParent, applicationDataParent))
                {
                    //If both local and roaming have the same parent directory, exclude that instead 
                    yield return new DirectoryExclusion(serviceLocator,
                                                        GenerateNextBuiltInExclusionId(),
                                                        true,
                                                        applicationDataParent);
                }
                else
                {
                    log.Warn(nameof(ConstructPlatformSpecificBuiltInExclusions) + ":Ignoring \"" + localApplicationDataPath + "\" and \"" + applicationDataPath);
                    yield return new DirectoryExclusion(serviceLocator,
                                                        GenerateNextBuiltInExclusionId(),
                                                        true,
                                                        localApplicationDataPath);
                    yield return new DirectoryExclusion(serviceLocator,
                                                        GenerateNextBuiltInExclusionId(),
                                                        true,
                                                        applicationDataPath);
                }
            }

            // Adds one directory exclusion for each entry in the verifier's known reparse point
            // list.
            foreach(string s in ReparsePointVerifier.knownReparsePoints)
            {
                yield return new DirectoryExclusion(serviceLocator,
                                                    GenerateNextBuiltInExclusionId(),
                                                    true,
                                                    s);
            }

            // The pattern is built from the platform separator and ".*", giving "\.*" on Windows.
            yield return new FileNameExclusion(serviceLocator,
                                             GenerateNextBuiltInExclusionId(),
                                             true,
                                             Path.DirectorySeparatorChar + ".*",
                                             true,
                                             true);

            yield return new FileNameExclusion(serviceLocator,
                                             GenerateNextBuiltInExclusionId(),
                                             true,
                                             @"~*.*",
                                             true,
                                             false);

            // The profile root, for example C:\Users\a, is passed to NTUserExclusion as a
            // SyncPath.
            string directoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            yield return new NTUserExclusion(serviceLocator,
                                        GenerateNextBuiltInExclusionId(),
                                        new SyncPath(directoryPath));
        }
    }

    /// <summary>
    /// Classifies a path's drive as Fixed, External, Removable, Network, UNCPath or Unknown.
    /// </summary>
    public class ExternalMappedDriveChecker : IExternalMappedDriveChecker, IInitializable
    {
        /// <summary>
        /// For removable media, interface names from WMI are matched to these members by name,
        /// case-insensitively; a failed parse leaves unknown.
        /// </summary>
        protected enum ExternalInterfaceTypes
        {
            unknown = 0,
            usb = 1,
            scsi = 2,
            esata = 3,
            fw = 1394
        }
        /// <summary>
        /// Used the same way as the external list, but for media whose type reads as fixed.
        /// </summary>
        protected enum FixedInterfaceTypes
        {
            unknown = 0,
            ide = 1,
            scsi = 2,
            sata = 3
        }
        /// <summary>
        /// CheckDriveType reads this first, so Initialize must run before any check.
        /// </summary>
        private ISettings settings;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ExternalMappedDriveChecker));
        /// <summary>
        /// GetMediaInfo fills this with a drive letter and colon such as C:.
        /// </summary>
        private const string MANAGEMENT_OBJECT_SEARCH_QUERY = "SELECT * FROM Win32_LogicalDisk WHERE DeviceID='{0}'";
        private const string DISK_PARTITION_QUERY = "Win32_DiskPartition";
        private const string DISK_DRIVE_QUERY = "Win32_DiskDrive";
        private const string INTERFACE_TYPE = "InterfaceType";
        private const string MEDIA_TYPE = "MediaType";
        private const string PNP_DEVICE_ID = "PNPDeviceID";
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.settings = serviceLocator.Settings.RegistrySettings;
        }

        /// <summary>
        /// Decisions run in this order: the AllowExternalDrives setting wins outright, then empty
        /// paths, then paths without a drive letter, then the System.IO classification. Fixed and
        /// Unknown results are re-examined through WMI.
        /// </summary>
        public DriveTypes CheckDriveType(SyncPath syncPath)
        {
            if (settings.AllowExternalDrives)
            {
                log.Info($"Allowing access to path: {syncPath}.");
                return DriveTypes.Fixed;
            }

            string path = syncPath.CalculateOriginalPath();
            if (path.Length == 0)
            {
                return DriveTypes.Unknown;
            }

            // A leading separator, as in \\server\share, or an unrooted path is treated as a
            // network share, unless the interface setting matches "network".
            if (path[0] == System.IO.Path.DirectorySeparatorChar ||
                !System.IO.Path.IsPathRooted(syncPath.CalculateOriginalPath()))
            {
                if (RegistrySettingsInterfaceOverride("network").Success)
                {
                    log.InfoFormat($"Overriding registry settings for UNC network path {path}");
                    return DriveTypes.Fixed;
                }
                //Absence of drive and leading slash implies network
                return DriveTypes.UNCPath;
            }

            // For example, a path whose DriveInfo type is Removable comes back as Removable
            // without WMI, while Fixed goes on to CheckAPIDriveTypeFixed. A Fixed produced by the
            // registry override inside CheckIODriveType is re-examined the same way.
            var driveType = CheckIODriveType(path);

            //FIXED types might be misdetected, so we double check it.  And Unknown type means we
            //need to look further.
            switch (driveType)
            {
                case DriveTypes.Fixed:
                case DriveTypes.Unknown:
                    // The WMI check can turn a Fixed result into External or Unknown.
                    return CheckAPIDriveTypeFixed(path);
                default:
                    return driveType;
            }
        }

        //Virtual for testing purposes
        protected virtual System.IO.DriveType GetDriveType(string path)
        {
            // Uses the root of the path, for example C:\ for C:\data\x.
            return new System.IO.DriveInfo(System.IO.Path.GetPathRoot(path)).DriveType;
        }

        public DriveTypes CheckIODriveType(string path)
        {
            try
            {
                System.IO.DriveType dt = GetDriveType(path);
                // Removable drives are looked up in the override setting as usb. Other types use
                // their lowercased enum name, such as fixed, network or cdrom.
                string driveString = dt == System.IO.DriveType.Removable ? "usb" : dt.ToString().ToLower();

                if (RegistrySettingsInterfaceOverride(driveString).Success)
                {
                    //Registry settings has higher priority.
                    log.InfoFormat($"Overriding registry settings for path {path} that's on drive of type {dt.ToString()}");
                    return DriveTypes.Fixed;
                }

                switch (dt)
                {
                    case System.IO.DriveType.Fixed:
                        return DriveTypes.Fixed;
                    case System.IO.DriveType.CDRom:
                    case System.IO.DriveType.Removable:
                        return DriveTypes.Removable;
                    case System.IO.DriveType.Network:
                        return DriveTypes.Network;
                    default:
                        return DriveTypes.Unknown;
                }
            }
            catch (Exception e)
            {
                // Any failure in the lookup or the regex yields Unknown, which CheckDriveType then
                // sends to the WMI check.
                log.WarnFormat($"CheckIODriveType: Exception caught {e.Message}");
                return DriveTypes.Unknown;
            }
        }

        /// <summary>
        /// Follows WMI associations from the logical disk to its first partition and then to that
        /// partition's first physical drive. It reads the interface type and media type lowercased
        /// and the PNP device id as is.
        /// </summary>
        protected virtual void GetMediaInfo(string path, out string mediaInterfaceType, out string mediaType, out string mediaPNPDeviceID)
        {
            using (ManagementObjectSearcher match = new ManagementObjectSearcher(string.Format(MANAGEMENT_OBJECT_SEARCH_QUERY, System.IO.Path.GetPathRoot(path).Substring(0, 2))))
            {
                ManagementObject mediaDevice = match.Get()
                    .Cast<ManagementObject>()
                    .FirstOrDefault()
                    ?.GetRelated(DISK_PARTITION_QUERY)
                    .Cast<ManagementObject>()
                    .FirstOrDefault()
                    ?.GetRelated(DISK_DRIVE_QUERY)
                    .Cast<ManagementObject>()
                    .FirstOrDefault();

                // If any step found nothing, mediaDevice is null and these indexers throw. A null
                // property also throws on ToString. CheckAPIDriveTypeFixed turns either case into
                // Unknown.
                mediaInterfaceType = mediaDevice[INTERFACE_TYPE].ToString().ToLower();
                mediaType = mediaDevice[MEDIA_TYPE].ToString().ToLower();
                mediaPNPDeviceID = mediaDevice[PNP_DEVICE_ID].ToString();
            }
        }

        /// <summary>
        /// A registry override wins first. A media type containing "fixed" needs a listed fixed
        /// interface to be Fixed. A media type containing "removable" needs a listed external
        /// interface to be External. Any other combination, or any exception, is logged and yields
        /// Unknown.
        /// </summary>
        private DriveTypes CheckAPIDriveTypeFixed(string path)
        {
            string mediaInterfaceType = string.Empty;
            string mediaType = string.Empty;
            string mediaPNPDeviceID = string.Empty;

            try
            {
                GetMediaInfo(path, out mediaInterfaceType, out mediaType, out mediaPNPDeviceID);
                //Registry settings has higher priority.
                if (RegistrySettingsInterfaceOverride(mediaInterfaceType).Success)
                {
                    log.InfoFormat($"Overriding registry settings for path {path} with interface type {mediaInterfaceType}");
                    return DriveTypes.Fixed;
                }

                if (mediaType.Contains("fixed"))
                {
                    //This can be eSATA or other types so we check in the FixedInterfaceTypes enum:
                    FixedInterfaceTypes v;
                    // TryParse also accepts numbers, so IsDefined rejects strings such as "7" that
                    // map to no member. A failed parse leaves v at unknown, which is rejected too.
                    // For example, "ide" returns Fixed, while "usb" parses to unknown here.
                    System.Enum.TryParse(mediaInterfaceType, true, out v);
                    if (v != FixedInterfaceTypes.unknown &&
                        System.Enum.IsDefined(typeof(FixedInterfaceTypes), v))
                    {
                        return DriveTypes.Fixed;
                    }
                }
                else if (mediaType.Contains("removable"))
                {
                    //This can be USB, Firewire, SD card or other types so we check in the ExternalInterfaceTypes enum:
                    ExternalInterfaceTypes v;
                    // The same test runs against the external list; "usb" or "1394" each map to a
                    // member and yield External.
                    System.Enum.TryParse(mediaInterfaceType, true, out v);
                    if (v != ExternalInterfaceTypes.unknown &&
                        System.Enum.IsDefined(typeof(ExternalInterfaceTypes), v))
                    {
                        return DriveTypes.External;
                    }
                }

                log.WarnFormat($"CheckAPIDriveTypeFixed: Unknown drive type. Media type: {(string.IsNullOrEmpty(mediaType) ? "unknown" : mediaType)} Interface type: {(string.IsNullOrEmpty(mediaInterfaceType) ? "unknown" : mediaInterfaceType)} PNP device id: {(string.IsNullOrEmpty(mediaPNPDeviceID) ? "unknown" : mediaPNPDeviceID)}");
                return DriveTypes.Unknown;
            }
            catch (System.Exception e)
            {
                log.WarnFormat($"CheckAPIDriveTypeFixed: Exception caught {e.Message}");
                return DriveTypes.Unknown;
            }
        }
        /// <summary>
        /// The setting is the regex input and the interface type is the pattern, so the match
        /// succeeds when that text appears anywhere in DriveInterfaceTypes. For example,
        /// "usb|network" matches "usb" and "network" but not "scsi". An empty interface type
        /// matches any setting.
        /// </summary>
        protected System.Text.RegularExpressions.Match RegistrySettingsInterfaceOverride(string mediaInterfaceType)
        {
            return System.Text.RegularExpressions.Regex.Match(settings.DriveInterfaceTypes, mediaInterfaceType);
        }
    }
}
