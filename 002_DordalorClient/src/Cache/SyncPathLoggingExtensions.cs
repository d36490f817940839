using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Cache
{
    public static class SyncPathLoggingExtensions
    {
        /// <summary>
        /// The paths as one line for the log, quoted and comma separated.
        /// </summary>
        public static string GetPathsForLogging(this IEnumerable<SyncPath> syncPaths)
        {
            return string.Join(", ", syncPaths.Select(p => "'" + p + "'"));
        }
    }
}
