using Dordalor.Client.Cache;
using Dordalor.Client.IO;

namespace Dordalor.Client.Download
{
    /// <summary>
    /// Downloads tracked files and places them. CompleteDownload is a file whose content is
    /// already on disk (for example a copy set aside while the original was in use), handed to
    /// <see cref="IDownloader.ProcessCompleteDownloads"/> to be placed.
    /// </summary>
    public partial class Downloader
    {
        public class CompleteDownload
        {
            public CompleteDownload(TrackedFile trackedFile, IFileAdapter downloadedFile, bool hashVerified)
            {
                this.TrackedFile = trackedFile;
                this.DownloadedFile = downloadedFile;
                this.HashVerified = hashVerified;
            }

            public TrackedFile TrackedFile { get; }

            public IFileAdapter DownloadedFile { get; }

            public bool HashVerified { get; }
        }
    }
}
