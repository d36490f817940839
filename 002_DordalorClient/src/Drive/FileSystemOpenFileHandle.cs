/*
 * Extends an open file handle with the access mask, share mode, create options and open item that
 * were given when the file was opened. It also holds settable state for a directory listing that
 * is in progress. AbortOpenDirectoryListing tears that listing down.
 */
using System.IO;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    public class FileSystemOpenFileHandle : OpenFileHandle
    {
        public FileSystemOpenFileHandle(FileObj fileObj, int processId, string drivePath, bool apiTraceLoggingEnabled, ACCESS_MASK desiredAccess, FileShare shareAccess, CreateOptions createOptions, IOpenItem openItem) : base(fileObj, processId, drivePath, apiTraceLoggingEnabled)
        {
            // FileId is read from the open item once, at construction.
            FileId = openItem.FileId;
            DesiredAccess = desiredAccess;
            ShareAccess = shareAccess;
            CreateOptions = createOptions;
            OpenItem = openItem;
        }

        public long FileId
        {
            get; private set;
        }

        public ACCESS_MASK DesiredAccess
        {
            get; private set;
        }

        public FileShare ShareAccess
        {
            get;
            private set;
        }

        public CreateOptions CreateOptions
        {
            get; private set;
        }

        public IOpenItem OpenItem
        {
            get; private set;
        }

        public DIRECTORY_CONTROL_State DIRECTORY_CONTROL_State
        {
            get; set;
        }

        public NTSTATUS? Populate_DIRECTORY_CONTROL_Error
        {
            get; set;
        }

        public override void AbortOpenDirectoryListing()
        {
            // Cancellation comes first so the listing work stops. The pending completion source is
            // then faulted with a network error, so a caller awaiting it gets an exception instead
            // of waiting. When there is no listing state, nothing happens.
            DIRECTORY_CONTROL_State?.CancellationTokenSource?.Cancel();
            DIRECTORY_CONTROL_State?.FileSystemItemTaskCompletionSource?.SetException(new DirectoryListingException(DirectoryListingResult.UnexpectedNetworkError));
        }
    }
}
