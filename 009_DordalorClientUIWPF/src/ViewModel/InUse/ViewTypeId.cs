namespace Dordalor.Client.UI.WPF.ViewModel.InUse 
{
    /// <summary>
    /// Popup view type IDs.
    /// </summary>
    public enum ViewTypeId 
    {
        /// <summary>
        /// Offline file available locally
        /// </summary>
        Offline, 

        /// <summary>
        /// File synchronization status
        /// </summary>
        Status,
        
        /// <summary>
        /// File not locked
        /// </summary>
        NotLocked, 
        
        /// <summary>
        /// File locked by others
        /// </summary>
        NonLockOwner, 
        
        /// <summary>
        /// File locked by self
        /// </summary>
        LockOwner
    }
}
