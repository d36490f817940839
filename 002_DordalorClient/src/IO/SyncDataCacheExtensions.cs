/*
 * Adds a check that throws CachedDataChanged when the cache reports that a cached file differs.
 * The message gives the file's original name and lists each reported difference on its own
 * indented line.
 */
using System;
using System.Collections.Generic;

namespace Dordalor.Client.IO
{
    public class CachedDataChanged : Exception
    {
        public CachedDataChanged(string message)
            : base(message)
        {
        }
    }

    public static class SyncDataCacheExtensions
    {
        public static void AssertUnchanged(this ISyncDataCache syncDataCache, CachedFile cachedFile)
        {
            IEnumerable<string> differences;
            if (!syncDataCache.IsUnchanged(cachedFile, out differences))
            {
                throw new CachedDataChanged(cachedFile.SyncPath.OriginalName + " changed: \n\t" +
                                            differences.Join("\n\t"));
            }
        }
    }
}
