namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Removes the cloud locks of tracked files once they expire.
    /// </summary>
    public interface IFileLockExpirationHandler
    {
    }
}
