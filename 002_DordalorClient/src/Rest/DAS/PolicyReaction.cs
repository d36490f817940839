namespace Dordalor.Client.Rest.DAS
{
    /// <summary>
    /// DLP policy reaction.
    /// </summary>
    public enum PolicyReaction : short
    {
        /// <summary>
        /// Unknown action.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// No action will be taken.
        /// </summary>
        Allow = 1,

        /// <summary>
        /// File will not be uploaded.
        /// </summary>
        Disallow = 2,

        /// <summary>
        /// Admins will be warned.
        /// </summary>
        Warn = 3,
    }
}
