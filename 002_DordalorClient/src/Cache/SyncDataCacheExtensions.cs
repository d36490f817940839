/*
 * Extension helpers over ISyncDataCache: a check that throws TrackedDataChanged when a tracked
 * file no longer matches the cache, and lazy depth-first walks below a folder.
 */
namespace Dordalor.Client.Cache
{
using System.Collections.Generic;
using System.Linq;

public static class SyncDataCacheExtensions
{
    /// <summary>
    /// The message is the file's original name followed by the differences reported by IsUnchanged,
    /// joined with a comma and space.
    /// </summary>
    public static void AssertUnchanged(this ISyncDataCache syncDataCache, TrackedFile trackedFile)
    {
        if(!syncDataCache.IsUnchanged(trackedFile, out var differences))
        {
            throw new TrackedDataChanged(trackedFile.SyncPath.OriginalName + " has changed: " + differences.Join(", "));
        }
    }

    /// <summary>
    /// The start folder itself is not yielded. Its direct files come first, then each descendant
    /// folder in pre-order followed by its own files; for folder 1 holding file f1 and subfolder 2
    /// holding file f2, the order is f1, 2, f2.
    /// </summary>
    public static IEnumerable<TrackedItem> GetAllItemsInFolder(this ISyncDataCache syncDataCache, long trackedFolderId)
    {
        foreach(TrackedFile trackedFile in syncDataCache.GetFilesInFolder(trackedFolderId))
        {
            yield return trackedFile;
        }

        foreach(TrackedFolder subTrackedFolder in GetAllSubFolders(syncDataCache, trackedFolderId))
        {
            yield return subTrackedFolder;
            foreach(TrackedFile subTrackedFile in syncDataCache.GetFilesInFolder(subTrackedFolder.Id))
            {
                yield return subTrackedFile;
            }
        }
    }

    /// <summary>
    /// Yields each subfolder before its descendants; each nesting level adds one nested iterator,
    /// and the cache is queried afresh on every enumeration.
    /// </summary>
    public static IEnumerable<TrackedFolder> GetAllSubFolders(this ISyncDataCache syncDataCache, long trackedFolderId)
    {
        foreach(TrackedFolder subTrackedFolder in syncDataCache.GetSubDirectoriesInFolder(trackedFolderId))
        {
            yield return subTrackedFolder;
            foreach(TrackedFolder subTracked in GetAllSubFolders(syncDataCache, subTrackedFolder.Id))
            {
                yield return subTracked;
            }
        }
    }
}
}
