namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Where the drive stands: mounted, being unmounted, unmounted, never mounted, or served as
    /// the web drive instead.
    /// </summary>
    public enum DriveState
    {
        NotMounted,
        Mounted,
        Unmounting,
        Unmounted,
        SyncDriveWeb,
    }
}
