using System.Text.RegularExpressions;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Excludes the files and folders whose full path matches a regular expression, case ignored.
    /// </summary>
    public class RegexExclusion : Exclusion
    {
        private readonly string pattern;

        public RegexExclusion(ServiceLocator serviceLocator, int id, bool mandatory, string pattern, bool canDelete = false)
            : base(serviceLocator, id, mandatory, canDelete)
        {
            this.pattern = pattern;
            // Built once here, so an invalid pattern throws ArgumentException from the
            // constructor.
            Regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        public Regex Regex { get; }

        public override ExclusionType ExclusionType => ExclusionType.Regex;

        public override string Pattern
        {
            get { return this.pattern; }
        }

        protected override bool IsExcluded(SyncPath syncPath, bool isDirectory)
        {
            // isDirectory is not used, so one pattern covers files and folders alike. IsMatch
            // finds a match anywhere in the path unless the pattern is anchored.
            return Regex.IsMatch(syncPath.CalculateOriginalPath());
        }

        public override bool IsSame(Exclusion exclusion)
        {
            var other = exclusion as RegexExclusion;
            // Compared as exact text, so patterns that differ only in case count as different
            // exclusions.
            return other != null && other.pattern == this.pattern;
        }

        public override Serialized.Exclusion ToSerialized()
        {
            return ToSerialized(this.pattern);
        }
    }
}
