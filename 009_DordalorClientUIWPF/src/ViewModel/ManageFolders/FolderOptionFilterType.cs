namespace Dordalor.Client.UI.WPF.ViewModel.ManageFolders
{
    /// <summary>
    /// Enumeration for types of filters for the folder(Audience) dropdown combo box
    /// </summary>
    public enum FolderOptionFilterType
    {
        /// <summary>
        /// Audience filter values; All, value zero, applies no filtering.
        /// </summary>
        All = 0,
        Private = 1,
        Shared = 2
    }
}
