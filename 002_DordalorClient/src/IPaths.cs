/*
 * Declares the file-system locations the client works with. These cover per-user and machine-wide
 * storage roots, log files, the database, and stored data for sync points, exclusions, policies,
 * quotas, endpoints and the drive.
 */
namespace Dordalor.Client {
	public interface IPaths {

		string UserStoragePath { get; }
		string MachineStoragePath { get; }
		string LogPath { get; }
		string LogFilePath { get; }
        string ArgumentProcessorLogFilePath { get; }
        string DbPath { get; }
		string SyncPointsPath { get; }
        string UserExclusionsPath { get; }
        /// <summary>
        /// Exclusions come from four separate sources (user, global, policy, folder), and each has
        /// its own path.
        /// </summary>
        string GlobalExclusionsPath { get; }
        string PolicyExclusionsPath { get; }
        string FolderExclusionsPath { get; }
        string ErrorPath { get; }
		string ServerOverridePath { get; }
		string GlobalCleanupPath { get; }
		string StorageEndpointsPath { get; }
		string QuotasPath { get; }
		string RegionalOrchestrationLayersPath { get; }
        string PolicyPath { get; }
        string DriveCachePath { get;}
        string DriveConfigurationPath { get;}

    }
}
