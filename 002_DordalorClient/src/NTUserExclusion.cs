/*
 * Keeps files out of sync when they sit directly inside one given user directory and their name
 * starts with "ntuser." in any letter case. Directories pass, and so do files in any other folder,
 * including subfolders. Two instances count as the same only when both are of this type and hold
 * equal directory paths.
 */
using System;
using System.Globalization;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;

namespace Dordalor.Client
{
    public class NTUserExclusion : GlobalExclusion
    {
        private const string NTUSER_DOT = "ntuser.";
        private SyncPath userDirectorySyncPath;

        public NTUserExclusion(ServiceLocator serviceLocator, int id, SyncPath userDirectorySyncPath) : base(
            serviceLocator, id, true, false, true)
        {
            this.userDirectorySyncPath = userDirectorySyncPath;
        }

        public override ExclusionType ExclusionType => ExclusionType.FilesWithSameName;

        public override bool IsSame(Exclusion exclusion)
        {
            if (exclusion is NTUserExclusion ntUserExlusion)
            {
                return ntUserExlusion.userDirectorySyncPath == userDirectorySyncPath;
            }

            return false;
        }

        public override Exclude.Serialized.Exclusion ToSerialized()
        {
            throw new NotImplementedException();
        }

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            if(isDirectory)
                return false;
            if(syncPath.ParentSyncPath != userDirectorySyncPath)
                return false;
            // The ignore-case flag with invariant culture makes "NTUSER.DAT" and "ntuser.ini" both
            // match. "ntuser" without the dot does not match.
            return syncPath.OriginalName.StartsWith(NTUSER_DOT, true, CultureInfo.InvariantCulture);
        }
    }
}
