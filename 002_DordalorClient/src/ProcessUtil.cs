/*
 * Reports which processes have a file locked, using the Windows Restart Manager, and describes
 * single processes by id. The lookup opens a session, registers the one path, and calls RmGetList
 * twice: first for the count, then to fill a sized array. The session ends in a finally block.
 * Every failure along the way yields null, which GetApplicationsLockingTheFile turns into an empty
 * array. GetApplicationInfo substitutes the not-available marker when the process or its name
 * can't be read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.OS;

namespace Dordalor.Client
{
    public class ProcessUtil : OS.ProcessUtil
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProcessUtil));

        /// <summary>
        /// This value seeds the reboot-reasons argument of RmGetList, and the result is not read
        /// afterwards.
        /// </summary>
        private const int RmRebootReasonNone = 0;
        private const int CCH_RM_MAX_APP_NAME = 255;
        private const int CCH_RM_MAX_SVC_NAME = 63;

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmRegisterResources(uint sessionHandle, 
            uint nFiles,
            string[] fileNames, 
            uint applicationsCount,
            [In] RM_UNIQUE_PROCESS[] rgApplications,
            uint servicesCount, string[] services);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Auto)]
        private static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmEndSession(uint pSessionHandle);
        
        [DllImport("rstrtmgr.dll")]
        private static extern int RmGetList(uint pSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, 
            [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint pRebootReasons);


        enum RM_APP_TYPE
        {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000
        }

        /// <summary>
        /// The process id and start time together identify one process instance, which lets the
        /// native side tell it apart from a later process that reuses the id. The field order must
        /// match the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RM_UNIQUE_PROCESS
        {
            public int ProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        /// <summary>
        /// Unicode with fixed-size inline strings reproduces the native layout. The sizes are the
        /// max constants plus one, for 256 and 64 characters including the terminator.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string AppName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string ServiceShortName;

            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint SessionId;

            [MarshalAs(UnmanagedType.Bool)]
            public bool Restartable;
        }

        private Process[] GetProcessesWhoIsLockingFile(SyncPath syncPath)
        {
            uint pSessionHandle;

            // Each call uses a fresh random session key, so concurrent lookups get separate
            // sessions.
            string sessionKey = Guid.NewGuid().ToString();
            var result = RmStartSession(out pSessionHandle, 0, sessionKey);
            // A nonzero result means no session was opened. The method returns before the try
            // block, so RmEndSession is never called with an invalid handle.
            if (result != 0)
            {
                log.Warn(
                    $"Could not get note that the IShellService object is active on this thread -- forced to leak a reference");
                return null;
            }

            try
            {
                uint pnProcInfoNeeded = 0;
                uint pnProcInfo = 0;
                uint lpdwRebootReasons = RmRebootReasonNone; // currently ignored

                var path = syncPath.CalculateOriginalPath();
                string[] resources = {path}; // Just checking on one resource.

                // Only the one file is registered, with no applications or services.
                result = RmRegisterResources(pSessionHandle, (uint) resources.Length, resources, 0, null, 0, null);
                if (result != 0)
                {
                    log.Warn($"Could not register file paths with restart manager");
                    return null;
                }

                // The first call passes a null array and a capacity of 0. If any process holds the
                // file, it returns 234 along with the needed count. If none does, it returns 0,
                // and the code falls through to null, which the caller turns into an empty array.
                result = RmGetList(pSessionHandle, out pnProcInfoNeeded, ref pnProcInfo, null, ref lpdwRebootReasons);
                if (result == 234 /*ERROR_MORE_DATA*/)
                {
                    var processInfo = new RM_PROCESS_INFO[pnProcInfoNeeded];
                    // The capacity passed in is the count reported by the first call.
                    pnProcInfo = pnProcInfoNeeded;

                    // The lock holders can change between the two calls. If the list has grown,
                    // this call fails again, and the failure is only logged.
                    result = RmGetList(pSessionHandle, out pnProcInfoNeeded, ref pnProcInfo, processInfo, ref lpdwRebootReasons);
                    if (result == 0)
                    {
                        var processes = new List<Process>((int)pnProcInfo);
                        // After the second call, pnProcInfo holds the number of entries actually
                        // filled, not the array length.
                        for (int i = 0; i < pnProcInfo; i++)
                        {
                            try
                            {
                                processes.Add(Process.GetProcessById(processInfo[i].Process.ProcessId));
                            }
                            catch (ArgumentException) /* catch the error -- in case the process is no longer running */
                            { }
                        }

                        return processes.ToArray();
                    }
                    else
                    {
                        log.Warn("Could not list processes locking resource.");
                    }
                }
                else if (result != 0)
                {
                    log.Warn("Could not list processes locking resource. Failed to get size of result.");
                }
            }
            finally
            {
                // Once started, the session is always ended, including on every early return
                // inside the try block.
                RmEndSession(pSessionHandle);
            }

            return null;
        }

        public override ApplicationInfo[] GetApplicationsLockingTheFile(SyncPath syncPath)
        {
            try
            {
                var processes = GetProcessesWhoIsLockingFile(syncPath);
                if (processes != null)
                {
                    var res = new List<ApplicationInfo>();
                    foreach (var process in processes)
                    {
                        // Entries from the lock list carry only name and id. The third field is
                        // left null.
                        res.Add(new ApplicationInfo(process.ProcessName, process.Id, null));
                    }

                    return res.ToArray();
                }
            }
            catch (Exception ex)
            {
                log.Warn($"Failed to collect information about processes locking file {syncPath}", ex);
            }

            // Returning an empty array rather than null means callers never need a null check.
            return new ApplicationInfo[0];
        }

        public override ApplicationInfo GetApplicationInfo(int pid)
        {
            if (!ProcessHelper.TryGetProcessById(pid, out var process))
            {
                // The pid is kept even when the process can't be found, so callers can still show
                // which id was asked about.
                return new ApplicationInfo(OsRM.ProcessDataNA, pid, OsRM.ProcessDataNA);
            }

            string processName;
            try
            {
                // Reading ProcessName can throw, for example when the process has exited since the
                // lookup. The name then falls back to the marker while the pid stays real.
                processName = process.ProcessName;
            }
            catch
            {
                processName = OsRM.ProcessDataNA;
            }

            string processArguments = ProcessHelper.GetExecutabeForProcess(process);

            return new ApplicationInfo(processName, pid, processArguments);
        }
    }
}
