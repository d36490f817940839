using System;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The connection to the file-system driver: mounts the drive letter and serves the driver's
    /// requests until cancelled.
    /// </summary>
    public interface IFileSystemDriverHandler : IDisposable
    {
        Version Version { get; }

        string BuildId { get; }

        DateTime TimeStamp { get; }

        void Mount();

        void RunDrive();

        void CancelIO();
    }
}
