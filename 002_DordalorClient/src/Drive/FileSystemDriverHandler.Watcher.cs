/*
 * For each change on the drive, builds one request buffer and sends it to the driver with
 * DeviceIoControl. The buffer is a SYNC_WATCHER_EVENT head carrying the action, the filter and the
 * path's byte length, followed by the path in UTF-16.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Dordalor.Client.Drive.Driver;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    public partial class FileSystemDriverHandler
    {
        /// <summary>
        /// Passes a change on the drive to the driver, which raises it to Explorer's change
        /// notifications; a refused call is only logged.
        /// </summary>
        private unsafe void DriverStructAdapter_FileSystemWatcherEventOccurred(object sender, string filePath, FILE_NOTIFY_CHANGE filterMatch, FILE_ACTION action)
        {
            // A null path becomes empty, so pathLength is 0 and the driver gets the head alone.
            var pathBytes = Encoding.Unicode.GetBytes(filePath ?? string.Empty);
            var headSize = Marshal.SizeOf(typeof(SYNC_WATCHER_EVENT));
            var request = new byte[headSize + pathBytes.Length];
            // Pinning lets the head be written through a pointer, with the path copied directly
            // behind it at headSize.
            fixed (byte* b = request)
            {
                *(SYNC_WATCHER_EVENT*)b = new SYNC_WATCHER_EVENT { action = action, filter = filterMatch, pathLength = (uint)pathBytes.Length };
                Marshal.Copy(pathBytes, 0, new IntPtr(b + headSize), pathBytes.Length);
                if (!Kernel32.DeviceIoControl(deviceHandle, IOCTL_SYNC_WATCHER_EVENT, b, request.Length, null, 0, out uint _, null))
                {
                    // A refused call is only logged at debug level; the change is not sent again.
                    log.Debug($"Change of {filePath} ({action}) not passed to the driver: {(Win32Error)(uint)Marshal.GetLastWin32Error()}");
                }
            }
        }
    }
}
