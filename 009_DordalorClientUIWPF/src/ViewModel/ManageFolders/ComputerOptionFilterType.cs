namespace Dordalor.Client.UI.WPF.ViewModel.ManageFolders
{
    /// <summary>
    /// Enumeration for types of filters for the computer(Location) dropdown combo box
    /// </summary>
    public enum ComputerOptionFilterType
    {
        /// <summary>
        /// Location filter values; All, value zero, applies no filtering.
        /// </summary>
        All             = 0,
        Local           = 1,
        OnlineOnly      = 2,
        SyncDrive       = 3
    }
}
