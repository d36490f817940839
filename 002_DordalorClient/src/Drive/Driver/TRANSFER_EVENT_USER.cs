using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Driver
{
    /// <summary>
    /// The head of every request the driver queues: its size, its id (echoed in the reply), the
    /// major function with its flags and information class, and the room the reply may take. The
    /// request record (CREATE_EVENT ...) follows it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TRANSFER_EVENT_USER
    {
        public uint structSize;
        public uint serialNumber;
        public IRP_MJ MJ_CODE;
        public uint flags;
        public uint informationClass;
        public uint resultBufferSize;
    }

    /// <summary>
    /// The head of every reply: the request's id, its status, the information value (bytes
    /// returned or the create result) and, for creates, the item's size and attributes. The
    /// reply data follows it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct USER_MODE_RESULT
    {
        public uint serialNumber;
        public Interop.NTSTATUS status;
        public uint information;
        public uint fileAttributes;
        public ulong fileSize;
    }

    /// <summary>
    /// A directory change the drive reports so Explorer windows refresh; the path follows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYNC_WATCHER_EVENT
    {
        public Interop.FILE_ACTION action;
        public Interop.FILE_NOTIFY_CHANGE filter;
        public uint pathLength;
    }

    public enum SYNC_NP_RESTORE_ERROR : uint
    {
        SUCCESS = 0,
    }

    /// <summary>
    /// Whether the driver found its network provider missing from the provider order and put it
    /// back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYNC_NP_RESTORE_RESULT
    {
        public SYNC_NP_RESTORE_ERROR errorOccured;
        [MarshalAs(UnmanagedType.U1)]
        public bool wasMissed;
        [MarshalAs(UnmanagedType.U1)]
        public bool restored;
    }
}
