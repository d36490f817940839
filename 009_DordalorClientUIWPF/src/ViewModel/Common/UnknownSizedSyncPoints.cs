namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// Enumerates different variants of sync points sets based on calculation result.
    /// </summary>
    public enum UnknownSizedSyncPoints
    {
        /// <summary>
        /// Sync set is empty.
        /// </summary>
        None,

        /// <summary>
        /// Records exist with unknown size.
        /// </summary>
        OneOrMore,

        /// <summary>
        /// All records in set have unknown size.
        /// </summary>
        All,
    }
}
