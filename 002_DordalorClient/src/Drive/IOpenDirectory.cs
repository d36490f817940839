using System;
using System.Threading;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// An open folder: lists its entries, filtered by name, to an observer.
    /// </summary>
    public interface IOpenDirectory : IOpenItem
    {
        IReadableFileSystemItem ConstructSelfFileSystemItem(string name);

        void StartDirectoryListing(IFileSystemRequestInfo fileSystemRequestInfo, FilterByFilenameDelegate filterByFilename,
            int? processId, CancellationToken cancellationToken, IObserver<IReadableFileSystemItem> directoryListingObserver);
    }
}
