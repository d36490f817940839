using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop
{
    public static partial class COMInterop
    {
        /// <summary>
        /// A shell item id list the shell allocated; disposing it frees the list.
        /// </summary>
        public sealed class PIDL : SafeHandle
        {
            public PIDL()
                : base(IntPtr.Zero, true)
            {
            }

            public override bool IsInvalid => handle == IntPtr.Zero;

            protected override bool ReleaseHandle()
            {
                Marshal.FreeCoTaskMem(handle);
                return true;
            }
        }
    }
}
