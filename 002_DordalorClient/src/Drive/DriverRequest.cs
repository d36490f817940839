using System;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Driver;
using static Dordalor.Client.Drive.Interop.NtDll;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// One request read from the driver: its head and the record that follows it.
    /// </summary>
    public class DriverRequest
    {
        private static readonly int HEADER_SIZE = Marshal.SizeOf(typeof(TRANSFER_EVENT_USER));

        private readonly TRANSFER_EVENT_USER header;

        public DriverRequest(byte[] buffer)
        {
            header = ArraySegmentEx.BlitTo<TRANSFER_EVENT_USER>(new ArraySegment<byte>(buffer));
            var size = Math.Min(Convert.ToInt32(header.structSize), buffer.Length);
            Data = new ArraySegment<byte>(buffer, HEADER_SIZE, Math.Max(0, size - HEADER_SIZE));
        }

        public uint SerialNumber => header.serialNumber;

        public IRP_MJ MJ_CODE => header.MJ_CODE;

        public uint Flags => header.flags;

        public FILE_INFORMATION_CLASS FileInformationClass => (FILE_INFORMATION_CLASS)header.informationClass;

        public FS_INFORMATION_CLASS FsInformationClass => (FS_INFORMATION_CLASS)header.informationClass;

        /// <summary>
        /// The most bytes the reply data may take.
        /// </summary>
        public uint ResultBufferSize => header.resultBufferSize;

        /// <summary>
        /// The request record (CREATE_EVENT, READFILE_CONTROL_EVENT ...) with its payload.
        /// </summary>
        public ArraySegment<byte> Data { get; }

        public override string ToString() => $"{MJ_CODE} #{SerialNumber}";
    }
}
