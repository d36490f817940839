namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// Follows on disk the moves and renames made in the cloud (RemoteMoveRenamer, fed by
    /// MovesAvailable).
    /// </summary>
    public interface IRemoteMoveRenamer
    {
    }
}
