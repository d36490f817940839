/*
 * Computes every client storage location from two special folders by combining strings. Nothing is
 * created on disk. Per-user files include the database, sync points, most exclusion lists, caches
 * and logs. The machine-wide root holds global exclusions, global cleanup, drive configuration and
 * the server override.
 */
using System;
using System.IO;

namespace Dordalor.Client
{
    /// <summary>
    /// Per-user data lives under LocalApplicationData\Dordalor, machine-wide data under
    /// CommonApplicationData\Dordalor. Each path is computed once in the constructor.
    /// </summary>
    public class Paths : IPaths
    {
        public Paths()
        {
            // GetFolderPath returns an empty string when a folder can't be resolved, and the paths
            // built from it then become relative to the working directory.
            string userFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var machineFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            
            UserStoragePath = Path.Combine(userFolder, "Dordalor");
            MachineStoragePath = Path.Combine(machineFolder, "Dordalor");

            DbPath = Path.Combine(UserStoragePath, "db.sqlite");
            SyncPointsPath = Path.Combine(UserStoragePath, "sync_points");
            UserExclusionsPath = Path.Combine(UserStoragePath, "user_exclusions");
            // The leaf name is the same as for UserExclusionsPath, but the machine root keeps the
            // two files apart.
            GlobalExclusionsPath = Path.Combine(MachineStoragePath, "user_exclusions");
            PolicyExclusionsPath = Path.Combine(UserStoragePath, "policy_exclusions");
            FolderExclusionsPath = Path.Combine(UserStoragePath, "folder_exclusions");
            GlobalCleanupPath = Path.Combine(MachineStoragePath, "global_cleanup");
            StorageEndpointsPath = Path.Combine(UserStoragePath, "storage_endpoints");
            QuotasPath = Path.Combine(UserStoragePath, "quotas");
            RegionalOrchestrationLayersPath = Path.Combine(UserStoragePath, "regional_orchestration_layers");
            PolicyPath = Path.Combine(UserStoragePath, "policy");
            DriveCachePath = Path.Combine(UserStoragePath, "drivecache");
            DriveConfigurationPath = Path.Combine(MachineStoragePath, "drive");
            
            // Both log file paths below are built from LogPath, so moving LogPath moves them too.
            LogPath = Path.Combine(UserStoragePath, "client_logs");
            LogFilePath = Path.Combine(LogPath, "dordalor.log");
            ArgumentProcessorLogFilePath = Path.Combine(LogPath, "plugin-arg-processor.log");
            
            ErrorPath = Path.Combine(UserStoragePath, "client_error");
            
            // The override lives under the machine root, so every user on the machine sees the
            // same file.
            ServerOverridePath = Path.Combine(MachineStoragePath, "server_override");
        }
        
        /// <summary>
        /// The properties are get-only and set once in the constructor, so the values never change
        /// for the lifetime of an instance.
        /// </summary>
        public string UserStoragePath { get; }
        public string MachineStoragePath { get; }
        public string LogPath { get; }
        public string LogFilePath { get; }
        public string ArgumentProcessorLogFilePath { get; }
        public string DbPath { get; }
        public string SyncPointsPath { get; }
        public string UserExclusionsPath { get; }
        public string GlobalExclusionsPath { get; }
        public string ErrorPath { get; }
        public string ServerOverridePath { get; }
        public string GlobalCleanupPath { get; }
        public string StorageEndpointsPath { get; }
        public string QuotasPath { get; }
        public string PolicyExclusionsPath { get; }
        public string FolderExclusionsPath { get; }
        public string RegionalOrchestrationLayersPath { get; }
        public string PolicyPath { get; }
        public string DriveCachePath { get; }
        public string DriveConfigurationPath { get; }
    }
}
