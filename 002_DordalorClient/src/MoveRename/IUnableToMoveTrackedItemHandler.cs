/*
 * Contract for trying to restore tracked items that could not be moved within a sync point,
 * returning success as a bool.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
	public interface IUnableToMoveTrackedItemHandler
	{
		/// <summary>
		/// Takes any tracked item, while the two methods below take only a file or only a folder.
		/// </summary>
		bool TryRestoreUnableToMoveItem(ISyncDataCacheModifier syncDataCacheModifier,
										SyncPoint syncPoint,
										TrackedItem item);
		bool TryRestoreUnableToMoveFile(ISyncDataCacheModifier syncDataCacheModifier,
										SyncPoint syncPoint,
										TrackedFile file);
		bool TryRestoreUnableToMoveFolder(ISyncDataCacheModifier syncDataCacheModifier,
										  SyncPoint syncPoint,
										  TrackedFolder folder);
	}
}
