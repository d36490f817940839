namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// NT status codes (ntstatus.h) that the drive returns to the driver.
    /// </summary>
    public enum NTSTATUS : uint
    {
        /// <summary>
        /// The top two bits give the severity: 00 success, 10 warning, 11 error. So 0x80000005 is a
        /// warning and 0xC0000001 an error.
        /// </summary>
        Success = 0x00000000,
        Pending = 0x00000103,
        /// <summary>
        /// BufferOverflow is a warning: the buffer holds partial data. NoMoreFiles ends a directory
        /// listing.
        /// </summary>
        BufferOverflow = 0x80000005,
        NoMoreFiles = 0x80000006,
        Unsuccessful = 0xC0000001,
        NotImplemented = 0xC0000002,
        InvalidInfoClass = 0xC0000003,
        InvalidHandle = 0xC0000008,
        InvalidParameter = 0xC000000D,
        NoSuchFile = 0xC000000F,
        InvalidDeviceRequest = 0xC0000010,
        EndOfFile = 0xC0000011,
        AccessDenied = 0xC0000022,
        ObjectNameInvalid = 0xC0000033,
        ObjectNameNotFound = 0xC0000034,
        ObjectNameCollision = 0xC0000035,
        ObjectPathNotFound = 0xC000003A,
        PrivilegeNotHeld = 0xC0000061,
        DiskFull = 0xC000007F,
        FileIsADirectory = 0xC00000BA,
        NotSupported = 0xC00000BB,
        UnexpectedNetworkError = 0xC00000C4,
        UnexpectedIoError = 0xC00000E9,
        DirectoryNotEmpty = 0xC0000101,
        NotADirectory = 0xC0000103,
        CannotDelete = 0xC0000121,
        FileClosed = 0xC0000128,
    }
}
