/*
 * Contract for retrying remote moves of tracked files and folders that could not be moved.
 */
using System.Collections.Generic;
using Dordalor.Client.Cache;

namespace Dordalor.Client.MoveRename
{
	public interface ILockedItemsRemoteMoveRetryHandler
	{
		void RetryWhenPossible(IEnumerable<TrackedFile> cantMoveTrackedFiles,
							   IEnumerable<TrackedFolder> cantMoveTrackedFolders);
	}
}
