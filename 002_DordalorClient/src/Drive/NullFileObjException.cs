/*
 * Reports a request whose file object is null with InvalidHandle, naming the requesting process.
 */
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    public class NullFileObjException : FileSystemException
    {
        public NullFileObjException(IFileSystemRequestInfo driverEvent) : base(NTSTATUS.InvalidHandle, $"{driverEvent.GetProcessLoggingName()} sent a null file object")
        {
        }
    }
}
