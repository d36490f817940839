/*
 * Reports an unknown file object with InvalidHandle, naming the requesting process and the file
 * object.
 */
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    public class NoSuchFileException : FileSystemException
    {
        public NoSuchFileException(IFileSystemRequestInfo driverEvent) : base(NTSTATUS.InvalidHandle, $"Process: {driverEvent.GetProcessLoggingName()}, File object: {driverEvent.FileObj}")
        {
        }
    }
}
