using System;
using System.Text.RegularExpressions;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes the files, and when asked the folders, whose name matches a pattern in which "*"
    /// stands for any run of characters and "?" for one. Case is ignored. A leading directory
    /// separator only marks the start of the name, so "\.*" matches every name that starts with a
    /// dot.
    /// </summary>
    public class FileNameExclusion : Exclusion
    {
        private readonly Regex nameRegex;
        private readonly bool appliesToDirectories;

        public FileNameExclusion(ServiceLocator serviceLocator, int id, bool mandatory, string filename,
            bool canDelete = false, bool appliesToDirectories = false)
            : base(serviceLocator, id, mandatory, canDelete)
        {
            Filename = filename;
            this.appliesToDirectories = appliesToDirectories;
            var namePattern = filename.TrimStart(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            this.nameRegex = new Regex(
                "^" + Regex.Escape(namePattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        public string Filename { get; }

        public override ExclusionType ExclusionType => ExclusionType.FilesWithSameName;

        public override string Pattern
        {
            get { return Filename; }
        }

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            if (isDirectory && !this.appliesToDirectories)
            {
                return false;
            }
            return this.nameRegex.IsMatch(syncPath.OriginalName);
        }

        public override bool IsSame(Exclusion exclusion)
        {
            var other = exclusion as FileNameExclusion;
            return other != null && string.Equals(other.Filename, Filename, StringComparison.OrdinalIgnoreCase)
                   && other.appliesToDirectories == this.appliesToDirectories;
        }

        public override Serialized.Exclusion ToSerialized()
        {
            return ToSerialized(Filename);
        }
    }
}
