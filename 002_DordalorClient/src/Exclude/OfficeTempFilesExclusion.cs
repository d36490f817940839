using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes the temporary files Office writes beside an open document: the owner file
    /// "~$name" and the "~*.tmp" work files. The client may delete them.
    /// </summary>
    public class OfficeTempFilesExclusion : GlobalExclusion
    {
        public OfficeTempFilesExclusion(ServiceLocator serviceLocator, int id)
            : base(serviceLocator, id, true, true, true)
        {
        }

        public override ExclusionType ExclusionType => ExclusionType.FilesWithSameName;

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            if (isDirectory)
            {
                return false;
            }
            var name = syncPath.OriginalName;
            return name.StartsWith("~$", StringComparison.Ordinal)
                   || (name.StartsWith("~", StringComparison.Ordinal) && name.EndsWith(".tmp", StringComparison.OrdinalIgnoreCase));
        }
    }
}
