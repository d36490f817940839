namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
    /// <summary>
    /// Badge icon to display.
    /// </summary>
    public enum InUseBadgeIcon
    {
        /// <summary>
        /// Synchronized
        /// </summary>
        Normal,

        /// <summary>
        /// Locked
        /// </summary>
        Lock,

        /// <summary>
        /// Currently editing
        /// </summary>
        Editing,

        /// <summary>
        /// Currently syncing
        /// </summary>
        Syncing,

        /// <summary>
        /// File issue - could not open file, error opening file, or other badly wrong.
        /// </summary>
        Issue
    }
}
