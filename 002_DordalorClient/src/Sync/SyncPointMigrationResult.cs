/*
 * Immutable result pairing a sync point migration status with the path and sync point id it
 * concerns.
 */
namespace Dordalor.Client.Sync
{
	public class SyncPointMigrationResult
	{
		public SyncPointMigrationResult(SyncPointMigrationStatus migrationStatus, string path, SyncPointId syncPointId)
		{
			Status = migrationStatus;
			Path = path;
			SyncPointId = syncPointId;
		}

		public SyncPointMigrationStatus Status { get; }
		public string Path { get; }
		public SyncPointId SyncPointId { get; }
	}
}
