using System.IO;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A tracked file on the drive as the IO layer sees it (see FileAdapterBase).
    /// </summary>
    public class FileAdapter : FileAdapterBase
    {
        public FileAdapter(SyncPath syncPath, ServiceLocator serviceLocator) : base(syncPath, serviceLocator)
        {
        }

        public FileAdapter(TrackedFile trackedFile, ServiceLocator serviceLocator) : base(trackedFile, serviceLocator)
        {
        }

        public override bool IsReparsePoint => (FileAttributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
    }
}
