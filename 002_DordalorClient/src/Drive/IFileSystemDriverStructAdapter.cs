using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The driver's struct adapter as the drive handler and the open folders see it: which items
    /// are open, by which processes, and closing them.
    /// </summary>
    public interface IFileSystemDriverStructAdapter : IDriverStructAdapter
    {
        bool IsFileOpen(long fileId);

        bool TryGetOpenItem(long fileId, out IOpenItem openItem);

        IEnumerable<Process> GetProcessesWithOpenFileHandlesToFile(long fileId);

        IEnumerable<PathAndProcess> GetOpenFiles();

        Task ForceClose(long fileId);

        Task CloseOpenFiles();
    }
}
