/*
 * Builds a readable cache and also hands back, through out parameters, indexed dictionaries of
 * tracked folders and tracked files keyed by long.
 */
using Dordalor.Client.Collections;

namespace Dordalor.Client.Cache
{
    public delegate IReadableCache ConstructReadableCacheFromDatabaseDelegate(
        out ReadSafeIndexedDictionary<TrackedFolder, long> indexedTrackedFolders,
        out ReadSafeIndexedDictionary<TrackedFile, long> indexedTrackedFiles);
}
