/*
 * Carries the outcome of a remote-move check: a CanRemoteMove verdict plus the state, file-system
 * item and existence flag of both source and destination, and the destination SyncPath. The public
 * constructor fills every field, while the shared static results carry only a verdict and leave
 * everything else at defaults.
 */
using Dordalor.Client.IO;
using Dordalor.Client.Cache;

namespace Dordalor.Client.MoveRename
{
  public struct CanRemoteMoveResult
  {
    public CanRemoteMove CanRemoteMove { get; }
    public RemoteMoveItemState SourceState { get; }
    public IFileSystemItemAdapter SourceFileSystemItem { get; }
    public bool SourceFileSystemItemExists { get; }
    public RemoteMoveItemState DestinationState { get; }
    public IFileSystemItemAdapter DestinationFileSystemItem { get; }
    public SyncPath DestinationSyncPath { get; }
    public bool DestinationItemExists { get; }

    /// <summary>
    /// True when either side has a state other than Synced, whatever the CanRemoteMove value is.
    /// </summary>
    public bool IsExcluded => (SourceState != RemoteMoveItemState.Synced || DestinationState != RemoteMoveItemState.Synced);

    public CanRemoteMoveResult(CanRemoteMove canRemoteMove, RemoteMoveItemState sourceState, IFileSystemItemAdapter sourceFileSystemItem, RemoteMoveItemState destinationState, IFileSystemItemAdapter destinationFileSystemItem, SyncPath destinationSyncPath)
    {
      CanRemoteMove = canRemoteMove;
      SourceState = sourceState;
      SourceFileSystemItem = sourceFileSystemItem;
      // Existence is read once here and cached, so later changes on disk are not reflected; a null
      // item counts as not existing.
      SourceFileSystemItemExists = sourceFileSystemItem?.Exists ?? false;
      DestinationState = destinationState;
      DestinationFileSystemItem = destinationFileSystemItem;
      DestinationItemExists = destinationFileSystemItem?.Exists ?? false;
      DestinationSyncPath = destinationSyncPath;
    }

    private CanRemoteMoveResult(CanRemoteMove canRemoteMove)
    {
      // Assigning a default instance first zeroes every auto-property, which leaves both states at
      // the enum's zero value, the items and path null, and both existence flags false.
      this = new CanRemoteMoveResult();
      CanRemoteMove = canRemoteMove;
    }

    public override string ToString()
    {
      // A false flag prints as deleted even when the item was null, as in the static results.
      var fileExists = (SourceFileSystemItemExists) ? "exists" : "deleted";
      var destinationExists = (DestinationItemExists) ? "exists" : "deleted";
      return string.Format("CanRemoteMove:{0} Source:{1}/{2} Destination:{3}/{4}",
          CanRemoteMove, SourceState, fileExists, DestinationState, destinationExists);
    }

    /// <summary>
    /// These shared instances are built by the private constructor, so only their verdict carries
    /// information.
    /// </summary>
    public static CanRemoteMoveResult Unsupported { get; } = new CanRemoteMoveResult(CanRemoteMove.Unsupported);
    public static CanRemoteMoveResult RestoreRequired { get; } = new CanRemoteMoveResult(CanRemoteMove.RestoreRequired);
    public static CanRemoteMoveResult CannotMoveDueToLock { get; } = new CanRemoteMoveResult(CanRemoteMove.CannotMoveDueToLock);
    public static CanRemoteMoveResult CannotMoveDueToConflictAtDestination { get; } = new CanRemoteMoveResult(CanRemoteMove.CannotMoveDueToConflictAtDestination);
  }
}
