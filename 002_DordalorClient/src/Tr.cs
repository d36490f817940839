namespace Dordalor.Client
{
    /// <summary>
    /// Log texts of the backup-folder mapping (BackupFolderSet), written from their keys; the format
    /// items match the arguments each caller passes.
    /// </summary>
    internal static class Tr
    {
        public const string ___Waiting_for_connection_to_Dordalor_server_in_order_to_map_backup_folders = "... Waiting for connection to Dordalor server in order to map backup folders";
        public const string Mapping_folders_specified_for_backup = "Mapping folders specified for backup";
        public const string Mapping_default_backup_folders = "Mapping default backup folders";
        /// <summary>
        /// {0} receives the folder that is already mapped.
        /// </summary>
        public const string __is_already_mapped = "{0} is already mapped";
        public const string Not_mapping___because_it_was_purposely_unmapped_previously = "Not mapping {0} because it was purposely unmapped previously";
        /// <summary>
        /// Two format items, the folder and then the reason. A caller passing fewer arguments makes
        /// string.Format throw FormatException.
        /// </summary>
        public const string ___Can_t_map_folder___0______reason___1_ = "... Can't map folder '{0}' (reason: {1})";
        public const string ___Failed_mapping_folder___0__this_is_properly_a_bug___please_report_it___ = "... Failed mapping folder {0}: this is probably a bug, please report it";
        /// <summary>
        /// {0} receives the folder, {1} the failure that caused the rollback.
        /// </summary>
        public const string __Failed_to_create_folder__0_____rolling_back______1_ = "Failed to create folder {0}, rolling back: {1}";
        /// <summary>
        /// The single format item receives the list of excluded paths.
        /// </summary>
        public const string Client_is_being_forced_to_map_on_path__0__but_system_excludes_the_following_paths = "Client is being forced to map on a path but system excludes the following paths: {0}";
    }
}
