/*
 * Casts the untyped Marshal.PtrToStructure result to the requested type T.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop
{
    public static class AdvancedMarshal
    {
        public static T PtrToStructure<T>(IntPtr ptr)
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        } 
    }
}
