using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Follows, for each process that opens items on the drive, the drive folder its window shows
    /// last. A request from a process that no longer runs has no window to show it in
    /// (NoShellWindowException). Opening a path or the drive's own folder hands it to the shell.
    /// </summary>
    public class ShellWatcher : IShellWatcher, IInitializable
    {
        private readonly ConcurrentDictionary<int, SyncPath> openWindows = new ConcurrentDictionary<int, SyncPath>();
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void EnsureOpenWindows(int processId, SyncPath syncPath)
        {
            try
            {
                using (Process.GetProcessById(processId))
                {
                }
            }
            catch (ArgumentException ex)
            {
                this.openWindows.TryRemove(processId, out _);
                throw new NoShellWindowException($"Process {processId} has no window for {syncPath}", ex);
            }
            this.openWindows[processId] = syncPath;
        }

        public void OpenSharedSection()
        {
            var driveSyncPath = this.serviceLocator.Drive.DriveHandler.SyncPath;
            if (driveSyncPath != null)
            {
                this.serviceLocator.OS.ProcessUtil.StartAndForget(driveSyncPath.CalculateOriginalPath());
            }
        }

        public void EnsurePathOpen(int processId, SyncPath syncPath)
        {
            if (this.openWindows.TryGetValue(processId, out var shown) && shown == syncPath)
            {
                return;
            }
            this.serviceLocator.OS.ProcessUtil.StartAndForget(syncPath.CalculateOriginalPath());
            this.openWindows[processId] = syncPath;
        }
    }
}
