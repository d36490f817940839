namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// Carries out on the server the moves and renames made locally, as the MoveRenameLocator
    /// holds it.
    /// </summary>
    public interface IRemoteMoveRenamer
    {
    }
}
