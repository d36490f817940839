/*
 * Contract for moving tracked files and folders to a new sync path through a cache modifier and
 * returning the moved item, with a rollback for each kind.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.MoveRename
{
	public interface IMoveRenamer
	{
		TrackedFile MoveFile(ISyncDataCacheModifier syncDataCacheModifier,
					  TrackedFile trackedFile,
					SyncPath newSyncPath);

		TrackedFolder MoveFolder(ISyncDataCacheModifier syncDataCacheModifier,
					  TrackedFolder trackedFolder,
					SyncPath newSyncPath);

		void RollbackFileMove(TrackedFile trackedFile);
		void RollbackFolderMove(TrackedFolder trackedFolder);
	}
}
