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
        OtherApplication
    }
}
