namespace Dordalor.Client.Resources
{
    /// <summary>
    /// Display texts of a sync point's data security status (PolicyProtectionStatus): the
    /// antivirus scan results and the status of a feature that does not apply.
    /// </summary>
    public static class Resources
    {
        public const string AVSScanResultContent = "Content";
        public const string AVSScanResultSafe = "Safe";
        public const string SPFeatureStatusNA = "N/A";
    }
}
