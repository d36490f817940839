namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// System error codes (winerror.h) returned by GetLastError and the WNet functions.
    /// </summary>
    public enum Win32Error : uint
    {
        SUCCESS = 0,
        ERROR_INVALID_FUNCTION = 1,
        ERROR_NOT_READY = 21,
        ERROR_NOT_SUPPORTED = 50,
        ERROR_ALREADY_ASSIGNED = 85,
        ERROR_INVALID_PARAMETER = 87,
        ERROR_INSUFFICIENT_BUFFER = 122,
        ERROR_MORE_DATA = 234,
        ERROR_NO_MORE_ITEMS = 259,
        ERROR_MR_MID_NOT_FOUND = 317,
        ERROR_DEVICE_ALREADY_REMEMBERED = 1202,
        ERROR_BAD_PROVIDER = 1204,
        ERROR_TIMEOUT = 1460,
    }
}
