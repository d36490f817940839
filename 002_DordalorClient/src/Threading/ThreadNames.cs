namespace Dordalor.Client.Threading
{
    /// <summary>
    /// Names of the named channels that are spelled out of their locator, as NamedChannel logs them.
    /// </summary>
    public static class ThreadNames
    {
        public const string UPGRADE_TO_POLICY_EXCLUSIONS_REQUIRED = "Upgrade.UpgradeToPolicyExclusionsRequired";

        public const string MIGRATE_NESTED_SYNCPOINTS = "Upgrade.MigrateNestedSyncPoints";
    }
}
