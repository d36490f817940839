namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Who holds the lock on a file, from this device to other users or applications.
    /// </summary>
    public enum FileLockOrigin
    {
        MeOnThisDevice,
        MeOnOtherDevice,
        OfficeOnline,
        OtherUser,
        OtherApplication,
        /// <summary>
        /// A lock set by an administrator; the in-use badge shows it in its alert colour.
        /// </summary>
        Admin
    }
}
