using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Follows the Explorer windows that show drive folders.
    /// </summary>
    public interface IShellWatcher
    {
        void EnsureOpenWindows(int processId, SyncPath syncPath);

        void OpenSharedSection();

        void EnsurePathOpen(int processId, SyncPath syncPath);
    }
}
