using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes files and folders whose name is empty or made of white space only; such names are
    /// not meant to be synced.
    /// </summary>
    public class WhitespaceFilenameExclusion : GlobalExclusion
    {
        public WhitespaceFilenameExclusion(ServiceLocator serviceLocator, int id)
            : base(serviceLocator, id, true, false, true)
        {
        }

        public override ExclusionType ExclusionType => ExclusionType.FilesWithSameName;

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            return syncPath.ParentSyncPath != null && string.IsNullOrWhiteSpace(syncPath.OriginalName);
        }
    }
}
