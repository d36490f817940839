namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    #region ENUMERATIONS

    /// <summary>
    /// Sync point reshare options
    /// </summary>
    public enum SyncPointClientResharingPermission
    {
        /// <summary>
        /// Not shared
        /// </summary>
        None = 0,

        /// <summary>
        /// Share with everybody (managed account only)
        /// </summary>
        AllowAll = 1,

        /// <summary>
        /// Share with the same users as in Main Window
        /// </summary>
        AllowIntended = 2,

        /// <summary>
        /// Resharing disabled
        /// </summary>
        OwnerOnly = 3
    }
    #endregion
}
