namespace Dordalor.Client.Drive
{
    // The outcomes of the drive's file system operations. Their values are the NT status codes
    // (ntstatus.h) the driver is answered with, so each casts straight to NTSTATUS.

    public enum OpenFileResult : uint
    {
        Success = 0x00000000,
        AccessViolation = 0xC0000005,
        InvalidParameter = 0xC000000D,
        AccessDenied = 0xC0000022,
        ObjectNameInvalid = 0xC0000033,
        ObjectPathNotFound = 0xC000003A,
        SharingViolation = 0xC0000043,
        DeletePending = 0xC0000056,
    }

    public enum SetAttributesResult : uint
    {
        Success = 0x00000000,
        AccessViolation = 0xC0000005,
        InvalidParameter = 0xC000000D,
        AccessDenied = 0xC0000022,
        ObjectNameCollision = 0xC0000035,
        NotSupported = 0xC00000BB,
        DirectoryNotEmpty = 0xC0000101,
        CannotDelete = 0xC0000121,
    }

    public enum QueryInformationResult : uint
    {
        Success = 0x00000000,
        AccessViolation = 0xC0000005,
    }

    public enum DirectoryListingResult : uint
    {
        UnexpectedNetworkError = 0xC00000C4,
        BadNetworkPath = 0xC00000BE,
    }
}
