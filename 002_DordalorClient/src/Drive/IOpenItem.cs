using System;
using System.IO;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A file or folder of the drive held open by one or more handles: reads its information,
    /// renames it, sets its attributes, marks it for deletion and closes it.
    /// </summary>
    public interface IOpenItem
    {
        long FileId { get; }

        bool DeletePending { get; }

        Task DisposeAsync();

        Task<Result<QueryInformationResult, IReadableFileSystemItem>> QueryInformation();

        Task<SetAttributesResult> Rename(string newPathOnDrive, uint flags, bool replaceIfExists);

        Task<SetAttributesResult> SetAttributes(DateTime? creationTime, DateTime? lastAccessTime, DateTime? lastWriteTime,
            DateTime? changeTime, FileAttributes? fileAttributes);

        OpenFileResult SetDeleteOnClose(bool deleteOnClose);

        Task<SetAttributesResult> SetDeletePending(bool deletePending);

        Task Flush();
    }
}
