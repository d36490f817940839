namespace Dordalor.Client.UI.WPF.ViewModel.ManageFolders
{
    /// <summary>
    /// Enumeration for types of filters for the Shared(Ownership) dropdown combo box
    /// </summary>
    public enum SharedOptionFilterType
    {
        /// <summary>
        /// Ownership filter values; All, value zero, applies no filtering.
        /// </summary>
        All = 0,
        OwnedByMe = 1,
        OwnedByOthers = 2
    }
}
