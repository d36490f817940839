namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Builds the file system DriveHandlerImpl mounts, for the driver's options and volume label.
    /// </summary>
    public delegate IFileSystemWithWatcherEvent ConstructFileSystemDelegate(DriverOptions driverOptions, string volumeLabel);
}
