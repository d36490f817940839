namespace Dordalor.Client.Drive
{
    /// <summary>
    /// An open file: its content is read and written through Stream.
    /// </summary>
    public interface IOpenFile : IOpenItem
    {
        DriveStream Stream { get; }
    }
}
