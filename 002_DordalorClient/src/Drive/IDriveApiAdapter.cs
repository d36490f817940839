namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The handle of the drive's API that ReaderWriterDriveHandler passes through its download
    /// calls (TDriveApiAdapter of DriveHandler). No member of it is called.
    /// </summary>
    public interface IDriveApiAdapter
    {
    }
}
