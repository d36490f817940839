/*
 * Generic wrapper over Marshal.PtrToStructure that casts the unmanaged structure at a pointer to
 * T.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop
{
    public static class AdvancedMarshal
    {
        public static T PtrToStructure<T>(IntPtr ptr)
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }
    }
}
