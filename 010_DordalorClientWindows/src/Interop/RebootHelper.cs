/*
 * Restarts the machine by enabling the shutdown privilege on the current process token and then
 * calling ExitWindowsEx, which needs that privilege. Each native call gates the next one, and any
 * failure returns false.
 */
using System;
using System.Diagnostics;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.Interop
{
    public static class RebootHelper
    {
        public static bool RebootMachine()
        {
            IntPtr tokenHandle;
            if (NativeMethods.OpenProcessToken(Process.GetCurrentProcess().Handle,
                                               NativeMethods.TOKEN_ADJUST_PRIVILEGES | NativeMethods.TOKEN_QUERY, out tokenHandle))
            {
                // Fills a single privilege entry (count 1) whose attributes mark it as enabled.
                NativeMethods.TOKEN_PRIVILEGES tokenPrivs = new NativeMethods.TOKEN_PRIVILEGES();
                tokenPrivs.PrivilegeCount = 1;
                tokenPrivs.Privileges.Attributes = NativeMethods.SE_PRIVILEGE_ENABLED;
                // Looks up the shutdown privilege's identifier and writes it straight into that
                // entry.
                if (NativeMethods.LookupPrivilegeValue(string.Empty, NativeMethods.SE_SHUTDOWN_NAME, out tokenPrivs.Privileges.pLuid))
                {
                    if (
                        NativeMethods.AdjustTokenPrivileges(tokenHandle, false, ref tokenPrivs, 0, IntPtr.Zero,
                                                            IntPtr.Zero))
                    {
                        return NativeMethods.ExitWindowsEx(NativeMethods.EWX_REBOOT, 0);
                    }
                }
            }
            // Reached when opening the token, the lookup or the privilege adjustment fails.
            return false;
        }
    }
}
