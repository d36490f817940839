/*
 * Owns a Windows hook handle and releases it through UnhookWindowsHookEx, treating zero or minus
 * one as invalid.
 */
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace Dordalor.Client.Windows.Interop
{
    public sealed class SafeWindowsHookHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeWindowsHookHandle()
            : base(true)
        {
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            return NativeMethods.UnhookWindowsHookEx(base.handle);
        }
    }
}
