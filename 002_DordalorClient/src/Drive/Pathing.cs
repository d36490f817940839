using System.Collections.Generic;
using System.Linq;
using log4net;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Name matching for directory listings on the drive.
    /// </summary>
    public static class Pathing
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Pathing));

        /// <summary>
        /// A pattern without wildcards is compared as a plain name with the given comparer; "*"
        /// matches every name; any other pattern goes to the DOS pattern matcher, ignoring case.
        /// </summary>
        public static bool SimpleWildcardMatch(string driveName, string pattern, string name, IEqualityComparer<string> nameComparer)
        {
            if (!pattern.Any(PatternMatcher.WILDCARD_CHARS.Contains))
            {
                return nameComparer.Equals(pattern, name);
            }
            if (pattern == "*")
            {
                return true;
            }
            var isMatch = new PatternMatcher(pattern, true).StrictMatchPattern(name);
            log.DebugFormat("{0}: pattern '{1}' {2} '{3}'", driveName, pattern, isMatch ? "matches" : "does not match", name);
            return isMatch;
        }
    }
}
