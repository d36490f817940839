using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes one folder and everything inside it.
    /// </summary>
    public class DirectoryExclusion : PathExclusion
    {
        public DirectoryExclusion(ServiceLocator serviceLocator, int id, bool mandatory, string path, bool canDelete = false)
            : base(serviceLocator, id, mandatory, path, canDelete)
        {
        }

        public override ExclusionType ExclusionType => ExclusionType.IndividualFolder;

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            // The path itself is excluded only as a folder, while anything within it is excluded
            // whether file or folder.
            if (syncPath == SyncPath)
            {
                return isDirectory;
            }
            return syncPath.IsContainedWithin(SyncPath);
        }
    }
}
