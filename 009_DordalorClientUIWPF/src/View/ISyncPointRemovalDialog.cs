namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The remove syncpoint dialog.
    /// </summary>
    public interface ISyncPointRemovalDialog
    {
        /// <summary>
        /// Shows the syncpoint remove dialog.
        /// </summary>
        /// <returns>Dialog result.</returns>
        bool? ShowDialog();
    }
}
