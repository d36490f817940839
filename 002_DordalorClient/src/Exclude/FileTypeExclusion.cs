using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes the files of one type: those whose name ends with "." and the extension, and a file
    /// named exactly like it (Thumbs.db, desktop.ini). Case is ignored; folders are never excluded.
    /// </summary>
    public class FileTypeExclusion : Exclusion
    {
        public FileTypeExclusion(ServiceLocator serviceLocator, int id, bool mandatory, string extension, bool canDelete = false)
            : base(serviceLocator, id, mandatory, canDelete)
        {
            Extension = extension.TrimStart('.');
        }

        public string Extension { get; }

        public override ExclusionType ExclusionType => ExclusionType.FilesOfSameType;

        public override string Pattern
        {
            get { return Extension; }
        }

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            if (isDirectory)
            {
                return false;
            }
            var name = syncPath.OriginalName;
            return string.Equals(name, Extension, StringComparison.OrdinalIgnoreCase)
                   || name.EndsWith("." + Extension, StringComparison.OrdinalIgnoreCase);
        }

        public override bool IsSame(Exclusion exclusion)
        {
            var other = exclusion as FileTypeExclusion;
            return other != null && string.Equals(other.Extension, Extension, StringComparison.OrdinalIgnoreCase);
        }

        public override Serialized.Exclusion ToSerialized()
        {
            return ToSerialized(Extension);
        }
    }
}
