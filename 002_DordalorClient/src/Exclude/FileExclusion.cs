using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes one file.
    /// </summary>
    public class FileExclusion : PathExclusion
    {
        public FileExclusion(ServiceLocator serviceLocator, int id, bool mandatory, string path, bool canDelete = false)
            : base(serviceLocator, id, mandatory, path, canDelete)
        {
        }

        public override ExclusionType ExclusionType => ExclusionType.IndividualFile;

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            // A folder at this path is never excluded, and neither is anything inside such a
            // folder.
            return !isDirectory && syncPath == SyncPath;
        }
    }
}
