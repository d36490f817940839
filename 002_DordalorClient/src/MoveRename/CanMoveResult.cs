using System;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// The result of a can remote/local move operation.
    /// </summary>
    public class CanMoveResult
    {
        /// <summary>
        /// canMoveFlags defaults to None, so callers that pass no flags get an empty set.
        /// </summary>
        public CanMoveResult(CanMove canMove, SyncPoint syncPoint, Cache.TrackedFolder newParentTrackedFolder, Cache.TrackedItem itemToReplace, string cannotMoveReason, CanMoveFlags canMoveFlags = CanMoveFlags.None)
        {
            this.CanMove = canMove;
            this.SyncPoint = syncPoint;
            this.NewParentTrackedFolder = newParentTrackedFolder;
            this.ItemToReplace = itemToReplace;
            this.CannotMoveReason = cannotMoveReason;
            this.Flags = canMoveFlags;
        }

        /// <summary>
        /// Can be moved or not?
        /// </summary>
        public CanMove CanMove { get; private set; }

        /// <summary>
        /// Additional flags indicating various aspects of this decision.
        /// </summary>
        public CanMoveFlags Flags { get; private set; }

        /// <summary>
        /// Gets a reference to the sync point that would contain the given matter, if previously resolved.
        /// </summary>
        public SyncPoint SyncPoint { get; private set; }

        /// <summary>
        /// Gets a reference to the parent tracked folder of the entity, if any. This will be the same as our given targeted folder, if any.
        /// </summary>
        public Cache.TrackedFolder NewParentTrackedFolder { get; private set; }

        /// <summary>
        /// Gets a reference to the entry (typically tracked file) to replace by us, if any.
        /// </summary>
        public Cache.TrackedItem ItemToReplace { get; private set; }

        /// <summary>
        /// Gets a user visible string describing a failure to move.
        /// </summary>
        public string CannotMoveReason { get; private set; }
    }
}
