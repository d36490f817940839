namespace Dordalor.Client.Drive.Driver
{
    /// <summary>
    /// Major function codes of the I/O requests the driver passes on (wdm.h IRP_MJ_*).
    /// </summary>
    public enum IRP_MJ : uint
    {
        CREATE = 0x00,
        CLOSE = 0x02,
        READ = 0x03,
        WRITE = 0x04,
        QUERY_INFORMATION = 0x05,
        SET_INFORMATION = 0x06,
        FLUSH_BUFFERS = 0x09,
        QUERY_VOLUME_INFORMATION = 0x0A,
        DIRECTORY_CONTROL = 0x0C,
        LOCK_CONTROL = 0x11,
        CLEANUP = 0x12,
    }
}
