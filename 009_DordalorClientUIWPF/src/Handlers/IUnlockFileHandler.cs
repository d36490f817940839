using Dordalor.Client.Rest;

namespace Dordalor.Client.UI.WPF.Handlers
{
    public interface IUnlockFileHandler
    {
        void HandleFileUnlockRequest(string path, FileLockTriggeringAction triggeringAction);
    }
}
