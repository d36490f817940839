namespace Dordalor.Client.SyncStatus
{
    /// <summary>
    /// Specifies if the item has been excluded by a user or an administrator
    /// </summary>
    public enum SyncStatusExclusionPolicyType
    {
        /// <summary>
        /// The file is not excluded
        /// </summary>
        None = 0,

        /// <summary>
        /// The file has been excluded by the user
        /// </summary>
        User = 1,

        /// <summary>
        /// The file has been excluded by a master exclusion list or by an administrator
        /// </summary>
        Administrator = 2,

        /// <summary>
        /// The file has been excluded by platform-specific rule (example: a Linux-reserved filename)
        /// </summary>
        PlatformSpecific = 3
    }

    /// <summary>
    /// A <see cref="SyncIssueItem"/> that has been excluded
    /// </summary>
    public interface IExclusionSyncIssueItem
    {
        /// <summary>
        /// The <see cref="SyncStatusExclusionPolicyType"/> responsible for the exclusion
        /// </summary>
        SyncStatusExclusionPolicyType ExclusionPolicyType { get; }
    }
}
