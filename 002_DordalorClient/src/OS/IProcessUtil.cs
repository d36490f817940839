/*
 * Wraps operating system process access: launching a process, finding which applications hold a
 * file, and resolving process ids to names or ApplicationInfo.
 */
using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.OS
{
    public interface IProcessUtil
    {
        void StartAndForget(string processName);
        bool IsFileLockedByApplication(Exception ex);
        ApplicationInfo[] GetApplicationsLockingTheFile(SyncPath syncPath);
        ApplicationInfo GetApplicationInfo(int pid);
        /// <summary>
        /// Takes a nullable id, so callers can pass an absent process id straight through.
        /// </summary>
        string GetProcessName(int? processId);
    }
}
