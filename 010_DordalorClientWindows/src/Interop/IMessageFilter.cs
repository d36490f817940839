/*
 * Declares the standard OLE message filter interface, through which a single-threaded apartment
 * decides how to treat incoming calls, calls the callee rejected, and messages that arrive during
 * an outgoing call.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop
{
    [ComImport]
    [Guid("00000016-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int HandleInComingCall([In][MarshalAs(UnmanagedType.I4)] int dwCallType,
             [In] IntPtr hTaskCaller, [In][MarshalAs(UnmanagedType.U4)] int dwTickCount, [In] IntPtr lpInterfaceInfo);

        /// <summary>
        /// PreserveSig hands back the int unchanged instead of throwing; -1 cancels the rejected
        /// call, and 0 or more retries it after about that many milliseconds.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int RetryRejectedCall([In] IntPtr hTaskCallee, [In][MarshalAs(UnmanagedType.U4)] int dwTickCount,
             [In][MarshalAs(UnmanagedType.I4)] int dwRejectType);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int MessagePending([In] IntPtr hTaskCallee, [In][MarshalAs(UnmanagedType.U4)] int dwTickCount,
            [In][MarshalAs(UnmanagedType.I4)] int dwPendingType);
    }
}
