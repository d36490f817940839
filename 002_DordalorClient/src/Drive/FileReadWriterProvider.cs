using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Creates the reader/writer behind an opened drive file (DriveHandler keeps one per file).
    /// A file whose data is not in the cache yet and that the thumbnails strategy supports gets
    /// the thumbnail reader of its kind, which serves the shell's small reads from thumbnails or
    /// cached chunks and hands larger reads to the cache file; every other file reads and writes
    /// its cache file, asking for a download when data is missing.
    /// </summary>
    public class FileReadWriterProvider : IFileReadWriterProvider
    {
        private readonly ServiceLocator serviceLocator;

        public FileReadWriterProvider(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public IFileReadWriter Get(TrackedFile trackedFile, int? processId)
        {
            var pathInCache = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            // The local length when known, else the cloud length.
            long fullLength = trackedFile.Length ?? trackedFile.CloudLength ?? 0;

            var thumbnailsStrategy = serviceLocator.Drive.ThumbnailsStrategy;
            if (!serviceLocator.Drive.DriveHandler.IsFileInCache(trackedFile, out _) &&
                thumbnailsStrategy.SupportsThumbnail(trackedFile))
            {
                if (thumbnailsStrategy.HasSupportedImageType(trackedFile.SyncPath.GetExtension()))
                {
                    return new ImageFileThumbnailReaderWriter(serviceLocator, pathInCache, trackedFile, fullLength);
                }
                return new OfficeFileThumbnailReaderWriter(serviceLocator, pathInCache, trackedFile, fullLength);
            }

            return new FileReadWriter(pathInCache, fullLength);
        }
    }
}
