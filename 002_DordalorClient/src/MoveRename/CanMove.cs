using System;

namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// REST only item state for move rename checks.
    /// </summary>
    public enum RemoteMoveItemState
    {
        Synced,
        Excluded
    }

    /// <summary>
    /// Operation as whole is not supported
    /// </summary>
    public enum CanMove
    {
        /// <summary>
        /// True is the first member, so it is the default (zero) of an unset CanMove.
        /// </summary>
        True,
        Unsupported,
        NotInSyncPoint,
        ReadOnly,
        ConflictAtDestination,
        MissingDestinationParentFolder
    }

    /// <summary>
    /// These are powers of two, so both exclusions can be combined. None means neither side is
    /// excluded.
    /// </summary>
    [Flags]
    public enum CanMoveFlags
    {
        None = 0,
        SourceExcluded = 1,
        DestinationExcluded = 2
    }

    /// <summary>
    /// Whether simple move of local file can be occur
    /// </summary>
    public enum CanRemoteMove
    {
        /// <summary>
        /// True is zero here too, so an unset CanRemoteMove reads as True.
        /// </summary>
        True,
        RestoreRequired,
        CannotMoveDueToLock,
        CannotMoveDueToConflictAtDestination,
        Unsupported
    }
}
