namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Describes client auto update policy.
    /// </summary>
    public enum ClientAutoUpdatePolicy : short
    {
        /// <summary>
        /// Unknown policy.
        /// </summary>
        Unknown,

        /// <summary>
        /// Auto updates disabled regardless of settings.
        /// </summary>
        None,

        /// <summary>
        /// Only critical updates auto approved.
        /// </summary>
        CriticalOnly,

        /// <summary>
        /// All updates auto approved.
        /// </summary>
        All
    }
}
