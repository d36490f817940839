using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes one path, a file or a folder.
    /// </summary>
    public abstract class PathExclusion : Exclusion
    {
        protected PathExclusion(ServiceLocator serviceLocator, int id, bool mandatory, string path, bool canDelete)
            : base(serviceLocator, id, mandatory, canDelete)
        {
            Path = path;
            // Path is kept as given for display and serializing. SyncPath is used for matching and
            // comparing.
            SyncPath = new SyncPath(path);
        }

        public string Path { get; }

        public SyncPath SyncPath { get; }

        public override string Pattern
        {
            get { return Path; }
        }

        public override bool IsSame(Exclusion exclusion)
        {
            var other = exclusion as PathExclusion;
            // The kind must match as well, so a file exclusion and a folder exclusion of one path
            // are different.
            return other != null && other.ExclusionType == ExclusionType && other.SyncPath == SyncPath;
        }

        public override Serialized.Exclusion ToSerialized()
        {
            return ToSerialized(Path);
        }
    }
}
