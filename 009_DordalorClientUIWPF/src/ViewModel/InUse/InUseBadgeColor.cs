namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
    /// <summary>
    /// Generalized badge colors.
    /// </summary>
    public enum InUseBadgeColor
    {
        /// <summary>
        /// Inactive
        /// </summary>
        Inactive,

        /// <summary>
        /// Normal at distance
        /// </summary>
        Normal,

        /// <summary>
        /// Caution at distance
        /// </summary>
        Caution,

        /// <summary>
        /// Alert
        /// </summary>
        Alert,

        /// <summary>
        /// A file locked by anyone but an administrator (the badge's lock colour).
        /// </summary>
        Issue
    }
}
