/*
 * Names the four file lock operations: lock, unlock, update and info query.
 */
namespace Dordalor.Client.Sync
{
    public enum FileLockOperation
    {
        LockFile,
        UnlockFile,
        UpdateFileLock,
        GetFileLockInfo
    }
}
