namespace Dordalor.Client.Drive.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    ///     Provides a set of static methods for interacting with win32 processes.
    /// </summary>
    internal static class ProcessInterop
    {
        /// <summary>
        ///     Retrieves a handle to the specified process module.
        /// </summary>
        /// <param name="process">The process to retrieve the module handle for.</param>
        public static IntPtr GetMainModuleHandle(Process process)
        {
            if (process == null)
            {
                throw new ArgumentNullException("process");
            }

            // MainModule is disposed after use; the handle comes from GetModuleHandle, which looks
            // up the module by name in the calling process, not in the target process.
            using (var module = process.MainModule)
            {
                IntPtr handle = NativeMethods.GetModuleHandle(module.ModuleName);

                if (handle == IntPtr.Zero)
                {
                    // A zero handle means the lookup failed; the last Win32 error is read right
                    // away so later calls cannot overwrite it.
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                return handle;
            }
        }
    }
}
