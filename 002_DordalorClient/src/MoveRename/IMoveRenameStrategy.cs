using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
	/// <summary>
	/// A move that fails CanRemoteMove may still pass CanMove and be applied to the cache only.
	/// </summary>
	public interface IMoveRenameStrategy
	{
		/// <summary>
		/// Determines if the local move/rename can be also applied remotely.
		/// </summary>
		CanRemoteMoveResult CanRemoteMove(TrackedItem trackedItem, out SyncPoint syncPoint, out TrackedFolder newParentTrackedFolder);

		/// <summary>
		/// Determines if the move/rename can be applied at all - either remotely or just cache-only.
		/// </summary>
		CanMoveResult CanMove(TrackedItem trackedItem, SyncPath destinationSyncPath);
	}
}
