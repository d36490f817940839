using System.IO;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A tracked folder on the drive as the IO layer sees it (see DirectoryAdapterBase); its
    /// children are drive adapters too.
    /// </summary>
    public class DirectoryAdapter : DirectoryAdapterBase
    {
        public DirectoryAdapter(SyncPath syncPath, ServiceLocator serviceLocator) : base(syncPath, serviceLocator)
        {
        }

        public DirectoryAdapter(TrackedFolder trackedFolder, ServiceLocator serviceLocator) : base(trackedFolder, serviceLocator)
        {
        }

        protected override DirectoryAdapterBase ConstructDirectoryAdapter(TrackedFolder trackedFolder)
        {
            return new DirectoryAdapter(trackedFolder, serviceLocator);
        }

        protected override FileAdapterBase ConstructFileAdapter(TrackedFile trackedFile)
        {
            return new FileAdapter(trackedFile, serviceLocator);
        }

        protected override bool IsReparsePoint_Int()
        {
            return (trackedFolder.Attributes.AsFileAttributes() & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
        }
    }
}
