/*
 * Shell watcher whose three operations all throw NotSupportedException, so any call to it fails
 * immediately instead of tracking open windows or paths.
 */
using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    public class DisabledShellWatcher : IShellWatcher
    {
        public void EnsureOpenWindows(int processId, SyncPath syncPath)
        {
            throw new NotSupportedException();
        }

        public void OpenSharedSection()
        {
            throw new NotSupportedException();
        }

        public void EnsurePathOpen(int processId, SyncPath syncPath)
        {
            throw new NotSupportedException();
        }
    }
}
