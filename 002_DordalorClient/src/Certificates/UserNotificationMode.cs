namespace Dordalor.Client.Certificates
{
    /// <summary>
    /// Describes the user notification mode for a missing certificate
    /// </summary>
    public enum UserNotificationMode
    {
        /// <summary>
        /// Only notify once
        /// </summary>
        Once,
        /// <summary>
        /// Notify periodically
        /// </summary>
        Periodic,
        /// <summary>
        /// Notify explicitly via UI interaction
        /// </summary>
        Implicit,
        /// <summary>
        /// Do not notify
        /// </summary>
        None
    }
}
