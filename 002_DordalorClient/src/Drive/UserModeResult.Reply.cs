/*
 * Builds the reply sent to the driver: a USER_MODE_RESULT head with the request's serial number,
 * status, information count, attributes and file size, followed by the data bytes. The two pointer
 * constructors first copy a native structure, the second with a trailing name, into a managed
 * array and then pass it to the main constructor.
 */
namespace Dordalor.Client.Drive
{
    #region Usings

    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    using Dordalor.Client.Drive.Driver;
    using Dordalor.Client.Drive.Interop;

    #endregion

    /// <summary>
    /// Builds the reply buffer: the reply head followed by the data, cut to the room the request
    /// gave (a cut reply says BufferOverflow).
    /// </summary>
    public partial class UserModeResult
    {
        private static readonly int HEADER_SIZE = Marshal.SizeOf(typeof(USER_MODE_RESULT));

        public unsafe UserModeResult(
            DriverRequest driverRequest,
            NTSTATUS status,
            ArraySegment<byte> data,
            uint? dataSize,
            System.IO.FileAttributes fileAttributes,
            ulong fileSize)
        {
            // Sends the smaller of the segment length and dataSize; for example, 100 bytes with a
            // dataSize of 40 gives 40.
            var count = (int)Math.Min((uint)data.Count, dataSize ?? (uint)data.Count);
            // A ResultBufferSize of 0 sets no cap. With count 40 and room for 16, only 16 bytes go
            // back.
            if (driverRequest.ResultBufferSize > 0 && count > driverRequest.ResultBufferSize)
            {
                count = (int)driverRequest.ResultBufferSize;
                // Only Success turns into BufferOverflow; an error status is kept as it is.
                if (status == NTSTATUS.Success)
                {
                    status = NTSTATUS.BufferOverflow;
                }
            }

            this.status = status;
            this.resultBuffer = new byte[HEADER_SIZE + count];
            // With data, information is the number of bytes actually sent. With no data, dataSize
            // (or 0) is reported unchanged.
            var head = new USER_MODE_RESULT
            {
                serialNumber = driverRequest.SerialNumber,
                status = status,
                information = data.Count > 0 ? (uint)count : dataSize ?? 0,
                fileAttributes = (uint)fileAttributes,
                fileSize = fileSize,
            };
            fixed (byte* b = this.resultBuffer)
            {
                *(USER_MODE_RESULT*)b = head;
            }

            // An empty segment is never read, so its array is not touched.
            if (count > 0)
            {
                Buffer.BlockCopy(data.Array, data.Offset, this.resultBuffer, HEADER_SIZE, count);
            }
        }

        /// <summary>
        /// Replies with a copy of the size bytes of the structure at data.
        /// </summary>
        public unsafe UserModeResult(DriverRequest driverRequest, NTSTATUS status, void* data, int size)
            : this(driverRequest, status, new ArraySegment<byte>(Copy(data, size)), null, default(System.IO.FileAttributes), 0)
        {
        }

        /// <summary>
        /// Replies with the structure at data whose last field is a name: the name is written at
        /// namePtr, its byte length into nameLength.
        /// </summary>
        public unsafe UserModeResult(DriverRequest driverRequest, NTSTATUS status, void* data, string name, ref uint nameLength, char* namePtr)
            : this(driverRequest, status, new ArraySegment<byte>(CopyWithName(data, name, ref nameLength, namePtr)), null, default(System.IO.FileAttributes), 0)
        {
        }

        private static unsafe byte[] Copy(void* data, int size)
        {
            var bytes = new byte[size];
            Marshal.Copy(new IntPtr(data), bytes, 0, size);
            return bytes;
        }

        private static unsafe byte[] CopyWithName(void* data, string name, ref uint nameLength, char* namePtr)
        {
            var nameBytes = Encoding.Unicode.GetBytes(name ?? string.Empty);
            nameLength = (uint)nameBytes.Length;
            // headSize is the byte offset of namePtr within the structure. The fixed fields before
            // it are copied, and the name bytes follow them; "ab" adds 4 bytes and sets nameLength
            // to 4.
            var headSize = (int)((byte*)namePtr - (byte*)data);
            var bytes = new byte[headSize + nameBytes.Length];
            // nameLength is set before this copy, so when it lies inside the structure ahead of
            // the name, the copied head carries the new length.
            Marshal.Copy(new IntPtr(data), bytes, 0, headSize);
            Buffer.BlockCopy(nameBytes, 0, bytes, headSize, nameBytes.Length);
            return bytes;
        }
    }
}
