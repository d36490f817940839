using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    /// <summary>
    /// Opaque handle the native drive gives for a download (BeginDownload, DownloadDataReady, DownloadAborted); it crosses the native boundary as a pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WebDriveDownloadToken
    {
        private readonly IntPtr handle;
    }
}
