/*
 * Windows override of the IO FileSystemAdapter that manages NTFS access rules on sync point
 * folders and creates the concrete file and directory adapters. RestrictDirectoryPermissions
 * copies the rules of the platform user directory onto a folder as explicit, inheritable rules and
 * blocks inheritance from the folder's parent. FixSyncpointFolderPermissions detects a folder only
 * the current user can access, then either restores inheritance or applies that restriction.
 * RestrictAccessPermissions gathers the rules and SetDirectoryPermissions writes them, wrapping
 * UnauthorizedAccessException in CantSetDirectoryPermissionsException. The factories build
 * DirectoryAdapter or FileAdapter from the path alone; the local lookup first loads file
 * information to choose between the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.IO;
using System.IO;
using Environment = System.Environment;
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    public class FileSystemAdapter : global::Dordalor.Client.IO.FileSystemAdapter
    {
        /// <summary>
        /// Restricts the directory permissions.
        /// </summary>
        /// <param name="syncPath"></param>
        public override void RestrictDirectoryPermissions(SyncPath syncPath)
        {
            if (null == syncPath)
                throw new ArgumentNullException("syncPath", string.Format($@"{nameof(syncPath)} can not be null."));

            // serviceLocator and log come from the base class.
            var directoryDataVolume = serviceLocator.Platform.UserDirectoryPath;
            // Folders inside the user directory are left alone, and only folders outside it get a
            // copy of its rules: with the user directory at D:\Data, D:\Data\Work is skipped while
            // E:\Shared is restricted.
            if (!syncPath.IsContainedWithin(directoryDataVolume))
                RestrictAccessPermissions(syncPath.CalculateOriginalPath(), directoryDataVolume.CalculateOriginalPath());
        }


        public override bool FixSyncpointFolderPermissions(SyncPath syncPath)
        {
            if (null == syncPath)
            {
                throw new ArgumentNullException("syncPath", string.Format($@"{nameof(syncPath)} can not be null."));
            }

            var dir = GetDirectory(syncPath);
            if (!dir.Exists)
            {
                log.Debug($"Since path: {syncPath} doesn't exists - we can't fix its permissions.");
                return false;
            }

            var originalPath = syncPath.CalculateOriginalPath();
            var directorySecurity = Directory.GetAccessControl(originalPath);

            // Both explicit and inherited rules are counted, with identities resolved to account
            // names.
            var accessRules = directorySecurity.GetAccessRules(true, true, typeof(NTAccount));
            var onlyCurrentUserAccessible = false;
            // Exactly one rule is required; a folder that also grants access to Administrators is
            // left unchanged and false is returned.
            if (accessRules.Count == 1)
            {
                // The current user's SID is translated to an NTAccount so its name can be
                // compared, ordinally, with the rule's identity.
                var currentUserName = WindowsIdentity.GetCurrent().User.Translate(typeof(NTAccount)).Value;
                onlyCurrentUserAccessible = ((FileSystemAccessRule)accessRules[0]).IdentityReference.Value.Equals(currentUserName);
            }

            if (onlyCurrentUserAccessible)
            {
                var currentUserPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                // Case-insensitive prefix test on the profile path: with a profile at C:\Users\me,
                // C:\Users\me\Sync takes this branch.
                if (originalPath.StartsWith(currentUserPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Explicit rules are stripped first, so that once inheritance is turned back
                    // on the folder's access comes from its parent alone.
                    RemoveExplicitAccessRules(directorySecurity);
                    //add inherited
                    directorySecurity.SetAccessRuleProtection(false, false);
                    // Nothing is written to disk until this call.
                    Directory.SetAccessControl(originalPath, directorySecurity);
                }
                else
                {
                    // Outside the profile the folder receives the user directory's rules; if it
                    // lies inside the user directory this changes nothing, yet true is still
                    // returned.
                    RestrictDirectoryPermissions(syncPath);
                }

                return true;
            }

            log.DebugFormat(@"Since folder '{0}' is NOT accessible by current user only - we can't fix its permissions.", originalPath);
            return false;
        }

        private void RestrictAccessPermissions(string directoryPath, string sourcePermissionsDirectory)
        {
            if (string.IsNullOrEmpty(directoryPath))
            {
                throw new ArgumentException($@"{nameof(directoryPath)}", string.Format($@"{nameof(directoryPath)} can nor be null or empty."));
            }

            if (string.IsNullOrEmpty(sourcePermissionsDirectory))
            {
                throw new ArgumentNullException($@"{nameof(sourcePermissionsDirectory)}", string.Format($@"{nameof(sourcePermissionsDirectory)} can not be null."));
            }

            var accessRules = new List<FileSystemAccessRule>();
            try
            {
                // The source's inherited rules are read as well and become explicit rules on the
                // target.
                var rules = Directory.GetAccessControl(sourcePermissionsDirectory).GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule rule in rules)
                {
                    // Each rule is rebuilt with ContainerInherit and ObjectInherit and no
                    // propagation limits, so it applies to the folder, its subfolders and its
                    // files.
                    var accessRule = new FileSystemAccessRule(rule.IdentityReference.Value,
                        rule.FileSystemRights,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        rule.AccessControlType);

                    accessRules.Add(accessRule);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                log.Warn($@"Can not get permissions for directory: '{sourcePermissionsDirectory}'", ex);
                // A failure to read the source folder is reported against the target path.
                throw new CantSetDirectoryPermissionsException(new SyncPath(directoryPath), ex);
            }

            // Inheritance is blocked and subfolders are not visited; a source that yields no rules
            // makes SetDirectoryPermissions throw ArgumentException.
            SetDirectoryPermissions(directoryPath, accessRules, false, false);
        }

        private static void RemoveExplicitAccessRules(DirectorySecurity directorySecurity)
        {
            // Only explicit rules are removed, and the change stays in memory until
            // SetAccessControl is called.
            var accessRules = directorySecurity.GetAccessRules(true, false, typeof(NTAccount));
            foreach (FileSystemAccessRule rule in accessRules)
            {
                directorySecurity.RemoveAccessRule(rule);
            }
        }

        private static void SetDirectoryPermissions(string directoryPath,
            IEnumerable<FileSystemAccessRule> directoryAccessRules,
            bool preserveInheritance, bool processSubDirs)
        {
            if (string.IsNullOrEmpty(directoryPath))
            {
                throw new ArgumentException($@"{nameof(directoryPath)}", string.Format($@"{nameof(directoryPath)} can nor be null or empty."));
            }

            if (directoryAccessRules == null)
            {
                throw new ArgumentNullException($@"{nameof(directoryAccessRules)}", string.Format($@"{nameof(directoryAccessRules)} can not be null."));
            }

            if (!directoryAccessRules.Any())
            {
                throw new ArgumentException($@"{nameof(directoryAccessRules)}", string.Format($@"{nameof(directoryAccessRules)} can not be empty."));
            }

            try
            {
                // A new DirectorySecurity replaces the folder's whole rule set instead of editing
                // the existing one.
                var directorySecurity = new DirectorySecurity();
                if (preserveInheritance)
                {
                    // With inheritance on and no explicit rules, the folder ends up with only what
                    // it inherits from its parent.
                    directorySecurity.SetAccessRuleProtection(false, false);
                }
                else
                {
                    // Inheritance is blocked without keeping copies of inherited rules, so only
                    // the given rules remain.
                    directorySecurity.SetAccessRuleProtection(true, false);
                    foreach (var rule in directoryAccessRules)
                    {
                        try
                        {
                            directorySecurity.AddAccessRule(rule);
                        }
                        catch (IdentityNotMappedException ex)
                        {
                            // An identity that cannot be mapped is skipped with a warning, and the
                            // remaining rules are still applied.
                            log.Warn(string.Format($@"Warning: can't set permission for {directoryPath} for '{rule.IdentityReference.Value}'."), ex);
                        }
                    }
                }

                Directory.SetAccessControl(directoryPath, directorySecurity);
            }
            catch (UnauthorizedAccessException ex)
            {
                log.Warn($@"Can not set directory path: '{directoryPath}'", ex);
                // Only access-denied errors are wrapped; other exceptions are logged and rethrown
                // unchanged.
                throw new CantSetDirectoryPermissionsException(new SyncPath(directoryPath), ex);
            }
            catch (ArgumentException ex)
            {
                log.Warn($@"Can not set directory path: '{directoryPath}'", ex);
                throw;
            }
            catch (DirectoryNotFoundException ex)
            {
                log.Warn($@"Can not set directory path: '{directoryPath}'", ex);
                throw;
            }
            catch (Exception ex)
            {
                log.Warn(string.Format($@"Unknown exception when setting directory path: '{directoryPath}'"), ex);
                throw;
            }

            if (processSubDirs)
            {
                var directories = Directory.GetDirectories(directoryPath);
                foreach (var directory in directories)
                {
                    // Subfolders get an empty, inheriting rule set, so they take their access from
                    // the folder just written.
                    SetDirectoryPermissions(directory, directoryAccessRules, true, processSubDirs);
                }
            }
        }

        protected override bool TryGetFileSystemItemAdapter_LocalFileSystem(SyncPath syncPath, out IFileSystemItemAdapter fileSystemItemAdapter)
        {
            // The second out value is discarded; when no information comes back, false is returned
            // with a null adapter.
            var fileNetworkInfo = FileSystemItemAdapter.LoadFileNetworkInformation(syncPath, out _);
            if (fileNetworkInfo.HasValue)
            {
                // The Directory attribute decides which adapter type is built.
                if (FileAttributesEx.Has(fileNetworkInfo.Value.fileAttributes, FileAttributes.Directory))
                    fileSystemItemAdapter = new DirectoryAdapter(syncPath, fileNetworkInfo.Value);
                else
                    fileSystemItemAdapter = new FileAdapter(syncPath, fileNetworkInfo.Value);
                return true;
            }

            fileSystemItemAdapter = default(IFileSystemItemAdapter);
            return false;
        }

        /// <summary>
        /// Local and drive paths get the same adapter types, built from the path alone.
        /// </summary>
        protected override IDirectoryAdapter GetDirectory_LocalFileSystem(SyncPath syncPath) => new DirectoryAdapter(syncPath);

        protected override IDirectoryAdapter GetDirectory_DriveFileSystem(SyncPath syncPath) => new DirectoryAdapter(syncPath);

        protected override IFileAdapter GetFile_LocalFileSystem(SyncPath syncPath) => new FileAdapter(syncPath);

        protected override IFileAdapter GetFile_DriveFileSystem(SyncPath syncPath) => new FileAdapter(syncPath);
    }
}
