/*
 * Carries the NTSTATUS a driver request ended with, plus a byte buffer. Each constructor shown
 * chains to a fuller one, filling an empty or caller-supplied buffer and default attributes and
 * size where none are given.
 */
namespace Dordalor.Client.Drive
{
    #region Usings

    using System;

    using Dordalor.Client.Drive.Interop;

    #endregion

    public partial class UserModeResult
    {
        private readonly NTSTATUS status;
        private readonly byte[] resultBuffer;

        /// <summary>
        /// Status-only result: passes an empty ArraySegment, no data size, default file attributes
        /// and zero file size.
        /// </summary>
        public UserModeResult(DriverRequest driverRequest, NTSTATUS status)
            : this(driverRequest, status, new ArraySegment<byte>(), null, default(System.IO.FileAttributes), 0)
        {
        }

        /// <summary>
        /// Reports a data size, file size and attributes without payload bytes, so the segment
        /// passed on is empty.
        /// </summary>
        public UserModeResult(
            DriverRequest driverRequest,
            NTSTATUS status,
            uint dataSize,
            ulong fileSize,
            System.IO.FileAttributes fileAttributes)
            : this(driverRequest, status, new ArraySegment<byte>(), dataSize, fileAttributes, fileSize)
        {
        }

        /// <summary>
        /// Wraps the whole caller's buffer in an ArraySegment, and a null buffer throws
        /// ArgumentNullException there; dataSize stays null unless given.
        /// </summary>
        public UserModeResult(
            DriverRequest driverRequest, NTSTATUS status, byte[] buffer, uint? dataSize = null)
            : this(driverRequest, status, new ArraySegment<byte>(buffer), dataSize, default(System.IO.FileAttributes), 0)
        {
        }

        public NTSTATUS Status
        {
            get
            {
                return this.status;
            }
        }

        public byte[] ResultBuffer
        {
            get
            {
                return this.resultBuffer;
            }
        }

        public override string ToString()
        {
            // With an empty buffer only the status is printed; otherwise the byte count follows,
            // as in "{status}, 16 bytes" for a 16-byte buffer.
            if (this.resultBuffer.Length == 0)
            {
                return this.status.ToString();
            }

            return string.Format("{0}, {1} bytes", this.status, this.resultBuffer.Length);
        }
    }
}
