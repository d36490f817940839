namespace Dordalor.Client.Resources
{
    /// <summary>
    /// Logging messages for the work the exclusion set runs on the IO fiber (ExclusionSetBase), and
    /// the message logged when the user exclusions file can't be read.
    /// </summary>
    internal static class IOThreadMessage
    {
        public const string AddExclusion = "Adding exclusion";
        public const string AdminExclusionUpdated = "Admin exclusions updated";
        public const string AdminFoldersToExcludeUpdated = "Admin folders to exclude updated";
        public const string DeserializeUserExclusions = "Failed to read the user exclusions";
        public const string ForgetRemovedExclusions = "Forgetting removed exclusions";
        public const string HandleRemovedFilesExclusions = "Handling removed file exclusions";
        public const string HandleRemovedFoldersExclusions = "Handling removed folder exclusions";
        public const string RemoveExclusions = "Removing exclusions";
        public const string UpdateExclusions = "Updating exclusions";
    }
}
