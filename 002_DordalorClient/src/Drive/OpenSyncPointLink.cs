/*
 * Presents a sync point link as a read-only file whose content is the link's shortcut bytes, held
 * in a non-writable memory stream. Each rename, attribute or delete request is refused with
 * AccessDenied. Each query builds a fresh SyncPointLinkReadableFileSystemItem, and disposal only
 * disposes the stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    public class OpenSyncPointLink : IOpenFile, IOpenItem
    {
        private readonly ServiceLocator serviceLocator;
        private readonly SyncPointLink syncPointLink;

        public OpenSyncPointLink(ServiceLocator serviceLocator, SyncPointLink syncPointLink)
        {
            this.serviceLocator = serviceLocator;
            this.syncPointLink = syncPointLink;

            // The MemoryStream is created with writable set to false, so reads return the shortcut
            // bytes and writes are not allowed.
            Stream = new DriveStreamProxy(new MemoryStream(syncPointLink.ShortcutBytes, false));
        }

        public long FileId => syncPointLink.FileSystemFileId;

        /// <summary>
        /// Never pending, because SetDeletePending and SetDeleteOnClose always refuse.
        /// </summary>
        public bool DeletePending => false;

        public DriveStream Stream { get; }

        public Task DisposeAsync()
        {
            Stream.Dispose();
            return Task.CompletedTask;
        }

        public Task<Result<QueryInformationResult, IReadableFileSystemItem>> QueryInformation()
        {
            return Task.FromResult(new Result<QueryInformationResult, IReadableFileSystemItem>(
                QueryInformationResult.Success,
                new SyncPointLinkReadableFileSystemItem(serviceLocator, syncPointLink)));
        }

        public Task<SetAttributesResult> Rename(string newPathOnDrive, uint flags, bool replaceIfExists)
        {
            return Task.FromResult(SetAttributesResult.AccessDenied);
        }

        public Task<SetAttributesResult> SetAttributes(DateTime? creationTime, 
                                                        DateTime? lastAccessTime, 
                                                        DateTime? lastWriteTime, 
                                                        DateTime? changeTime, 
                                                        FileAttributes? fileAttributes)
        {
            return Task.FromResult(SetAttributesResult.AccessDenied);
        }

        public OpenFileResult SetDeleteOnClose(bool deletePending)
        {
            return OpenFileResult.AccessDenied;
        }

        public Task<SetAttributesResult> SetDeletePending(bool deletePending)
        {
            return Task.FromResult(SetAttributesResult.AccessDenied);
        }

        public Task Flush()
        {
            var stream = Stream;
            if (stream != null)
            {
                // Locking on the stream keeps this flush from interleaving with other code that
                // takes the same lock.
                lock (stream)
                {
                    stream.Flush();
                }
            }
            return Task.CompletedTask;
        }
    }
}
