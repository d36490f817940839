namespace Dordalor.Client.Sync.FolderMigration
{
  /// <summary>
  /// Represents the operations that can be executed on a given state of the SyncPoint migration state machine
  /// </summary>
  public interface IFolderMigrationState
  {
    /// <summary>
    /// Migrates the Syncpoint to the next state
    /// </summary>
    /// <returns>the next migration state</returns>
    IFolderMigrationState Migrate();
  }
}
