namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Used by interop notification.
    /// </summary>
    public enum FileInUseStatus
    {
        /// <summary>
        /// Starts at 1, so a zero value is not a valid status.
        /// </summary>
        Opened = 1,
        Edited,
        Closed,
    }
}
