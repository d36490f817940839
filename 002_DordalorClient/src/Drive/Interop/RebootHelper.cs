using System.Diagnostics;

// ReSharper disable once CheckNamespace
namespace Dordalor.Client.Drive.Interop
{
    using System;

    public static class RebootHelper
    {
        /// <summary>
        /// Returns false as soon as any step fails; true only means the reboot request was
        /// accepted.
        /// </summary>
        public static bool RebootMachine()
        {
            const uint EWX_REBOOT = 0x2;

            IntPtr hToken;

            // open process token
            if (!NativeMethods.OpenProcessToken(Process.GetCurrentProcess().Handle,
                    NativeMethods.TOKEN_ADJUST_PRIVILEGES | NativeMethods.TOKEN_QUERY, out hToken))
            {
                return false;
            }

            // get the LUID for system-shutdown privilege
            var tkp = new NativeMethods.TOKEN_PRIVILEGES();
            tkp.PrivilegeCount = 1;
            // Exactly one privilege entry is set, and it is marked enabled before the lookup fills
            // in its LUID.
            tkp.Privileges.Attributes = NativeMethods.SE_PRIVILEGE_ENABLED;

            // An empty system name looks up the privilege on the local computer.
            if (!NativeMethods.LookupPrivilegeValue(String.Empty, NativeMethods.SE_SHUTDOWN_NAME,
                    out tkp.Privileges.pLuid))
                return false;

            // set privilege to reboot machine
            if (!NativeMethods.AdjustTokenPrivileges(hToken, false, ref tkp, 0, IntPtr.Zero, IntPtr.Zero))
                return false;

            // reboot
            if (!NativeMethods.ExitWindowsEx(EWX_REBOOT, 0))
                return false;

            return true;
        }
    }
}
