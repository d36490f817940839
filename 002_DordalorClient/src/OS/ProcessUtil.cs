using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using log4net;
using Dordalor.Client.Cache;

namespace Dordalor.Client.OS
{
    /// <summary>
    /// Process helpers shared by the platforms; finding the programs that hold a file is left to
    /// each platform.
    /// </summary>
    public abstract class ProcessUtil : IProcessUtil
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProcessUtil));

        private const int ERROR_SHARING_VIOLATION = 32;
        private const int ERROR_LOCK_VIOLATION = 33;

        public void StartAndForget(string processName)
        {
            try
            {
                using (Process.Start(processName))
                {
                }
            }
            catch (Exception ex)
            {
                log.Warn($"Could not start {processName}", ex);
            }
        }

        /// <summary>
        /// True for the sharing and lock violations Windows reports when another program holds
        /// the file.
        /// </summary>
        public bool IsFileLockedByApplication(Exception ex)
        {
            if (!(ex is IOException))
            {
                return false;
            }

            var errorCode = ex.HResult & 0xFFFF;
            return errorCode == ERROR_SHARING_VIOLATION || errorCode == ERROR_LOCK_VIOLATION;
        }

        public abstract ApplicationInfo[] GetApplicationsLockingTheFile(SyncPath syncPath);

        public abstract ApplicationInfo GetApplicationInfo(int pid);

        public string GetProcessName(int? processId) => ProcessHelper.GetProcessName(processId);
    }
}
