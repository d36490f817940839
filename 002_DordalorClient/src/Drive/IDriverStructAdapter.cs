using System;
using System.Threading.Tasks;
using Dordalor.Client.Drive.Driver;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.Drive.Interop.NtDll;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Answers the driver's requests, record by record, and reports the directory changes the
    /// driver passes on to Explorer.
    /// </summary>
    public interface IDriverStructAdapter : IDisposable
    {
        /// <summary>
        /// Raised with the changed path, the notify filter and the action.
        /// </summary>
        event FileSystemWatcherEventHandler FileSystemWatcherEventOccurred;

        /// <summary>
        /// Called once the drive letter is mapped.
        /// </summary>
        void SetDriveName();

        /// <summary>
        /// This stores the handle that every later request on the same file object is looked up by.
        /// </summary>
        Task<UserModeResult> HandleRequest_CREATE(DriverRequest driverRequest, CREATE_EVENT request, CreateFileOptions options, ArraySegment<byte> path);

        /// <summary>
        /// CLEANUP and CLOSE can both arrive for one file object, so each has to cope with the
        /// handle already being gone.
        /// </summary>
        Task<UserModeResult> HandleRequest_CLEANUP(DriverRequest driverRequest, CLEANUP_EVENT request);

        Task<UserModeResult> HandleRequest_CLOSE(DriverRequest driverRequest, CLOSE_EVENT request);

        Task<UserModeResult> HandleRequest_DIRECTORY_CONTROL(DriverRequest driverRequest, FILE_INFORMATION_CLASS fileInformationClass, DIR_CONTROL_EVENT request, DirectoryControlFlags flags, ArraySegment<byte> path);

        Task<UserModeResult> HandleRequest_QUERY_INFORMATION(DriverRequest driverRequest, QUERYINFO_CONTROL_EVENT request);

        Task<UserModeResult> HandleRequest_QUERY_VOLUME_INFORMATION(DriverRequest driverRequest, FS_INFORMATION_CLASS fsInformationClass, QUERYINFO_CONTROL_EVENT request);

        Task<UserModeResult> HandleRequest_FLUSH_BUFFERS(DriverRequest driverRequest, FLUSH_BUFFERS_EVENT request);

        Task<UserModeResult> HandleRequest_READ(DriverRequest driverRequest, READFILE_CONTROL_EVENT request);

        Task<UserModeResult> HandleRequest_WRITE(DriverRequest driverRequest, WRITEFILE_CONTROL_EVENT request, ArraySegment<byte> buffer);

        Task<UserModeResult> HandleRequest_SET_INFORMATION(DriverRequest driverRequest, FILE_INFORMATION_CLASS fileInformationClass, QUERYINFO_CONTROL_EVENT request, uint resultBufferSize, ArraySegment<byte> inputBuffer);
    }
}
