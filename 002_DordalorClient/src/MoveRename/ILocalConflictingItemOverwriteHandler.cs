/*
 * Contract for overwriting a conflicting local item found at a move destination. It is generic
 * over the tracked item type it takes and returns.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
	internal interface ILocalConflictingItemOverwriteHandler<TTrackedItem> where TTrackedItem : TrackedItem
	{
		/// <summary>
		/// The out flag tells the caller whether to update the returned tracked item.
		/// </summary>
		TTrackedItem HandleOverwriteLocalConflictingItem(ISyncDataCacheModifier syncDataCacheModifier,
														 SyncPoint syncPoint,
														 TTrackedItem trackedItem,
														 TrackedFolder newParentTrackedFolder,
														 SyncPath destinationSyncPath,
														 IFileSystemItemAdapter destinationItem,
														 out bool updateTrackedItem);
	}
}
