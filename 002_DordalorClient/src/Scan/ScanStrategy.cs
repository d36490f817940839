/*
 * Decides whether a directory or file met during a scan may be added to the sync cache and whether
 * it may be uploaded, returning a result code, a user-facing reason string and, for some outcomes,
 * a reason enum for the cache. Initialize must run first, because every check reads the exclusion
 * set, platform, settings and service locator it stores. Each public check runs shared path rules
 * first and goes on to existence, reparse-point and attribute checks only when those rules return
 * True. Overloads taking an adapter query the file system, while overloads taking a path and
 * attributes rely on the caller's values.
 */
using Dordalor.Client.Resources;
namespace Dordalor.Client.Scan {
    public class ScanStrategy : IScanStrategy, Dordalor.Client.Startup.IInitializable {
        private Dordalor.Client.Exclude.IExclusionSet exclusionSet;
        private IPlatform platform;
        private ISettings settings;
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Caches the exclusion set, platform and registry settings; the locator itself is kept so
        /// the sync point set is read at call time, not frozen here.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator) {
            this.serviceLocator = serviceLocator;
            exclusionSet = serviceLocator.Exclude.ExclusionSet;
            platform = serviceLocator.Platform;
            settings = serviceLocator.Settings.RegistrySettings;
        }
        /// <summary>
        /// Order matters: path rules, then existence, then reparse point, then attributes, and the
        /// first failure wins, so an excluded directory that no longer exists still reports
        /// CanAddButCantUpload rather than DoesNotExist.
        /// </summary>
        public virtual CanAddDirectory CanAddDirectory(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.IO.IDirectoryAdapter directoryAdapter, out System.Nullable<Dordalor.Client.Cache.CantChangeDirReason> cantChangeDirReason, out string cantSyncWithCloudReason) {
            CanAddDirectory result = CanAddDirectory_Int(syncPoint, directoryAdapter.SyncPath, out cantChangeDirReason, out cantSyncWithCloudReason);
            if (result != Dordalor.Client.Scan.CanAddDirectory.True) {
                return result;
            }
            if (!directoryAdapter.Exists) {
                cantSyncWithCloudReason = Strings.DirectoryDoesNotExist;
                return Dordalor.Client.Scan.CanAddDirectory.DoesNotExist;
            }
            if (directoryAdapter.IsReparsePoint) {
                cantSyncWithCloudReason = Strings.DirectoryIsReparsePoint;
                return Dordalor.Client.Scan.CanAddDirectory.ReparsePoint;
            }
            // This call overwrites both out values, so cantChangeDirReason ends up null unless an
            // earlier return kept the Excluded reason.
            result = CheckNotFileByAttributes(directoryAdapter.FileAttributes, out cantChangeDirReason, out cantSyncWithCloudReason);
            if (result != Dordalor.Client.Scan.CanAddDirectory.True) {
                return result;
            }
            // CanAddDirectory_Int leaves the reason null on success; callers of this overload get
            // an empty string instead.
            cantSyncWithCloudReason = string.Empty;
            return result;
        }
        /// <summary>
        /// Unlike the adapter overload, this checks neither existence nor reparse points; it trusts
        /// the caller's attributes.
        /// </summary>
        public CanAddDirectory CanAddDirectory(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.Cache.SyncPath syncPath, System.IO.FileAttributes fileAttributes, out System.Nullable<Dordalor.Client.Cache.CantChangeDirReason> cantChangeDirReason, out string cantSyncWithCloudReason) {
            CanAddDirectory result = CanAddDirectory_Int(syncPoint, syncPath, out cantChangeDirReason, out cantSyncWithCloudReason);
            if (result != Dordalor.Client.Scan.CanAddDirectory.True) {
                return result;
            }
            result = CheckNotFileByAttributes(fileAttributes, out cantChangeDirReason, out cantSyncWithCloudReason);
            if (result != Dordalor.Client.Scan.CanAddDirectory.True) {
                return result;
            }
            cantSyncWithCloudReason = string.Empty;
            return result;
        }
        /// <summary>
        /// Rules are tried in a fixed order and the first match decides, so a path that is both a
        /// platform special path and the default sync point location returns SpecialPath. Only the
        /// exclusion case sets cantChangeDirReason.
        /// </summary>
        private CanAddDirectory CanAddDirectory_Int(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.Cache.SyncPath syncPath, out System.Nullable<Dordalor.Client.Cache.CantChangeDirReason> cantChangeDirReason, out string cantSyncWithCloudReason) {
            cantChangeDirReason = default(System.Nullable<Dordalor.Client.Cache.CantChangeDirReason>);
            System.Collections.Generic.IEnumerable<string> rules;
            if (exclusionSet.Excludes(syncPath, true, out rules)) {
                // The names of all matching exclusion rules are joined with the separator and
                // placed into the format string, so two matching rules both appear in one message.
                cantSyncWithCloudReason = string.Format(Strings.DirectoryExcludedFormat, string.Join(Strings.ExclusionSeparator, System.Linq.Enumerable.ToArray<string>(rules)));
                cantChangeDirReason = new System.Nullable<Dordalor.Client.Cache.CantChangeDirReason>(Dordalor.Client.Cache.CantChangeDirReason.Excluded);
                return Dordalor.Client.Scan.CanAddDirectory.CanAddButCantUpload;
            }
            // Matching uses SyncPath equality against every special path the platform reports; the
            // reason is left empty for this case.
            if (System.Linq.Enumerable.Contains<Dordalor.Client.Cache.SyncPath>(PlatformExtensions.SpecialPaths(platform), syncPath)) {
                cantSyncWithCloudReason = string.Empty;
                return Dordalor.Client.Scan.CanAddDirectory.SpecialPath;
            }
            if (settings.DefaultSyncPointLocation == syncPath) {
                cantSyncWithCloudReason = Strings.DirectoryIsDefaultSyncPointLocation;
                return Dordalor.Client.Scan.CanAddDirectory.DefaultSyncpointLocation;
            }
            // Only sync points whose state counts as mapped block the path; an unmapped sync point
            // at the same path does not.
            if (System.Linq.Enumerable.Any<Dordalor.Client.Sync.SyncPoint>(serviceLocator.Sync.SyncPointSet, new System.Func<Dordalor.Client.Sync.SyncPoint, bool>((Dordalor.Client.Sync.SyncPoint sp) => {
                return Dordalor.Client.Sync.SyncPointStateEx.IsMapped(sp.State) && sp.SyncPath == syncPath;
            } ))) {
                cantSyncWithCloudReason = Strings.DirectoryIsSyncPoint;
                return Dordalor.Client.Scan.CanAddDirectory.Embedded;
            }
            // Null, not empty, marks success here; both public overloads replace it with an empty
            // string before returning True.
            cantSyncWithCloudReason = null;
            return Dordalor.Client.Scan.CanAddDirectory.True;
        }
        public CanAddDirectory CheckNotFileByAttributes(System.IO.FileAttributes fileAttributes, out System.Nullable<Dordalor.Client.Cache.CantChangeDirReason> cantChangeDirReason, out string cantSyncWithCloudReason) {
            cantChangeDirReason = default(System.Nullable<Dordalor.Client.Cache.CantChangeDirReason>);
            // The Directory bit must be set: Normal alone gives IsNotDirectory, while Directory
            // combined with ReadOnly passes.
            if ((fileAttributes & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory) {
                cantSyncWithCloudReason = Strings.NotADirectory;
                return Dordalor.Client.Scan.CanAddDirectory.IsNotDirectory;
            }
            cantSyncWithCloudReason = string.Empty;
            return Dordalor.Client.Scan.CanAddDirectory.True;
        }
        /// <summary>
        /// Path length is examined only when the inner check says the file does not exist; if the
        /// parent path is over 248 characters or the full path over 260, the result becomes
        /// CanAddButCantUpload with PathTooLong instead of DoesNotExist. The limits are strict, so
        /// a parent of exactly 248 characters is not too long.
        /// </summary>
        public virtual CanAddFile CanAddFile(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.IO.IFileAdapter fileAdapter, out System.Nullable<Dordalor.Client.Cache.CantChangeReason> cantChangeReason, out string cantSyncWithCloudReason) {
            CanAddFile result = CanAddFile_Int(syncPoint, fileAdapter, out cantChangeReason, out cantSyncWithCloudReason);
            if (result == Dordalor.Client.Scan.CanAddFile.DoesNotExist) {
                if (fileAdapter.SyncPath.ParentSyncPath.Length > WINDOWS_DIRECTORY_PATH_MAX_LENGTH || fileAdapter.SyncPath.Length > WINDOWS_FILE_PATH_MAX_LENGTH) {
                    cantSyncWithCloudReason = Strings.PathTooLong;
                    cantChangeReason = new System.Nullable<Dordalor.Client.Cache.CantChangeReason>(Dordalor.Client.Cache.CantChangeReason.PathTooLong);
                    return Dordalor.Client.Scan.CanAddFile.CanAddButCantUpload;
                }
            }
            return result;
        }
        private CanAddFile CanAddFile_Int(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.IO.IFileAdapter fileAdapter, out System.Nullable<Dordalor.Client.Cache.CantChangeReason> cantChangeReason, out string cantSyncWithCloudReason) {
            cantChangeReason = default(System.Nullable<Dordalor.Client.Cache.CantChangeReason>);
            System.Collections.Generic.IEnumerable<string> rules;
            // Files pass false where directories pass true to the exclusion check, and here the
            // rule names are appended to the message rather than formatted into it.
            if (exclusionSet.Excludes(fileAdapter.SyncPath, false, out rules)) {
                cantSyncWithCloudReason = Strings.FileExcluded + Extensions.Join(rules, Strings.ExclusionSeparator);
                cantChangeReason = new System.Nullable<Dordalor.Client.Cache.CantChangeReason>(Dordalor.Client.Cache.CantChangeReason.Excluded);
                return Dordalor.Client.Scan.CanAddFile.CanAddButCantUpload;
            }
            bool exists = false;
            // Only PathTooLongException from the existence query is turned into a result; any
            // other exception reaches the caller.
            try {
                exists = fileAdapter.Exists;
            } catch (System.IO.PathTooLongException) {
                cantSyncWithCloudReason = Strings.PathTooLong;
                cantChangeReason = new System.Nullable<Dordalor.Client.Cache.CantChangeReason>(Dordalor.Client.Cache.CantChangeReason.PathTooLong);
                return Dordalor.Client.Scan.CanAddFile.CanAddButCantUpload;
            }
            if (!exists) {
                cantSyncWithCloudReason = Strings.FileDoesNotExist;
                return Dordalor.Client.Scan.CanAddFile.DoesNotExist;
            }
            if (fileAdapter.IsReparsePoint) {
                cantSyncWithCloudReason = Strings.FileIsReparsePoint;
                return Dordalor.Client.Scan.CanAddFile.ReparsePoint;
            }
            // Reached only for an existing file that is not a reparse point; its attributes then
            // decide between True and Directory.
            return CheckNotDirectoryByAttributes(fileAdapter.FileAttributes, out cantChangeReason, out cantSyncWithCloudReason);
        }
        /// <summary>
        /// Checks exclusions and attributes only: no existence, reparse-point or length checks,
        /// because nothing touches the file system.
        /// </summary>
        public CanAddFile CanAddFile(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.Cache.SyncPath syncPath, System.IO.FileAttributes fileAttributes, out System.Nullable<Dordalor.Client.Cache.CantChangeReason> cantChangeReason, out string cantSyncWithCloudReason) {
            cantChangeReason = default(System.Nullable<Dordalor.Client.Cache.CantChangeReason>);
            System.Collections.Generic.IEnumerable<string> rules;
            if (exclusionSet.Excludes(syncPath, false, out rules)) {
                cantSyncWithCloudReason = Strings.FileExcluded + Extensions.Join(rules, Strings.ExclusionSeparator);
                cantChangeReason = new System.Nullable<Dordalor.Client.Cache.CantChangeReason>(Dordalor.Client.Cache.CantChangeReason.Excluded);
                return Dordalor.Client.Scan.CanAddFile.CanAddButCantUpload;
            }
            return CheckNotDirectoryByAttributes(fileAttributes, out cantChangeReason, out cantSyncWithCloudReason);
        }
        private CanAddFile CheckNotDirectoryByAttributes(System.IO.FileAttributes fileAttributes, out System.Nullable<Dordalor.Client.Cache.CantChangeReason> cantChangeReason, out string cantSyncWithCloudReason) {
            cantChangeReason = default(System.Nullable<Dordalor.Client.Cache.CantChangeReason>);
            // A path expected to be a file that carries the Directory bit is recorded as
            // ConflictingFolder so the cache can tell it apart from other failures.
            if ((fileAttributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory) {
                cantSyncWithCloudReason = Strings.FileIsDirectory;
                cantChangeReason = new System.Nullable<Dordalor.Client.Cache.CantChangeReason>(Dordalor.Client.Cache.CantChangeReason.ConflictingFolder);
                return Dordalor.Client.Scan.CanAddFile.Directory;
            }
            cantSyncWithCloudReason = string.Empty;
            return Dordalor.Client.Scan.CanAddFile.True;
        }
        /// <summary>
        /// A file with no owning sync point for upload and submit may always be submitted;
        /// otherwise the sync point's CanWrite decides.
        /// </summary>
        public virtual bool CanSubmitFile(Dordalor.Client.Cache.TrackedFile trackedFile) {
            Dordalor.Client.Sync.SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath);
            return syncPoint == null || syncPoint.CanWrite;
        }
        public ScanStrategy() {
        }
        /// <summary>
        /// Public and static, so these limits apply to every instance, and only the adapter
        /// overload of CanAddFile reads them.
        /// </summary>
        public static int WINDOWS_DIRECTORY_PATH_MAX_LENGTH = 248;
        public static int WINDOWS_FILE_PATH_MAX_LENGTH = 260;
    }
}
