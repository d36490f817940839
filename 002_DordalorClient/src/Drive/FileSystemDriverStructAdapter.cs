/*
 * Serves a virtual drive's driver requests by forwarding them to an IFileSystem and packing the
 * results into native NT structures returned as UserModeResult values. Every handle that opens the
 * same file id attaches to one SharedOpenItem kept in sharedOpenItemsByFileId, and new opens are
 * checked against the access and share modes of the handles already attached. Creating, opening
 * and closing are serialized per file id through fileIdLocker; opens of items that do not exist
 * yet use newFileSemaphore instead. When a shared item reports it is released, OpenItemReleased
 * removes the entry and disposes the item. Directory listings fill a per-handle task queue in the
 * background, and successive directory-control calls drain it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Dordalor.Client.Drive.Driver;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.Drive.Interop.NtDll;
using FILETIME = Dordalor.Client.Drive.Interop.FILETIME;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Adapts driver requests to IFileSystem calls. Instances hold shared state in the open-item
    /// dictionary and the two locks, and subscribe to the file system's watcher event, so one
    /// instance should serve one drive.
    /// </summary>
    public class FileSystemDriverStructAdapter : DriverStructAdapter<FileSystemOpenFileHandle>, IFileSystemDriverStructAdapter
    {
        private const char DOT_CHAR = '.';
        /// <summary>
        /// Names of the two synthetic entries placed at the head of every directory listing when
        /// the search filter accepts them.
        /// </summary>
        private const string DOT_NAME = ".";
        private const string DOUBLE_DOT_NAME = "..";
        /// <summary>
        /// Prefix added to full paths returned for name queries, unless the path already starts
        /// with it.
        /// </summary>
        private const string MUP_PREFIX = @"\;";
        /// <summary>
        /// Fixed disk geometry reported in the size queries: 8 sectors of 512 bytes make one
        /// 4096-byte allocation unit, so 8192 bytes of space are reported as 2 units.
        /// </summary>
        private const uint sectorsPerAllocationUnit = 8;
        private const uint bytesPerSector = 512;
        /// <summary>
        /// Backing store for every operation. Its watcher event is subscribed in the constructor
        /// and forwarded to drive notifications.
        /// </summary>
        protected readonly IFileSystem fileSystem;
        protected override string DriveName => fileSystem.DriveName;


        /// <summary>
        /// Built from the platform's invalid file name characters minus the directory separator. A
        /// whole requested path such as "\dir\file" can then be tested in one IndexOfAny call,
        /// while the backslashes in it stay allowed.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars()
            .Where(c => c != Path.DirectorySeparatorChar)
            .ToArray();
        

        /// <summary>
        /// This dictionary keeps track of all the files that are open, keyed by file id.
        /// Each entry holds all the open file handles that currently have the file open.
        /// </summary>
        protected ConcurrentDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId =
            new ConcurrentDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>>();

        /// <summary>
        /// Async lock keyed by file id. The open path and CloseOpenFileHandle both take it, so
        /// opening and closing handles to the same file id never interleave.
        /// </summary>
        protected KeyLocker<long> fileIdLocker = new KeyLocker<long>();
        /// <summary>
        /// Single-slot semaphore taken when the requested item does not exist yet and so has no
        /// file id to lock on. All creations of new items therefore run one at a time.
        /// </summary>
        protected SemaphoreSlim newFileSemaphore = new SemaphoreSlim(1, 1);
        

        /// <summary>
        /// Clock used for the timestamps of newly created items when no existing item supplies
        /// them. It is settable, so a caller can substitute a fixed time.
        /// </summary>
        public Func<DateTime> GetUtcNow { get; set; } = () => DateTime.UtcNow;

        /// <summary>
        /// Stores the file system, subscribes to its watcher event, and passes the driver options
        /// to the base adapter.
        /// </summary>
        public FileSystemDriverStructAdapter(IFileSystem fileSystem, DriverOptions driverOptions)
            : base(driverOptions)
        {
            this.fileSystem = fileSystem;
            // Changes reported by the file system are re-raised as drive watcher notifications
            // through FileSystem_FileSystemWatcherEventOccurred.
            this.fileSystem.FileSystemWatcherEventOccurred += FileSystem_FileSystemWatcherEventOccurred;
            // Builds one PatternMatcher with an empty pattern at construction time. The instance
            // is not stored, so only its construction has any effect here.
            GC.KeepAlive(new PatternMatcher(string.Empty, true));
        }


        /// <summary>
        /// Disposes the base adapter first, then the two locks. After this, no open or close can
        /// take a lock.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            newFileSemaphore.Dispose();
            fileIdLocker.Dispose();
        }

        /// <summary>
        /// Create or open a file or directory by the name and access requested
        /// </summary>
        /// <param name="driverRequest"></param>
        /// <param name="requestedPath">Path requested by the user. The root is "\", paths are delimited by "\". Path may or may not exist.</param>
        /// <param name="fileSystemRequestInfo"></param>
        /// <param name="desiredAccess"></param>
        /// <param name="fileAttributes">See https://msdn.microsoft.com/en-us/library/windows/desktop/gg258117.aspx and https://msdn.microsoft.com/en-us/library/windows/desktop/gg258116.aspx </param>
        /// <param name="shareAccess"></param>
        /// <param name="createDisposition">See enum</param>
        /// <param name="createOptions">See enum</param>
        /// <returns></returns>
        public override async Task<OpenFileHandleResult<FileSystemOpenFileHandle>> GenerateOpenFileHandle(
            DriverRequest driverRequest,
            string requestedPath,
            IFileSystemRequestInfo fileSystemRequestInfo,
            ACCESS_MASK desiredAccess, 
            FileAttributes fileAttributes, 
            FileShare shareAccess, 
            CreateDisposition createDisposition, 
            CreateOptions createOptions)
        {
            // Rejects any path that contains a character that is invalid in a file name. For
            // example, "\dir\a?b" fails with ObjectNameInvalid before the file system is
            // consulted.
            if (requestedPath.IndexOfAny(InvalidFileNameChars) != -1)
            {
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.ObjectNameInvalid), null);
            }

            // Requests for MAXIMUM_ALLOWED are refused with NotImplemented instead of being
            // resolved into a concrete access mask.
            if (desiredAccess.Has(ACCESS_MASK.MAXIMUM_ALLOWED))
            {
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.NotImplemented), null);
            }

            // A request for system-security access always fails as privilege not held, whatever
            // the caller's rights.
            if (desiredAccess.Has(ACCESS_MASK.ACCESS_SYSTEM_SECURITY))
            {
                // https://msdn.microsoft.com/en-us/library/windows/desktop/aa379573.aspx
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.PrivilegeNotHeld), null);
            }

            // The full drive path is used by the shared open item, the new handle, logging and
            // watcher notifications. The bare requested path is what the file system receives.
            var drivePath = drivePathPrefix + requestedPath;


            // get the file system item, if it exists
            Result<OpenFileResult, IReadableFileSystemItem> getFileSystemItemResult = await fileSystem.CheckAccessAndGetFileSystemItem(fileSystemRequestInfo, requestedPath, desiredAccess, createDisposition, createOptions);
            // The file system's OpenFileResult is passed on as an NTSTATUS by a numeric cast. Any
            // nonzero code reaches the driver unchanged, and a missing item with status zero
            // continues with a null item.
            OpenFileResult openItemStatus = getFileSystemItemResult.Status;
            IReadableFileSystemItem readableFileSystemItem = getFileSystemItemResult.Data;

            if (openItemStatus != 0)
            {
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)openItemStatus), null);
            }

            // Continues in the shared private overload. A null item there means "does not exist",
            // which drives the create-disposition logic.
            return await GenerateOpenFileHandle(driverRequest, requestedPath, fileSystemRequestInfo, desiredAccess, fileAttributes, shareAccess, createDisposition, createOptions, drivePath, readableFileSystemItem);
        }

        /// <summary>
        /// Opens by file id instead of by path. There is no name to validate, so only the two
        /// access checks run before the file system lookup by id.
        /// </summary>
        public override async Task<OpenFileHandleResult<FileSystemOpenFileHandle>> GenerateOpenFileHandle(
            DriverRequest driverRequest,
            long id,
            IFileSystemRequestInfo fileSystemRequestInfo,
            ACCESS_MASK desiredAccess, 
            FileAttributes fileAttributes, 
            FileShare shareAccess, 
            CreateDisposition createDisposition, 
            CreateOptions createOptions)
        {
            if (desiredAccess.Has(ACCESS_MASK.MAXIMUM_ALLOWED))
            {
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.NotImplemented), null);
            }

            if (desiredAccess.Has(ACCESS_MASK.ACCESS_SYSTEM_SECURITY))
            {
                // https://msdn.microsoft.com/en-us/library/windows/desktop/aa379573.aspx
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.PrivilegeNotHeld), null);
            }


            // get the file system item, if it exists
            Result<OpenFileResult, IReadableFileSystemItem> getFileSystemItemResult = await fileSystem.CheckAccessAndGetFileSystemItem(fileSystemRequestInfo, id, desiredAccess, createDisposition, createOptions);
            OpenFileResult openItemStatus = getFileSystemItemResult.Status;
            IReadableFileSystemItem readableFileSystemItem = getFileSystemItemResult.Data;

            if (openItemStatus != 0)
            {
                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)openItemStatus), null);
            }

            // The relative path is recovered by cutting drivePathPrefix off the item's full path.
            // With a two-character prefix, a full path "P:\a\b" becomes "\a\b", and the full path
            // itself serves as the drive path.
            return await GenerateOpenFileHandle(driverRequest, readableFileSystemItem.FullPath.Substring(drivePathPrefix.Length), fileSystemRequestInfo, desiredAccess, fileAttributes, shareAccess, createDisposition, createOptions, readableFileSystemItem.FullPath, readableFileSystemItem);
        }

        /// <summary>
        /// Shared core of both public overloads. It turns the create disposition into a
        /// create-or-open decision, decides between directory and file, enforces read-only and
        /// share rules, creates or opens through the file system, and attaches a new handle to the
        /// shared open item. All of this runs while the per-id lock or the new-file semaphore is
        /// held.
        /// </summary>
        private async Task<OpenFileHandleResult<FileSystemOpenFileHandle>> GenerateOpenFileHandle(
            DriverRequest driverRequest,
            string requestedPath,
            IFileSystemRequestInfo fileSystemRequestInfo,
            ACCESS_MASK desiredAccess,
            FileAttributes fileAttributes,
            FileShare shareAccess,
            CreateDisposition createDisposition,
            CreateOptions createOptions,
            string drivePath,
            IReadableFileSystemItem readableFileSystemItem)
        {
            {
                // An existing item is locked by its file id, so unrelated files open in parallel.
                // A missing item has no id yet, so the global semaphore is taken instead. The
                // using block below releases whichever was taken.
                IDisposable fileIdLockOrNull = null;
                if (readableFileSystemItem != null)
                {
                    fileIdLockOrNull = await fileIdLocker.LockAsync(readableFileSystemItem.FileId);
                }
                else
                {
                    fileIdLockOrNull = await newFileSemaphore.LockAsync();
                }

                using (fileIdLockOrNull)
                {
                    // this is for making the code more readable
                    var fileExists = (readableFileSystemItem != null);

                    // The type of an existing item overrides the create options. Null means the
                    // item is new and its type comes from DIRECTORY_FILE further down.
                    bool? itemToCreateIsDirectory;
                    if (fileExists)
                    {
                        var itemIsDirectory = readableFileSystemItem.FileAttributes.Has(FileAttributes.Directory);
                        itemToCreateIsDirectory = itemIsDirectory;
                    }
                    else
                    {
                        itemToCreateIsDirectory = null;
                    }


                    bool createFile;
                    CreateFileStatus createStatus;
                    OpenFileResult status = OpenFileResult.Success;
                    // Maps the create disposition to two results: whether to create (or truncate),
                    // and the status reported back to the caller. The three cases that demand an
                    // existing or missing item return early when that condition fails.
                    switch (createDisposition)
                    {
                        // SUPERSEDE always goes the create path. An existing item is reported as
                        // superseded and truncated, a missing one as created.
                        case CreateDisposition.SUPERSEDE:
                            createFile = true;
                            createStatus = fileExists ? CreateFileStatus.SUPERSEDED : CreateFileStatus.CREATED;
                            break;

                        // CREATE requires the item to be absent. An existing name fails with
                        // ObjectNameCollision.
                        case CreateDisposition.CREATE:
                            if (fileExists)
                            {
                                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.ObjectNameCollision), null);
                            }
                            createFile = true;
                            createStatus = CreateFileStatus.CREATED;
                            break;

                        // OPEN requires an existing item and never creates.
                        case CreateDisposition.OPEN:
                            if (!fileExists)
                            {
                                var notFoundStatus 
                                    = createOptions.HasAny(CreateOptions.NON_DIRECTORY_FILE | CreateOptions.TRANSACTED_MODE)
                                    // Only report the name as not found if the user actually asks for something like a file. Otherwise, report the path as not found.
                                    ? NTSTATUS.ObjectNameNotFound
                                    : NTSTATUS.ObjectPathNotFound;
                                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, notFoundStatus), null);
                            }
                            createFile = false;
                            createStatus = CreateFileStatus.OPENED;
                            break;

                        // OPEN_IF creates only when the item is missing, and reports OPENED or
                        // CREATED accordingly.
                        case CreateDisposition.OPEN_IF:
                            createFile = !fileExists;
                            createStatus = fileExists ? CreateFileStatus.OPENED : CreateFileStatus.CREATED;
                            break;

                        // OVERWRITE requires an existing item, which then takes the create path so
                        // its contents are truncated.
                        case CreateDisposition.OVERWRITE:
                            if (!fileExists)
                            {
                                return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.ObjectNameNotFound), null);
                            }
                            createFile = true;
                            createStatus = CreateFileStatus.OVERWRITTEN;
                            break;

                        // OVERWRITE_IF always takes the create path, so an existing file is
                        // truncated and a missing one is created.
                        case CreateDisposition.OVERWRITE_IF:
                            createFile = true;
                            createStatus = fileExists ? CreateFileStatus.OVERWRITTEN : CreateFileStatus.CREATED;
                            break;

                        default:
                            throw new ArgumentException(
                                $"This shouldn't happen since these are the only possible values, {createDisposition}");
                    }


                    // createDirectory is the existing item's type when there is one. Otherwise it
                    // is taken from the DIRECTORY_FILE option, so a new item with DIRECTORY_FILE
                    // set becomes a directory.
                    bool createDirectory;
                    if (itemToCreateIsDirectory.HasValue)
                    {
                        createDirectory = itemToCreateIsDirectory.Value;
                    }
                    else
                    {
                        createDirectory = (createOptions & CreateOptions.DIRECTORY_FILE) == CreateOptions.DIRECTORY_FILE;
                    }


                    // Only enforce CreateOptionsEx.DIRECTORY_FILE when the file actually exists and it's a file
                    if (createDirectory == false
                        && createOptions.HasAny(CreateOptions.DIRECTORY_FILE))
                    {
                        // This can be reached only for an existing non-directory, because for a
                        // new item the DIRECTORY_FILE flag itself made createDirectory true.
                        return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.NotADirectory), null);
                    }
                    // Only enforce CreateOptionsEx.DIRECTORY_FILE when the file actually exists and it's a directory
                    if (createDirectory && createOptions.Has(CreateOptions.NON_DIRECTORY_FILE))
                    {
                        // This fires for an existing directory opened with NON_DIRECTORY_FILE, and
                        // also for a new item that sets both DIRECTORY_FILE and
                        // NON_DIRECTORY_FILE.
                        return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.FileIsADirectory), null);
                    }


                    // The read-only check applies only to existing files. Directories and new
                    // items skip it.
                    if (fileExists)
                    {
                        // If the file already exists and the user requested write access, but the file is readonly, deny access.
                        // We could remove the write access (from the generated open file handle) to the file, but it won't be the default windows behavior.
                        var desireToWrite = desiredAccess.HasAny(ACCESS_MASK.FILE_WRITE_DATA
                            | ACCESS_MASK.FILE_WRITE_EA 
                            | ACCESS_MASK.FILE_APPEND_DATA);
                        // For example, opening an existing read-only file with FILE_APPEND_DATA is
                        // denied outright, even when its disposition is OPEN.
                        if (!createDirectory && desireToWrite && readableFileSystemItem.FileAttributes.Has(FileAttributes.ReadOnly))
                        {
                            return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.AccessDenied), null);
                        }
                    }

                    // Declared outside the try so the finally block can complete the pending
                    // handle registration on every exit path, including the early error returns.
                    SharedOpenItem<FileSystemOpenFileHandle> sharedOpenItem = null;
                    try
                    {
                        FileSystemOpenFileHandle fileSystemOpenFileHandle;


                        // Create path: SUPERSEDE, CREATE, OVERWRITE, OVERWRITE_IF, and OPEN_IF for
                        // a missing item.
                        if (createFile)
                        {
                            if (createDirectory)
                            {
                                if (!fileExists)
                                {
                                    // fileExists is false here, so the item is null and the first
                                    // test always holds. A new directory is therefore always
                                    // created through the file system, and no share check runs.
                                    if (readableFileSystemItem == null
                                        || !TryGetOpenItemAndEnforceShareAccess(readableFileSystemItem?.FileId ?? long.MinValue, desiredAccess, shareAccess, out sharedOpenItem, out status))
                                    {
                                        // On success, watchers receive an ADDED notification, and
                                        // the new directory is registered under the file id the
                                        // file system assigned to it.
                                        var result = await fileSystem.CreateDirectory(this, fileSystemRequestInfo, requestedPath);
                                        status = result.Status;
                                        var openDirectory = result.Data;
                                        LogItemInformation(true, fileSystemRequestInfo.ProcessId, (NTSTATUS)status, "CreateDirectory", drivePath);
                                        if (status == 0)
                                        {
                                            NotifyFileSystemWatcherEvent(drivePath,
                                                FILE_NOTIFY_CHANGE.FILE_NAME | FILE_NOTIFY_CHANGE.DIR_NAME | FILE_NOTIFY_CHANGE.CREATION, FILE_ACTION.ADDED);
                                            sharedOpenItem = SetOpenItem(fileSystemRequestInfo.FileObj, openDirectory.FileId, drivePath, openDirectory);
                                        }
                                    }
                                }
                                else
                                {
                                    // For an existing directory, an entry already in the
                                    // dictionary is reused after the share check, and only when
                                    // there is no entry is the directory opened again. The helper
                                    // returns true whenever an entry exists, even when it refuses
                                    // access. In that case status holds DeletePending or
                                    // SharingViolation and causes the return below.
                                    if (!TryGetOpenItemAndEnforceShareAccess(readableFileSystemItem.FileId, desiredAccess, shareAccess, out sharedOpenItem, out status))
                                    {
                                        var result = await fileSystem.OpenDirectory(this, fileSystemRequestInfo, readableFileSystemItem);
                                        status = result.Status;
                                        var openDirectory = result.Data;
                                        if (status == 0)
                                        {
                                            sharedOpenItem = SetOpenItem(fileSystemRequestInfo.FileObj, readableFileSystemItem.FileId, drivePath, openDirectory);
                                        }
                                    }
                                }

                                // If it was a real file system error on open, get out with error now.
                                if (status != 0)
                                {
                                    return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)status), null);
                                }


                                // An existing item keeps its own timestamps, while a new one gets
                                // the current time for all four. Directory is always added to the
                                // requested attributes. The status from SetAttributes is not
                                // checked.
                                var utcNow = GetUtcNow();
                                await sharedOpenItem.OpenItem.SetAttributes(
                                    readableFileSystemItem?.CreationTimeUtc ?? utcNow,
                                    readableFileSystemItem?.LastAccessTimeUtc ?? utcNow,
                                    readableFileSystemItem?.LastWriteTimeUtc ?? utcNow,
                                    readableFileSystemItem?.ChangeTimeUtc ?? utcNow,
                                    fileAttributes | FileAttributes.Directory);
                            }
                            else
                            {
                                // File create path. An existing file may already be open through
                                // another handle, and then its shared open file is reused instead
                                // of opening a second one.
                                IOpenFile openFile = null;
                                if (readableFileSystemItem != null)
                                {
                                    // A refused share check returns the error at once. A passed
                                    // one reuses the open file already attached to the entry.
                                    if (TryGetOpenItemAndEnforceShareAccess(readableFileSystemItem?.FileId ?? long.MinValue, desiredAccess, shareAccess, out sharedOpenItem, out status))
                                    {
                                        if (status != 0)
                                        {
                                            return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)status), null);
                                        }
                                        else
                                        {
                                            openFile = (IOpenFile)sharedOpenItem.OpenItem;
                                        }
                                    }
                                }

                                // No reusable open file was found. A missing file is created, with
                                // an ADDED notification; an existing one is opened through the
                                // file system. Either way, it is registered under its file id on
                                // success.
                                if (openFile == null)
                                {
                                    if (!fileExists)
                                    {
                                        var result = await fileSystem.CreateFile(this, fileSystemRequestInfo, requestedPath);
                                        status = result.Status;
                                        openFile = result.Data;
                                        LogItemInformation(false, fileSystemRequestInfo.ProcessId, (NTSTATUS)status, "CreateFile", drivePath);
                                        if (status == 0)
                                        {
                                            NotifyFileSystemWatcherEvent(drivePath, FILE_NOTIFY_CHANGE.FILE_NAME | FILE_NOTIFY_CHANGE.DIR_NAME | FILE_NOTIFY_CHANGE.CREATION, FILE_ACTION.ADDED);
                                        }
                                    }
                                    else
                                    {
                                        var result = await fileSystem.OpenFile(this, fileSystemRequestInfo, readableFileSystemItem);
                                        status = result.Status;
                                        openFile = result.Data;
                                    }

                                    if (status == 0)
                                    {
                                        sharedOpenItem = SetOpenItem(fileSystemRequestInfo.FileObj, openFile.FileId, drivePath, openFile);
                                    }
                                }

                                if (status != 0)
                                {
                                    return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)status), null);
                                }

                                // Truncates the file to zero length under the stream's semaphore,
                                // so concurrent reads and writes through other handles see either
                                // the old or the emptied content. A newly created file already has
                                // length 0 and is skipped.
                                using (openFile.Stream.Semaphore.Lock())
                                {
                                    if (openFile.Stream.Length > 0)
                                    {
                                        openFile.Stream.SetLength(0);
                                    }
                                }

                                // Timestamps follow the same rule as for directories. Archive is
                                // always added to the requested attributes of a file that was
                                // created or truncated.
                                var utcNow = GetUtcNow();
                                await sharedOpenItem.OpenItem.SetAttributes(
                                    readableFileSystemItem?.CreationTimeUtc ?? utcNow,
                                    readableFileSystemItem?.LastAccessTimeUtc ?? utcNow,
                                    readableFileSystemItem?.LastWriteTimeUtc ?? utcNow,
                                    readableFileSystemItem?.ChangeTimeUtc ?? utcNow,
                                    fileAttributes | FileAttributes.Archive);
                            }
                        }
                        else
                        {
                            // Open-only path, reached by OPEN, and by OPEN_IF when the item
                            // exists.
                            if (createDirectory)
                            {
                                if (fileExists)
                                {
                                    // Reuses the shared entry when the share check passes. Only
                                    // when there is no entry at all is the directory opened and
                                    // registered.
                                    if (!TryGetOpenItemAndEnforceShareAccess(readableFileSystemItem.FileId, desiredAccess, shareAccess, out sharedOpenItem, out status))
                                    {
                                        var result = await fileSystem.OpenDirectory(this, fileSystemRequestInfo, readableFileSystemItem);
                                        status = result.Status;
                                        var openDirectory = result.Data;
                                        sharedOpenItem = SetOpenItem(fileSystemRequestInfo.FileObj, readableFileSystemItem.FileId, drivePath, openDirectory);
                                    }

                                    // If it was a file system error on open, get out with error now.
                                    if (status != 0)
                                    {
                                        return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)status), null);
                                    }
                                }
                                else
                                {
                                    return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.ObjectNameNotFound), null);
                                }
                            }
                            else
                            {
                                if (fileExists)
                                {
                                    // Same reuse-or-open sequence as for directories, but with
                                    // OpenFile. A share or delete-pending refusal comes back
                                    // through status and returns below.
                                    if (!TryGetOpenItemAndEnforceShareAccess(readableFileSystemItem.FileId, desiredAccess, shareAccess, out sharedOpenItem, out status))
                                    {
                                        var openResult = await fileSystem.OpenFile(this, fileSystemRequestInfo, readableFileSystemItem);
                                        status = openResult.Status;
                                        var openFile = openResult.Data;
                                        sharedOpenItem = SetOpenItem(fileSystemRequestInfo.FileObj, readableFileSystemItem.FileId, drivePath, openFile);
                                    }

                                    // If it was a file system error on open, get out with error now.
                                    if (status != 0)
                                    {
                                        return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, (NTSTATUS)status), null);
                                    }
                                }
                                else
                                {
                                    return new OpenFileHandleResult<FileSystemOpenFileHandle>(new UserModeResult(driverRequest, NTSTATUS.ObjectNameNotFound), null);
                                }
                            }
                        }


                        // A handle is created only when a shared item exists and every earlier
                        // step succeeded. DELETE_ON_CLOSE marks the shared item itself, so it
                        // concerns the file, not just this handle.
                        if (sharedOpenItem != null && status == 0)
                        {
                            if (createOptions.HasAny(CreateOptions.DELETE_ON_CLOSE))
                            {
                                status = sharedOpenItem.OpenItem.SetDeleteOnClose(true);
                            }

                            if (status == 0)
                            {
                                // The handle records the caller's process, access and share modes,
                                // and options. These are the values that later share checks
                                // aggregate across all handles of the file.
                                fileSystemOpenFileHandle = new FileSystemOpenFileHandle(
                                    fileSystemRequestInfo.FileObj, 
                                    fileSystemRequestInfo.ProcessId, drivePath, 
                                    this.apiTraceLoggingEnabled,
                                    desiredAccess, shareAccess,
                                    createOptions,
                                    sharedOpenItem.OpenItem);
                                // Adding the handle to the shared item is what later lets the
                                // share checks, the process listing and ForceClose see it.
                                sharedOpenItem.AddOpenFileHandle(fileSystemOpenFileHandle);
                            }
                            else
                            {
                                fileSystemOpenFileHandle = null;
                            }
                        }
                        else
                        {
                            fileSystemOpenFileHandle = null;
                        }

                        // The create status goes back as the result information. The length and
                        // attributes are those of the pre-existing item, so a newly created item
                        // reports length 0 and attributes 0.
                        return new OpenFileHandleResult<FileSystemOpenFileHandle>(
                            new UserModeResult(
                                driverRequest, (NTSTATUS)status, (uint)createStatus,
                                Convert.ToUInt64(readableFileSystemItem?.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId) ?? 0),
                                readableFileSystemItem?.FileAttributes ?? 0),
                            fileSystemOpenFileHandle);
                    }
                    finally
                    {
                        // Pairs with SetAddFileHandlePending in SetOpenItem. Every path that
                        // registered or reused a shared item clears the pending mark for this
                        // FileObj, whether a handle was added or an error was returned.
                        if (sharedOpenItem != null)
                        {
                            await sharedOpenItem.FinishAddHandlePending(fileSystemRequestInfo.FileObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when no entry exists for the file id, with a null item and Success.
        /// Otherwise it returns true, and either grants the shared item with Success, or nulls it
        /// and sets DeletePending or SharingViolation.
        /// </summary>
        private bool TryGetOpenItemAndEnforceShareAccess(long fileId, ACCESS_MASK desiredAccess, FileShare shareAccess, out SharedOpenItem<FileSystemOpenFileHandle> sharedOpenItem, out OpenFileResult status)
        {
            var result = true;

            if (!sharedOpenItemsByFileId.TryGetValue(fileId, out sharedOpenItem))
            {
                status = OpenFileResult.Success;
                result = false;
            }
            else
            {
                // A file marked for deletion accepts no new handles through the shared entry,
                // whatever access is asked for.
                if (sharedOpenItem.OpenItem.DeletePending)
                {
                    sharedOpenItem = null;
                    status = OpenFileResult.DeletePending;
                }
                else
                {
                    // All current handles are combined into one view: their desired access is ORed
                    // together, and their share modes are ANDed starting from Read|Write|Delete.
                    // For example, handles sharing Read|Write and Read leave only Read shared, so
                    // a new FILE_WRITE_DATA request is refused.
                    var engagedDesiredAccess = sharedOpenItem.OpenFileHandles.Aggregate(
                        // Start the aggregation with 0 desired access flag from the shared handles.
                        (ACCESS_MASK)0,
                        // Aggregate all the desired access already engaged in the shared file handles.
                        (acc, ofh) => acc | ofh.DesiredAccess);

                    var engagedShareAccess = sharedOpenItem.OpenFileHandles.Aggregate(
                        // Start the aggregation with all share access possible from the shared handles.
                        FileShare.Read | FileShare.Write | FileShare.Delete,
                        // Aggregate all the share access already engaged in the shared file handles.
                        (acc, ofh) => acc & ofh.ShareAccess);

                    // From https://msdn.microsoft.com/en-us/library/windows/hardware/ff553424(v=vs.85).aspx
                    // Since we allow open caching of file status (ACCESS_MASK.FILE_READ_ATTRIBUTES or ACCESS_MASK.FILE_WRITE_ATTRIBUTES), we don't need to check files without file data access.
                    if (!desiredAccess.HasAny(ACCESS_MASK.DELETE
                                              | ACCESS_MASK.FILE_READ_DATA
                                              | ACCESS_MASK.FILE_WRITE_DATA | ACCESS_MASK.FILE_APPEND_DATA
                                              | ACCESS_MASK.FILE_EXECUTE))
                    {
                        // Requests with none of the data or delete rights pass without any share
                        // check.
                        status = OpenFileResult.Success;
                    }
                    else if (
                        (!engagedShareAccess.HasAny(FileShare.Delete) && desiredAccess.HasAny(ACCESS_MASK.DELETE))
                        || (!engagedShareAccess.HasAny(FileShare.Write) && desiredAccess.HasAny(ACCESS_MASK.FILE_WRITE_DATA))
                        || (!engagedShareAccess.HasAny(FileShare.Read) && desiredAccess.HasAny(ACCESS_MASK.FILE_READ_DATA))

                        || (!shareAccess.HasAny(FileShare.Delete) &&
                            engagedDesiredAccess.HasAny(ACCESS_MASK.DELETE))
                        || (!shareAccess.HasAny(FileShare.Write) && engagedDesiredAccess.HasAny(ACCESS_MASK.FILE_WRITE_DATA))
                        || (!shareAccess.HasAny(FileShare.Read) && engagedDesiredAccess.HasAny(ACCESS_MASK.FILE_READ_DATA)))
                    {
                        // Refusal is symmetric. New access must be shared by every existing
                        // handle, and every access already held must be shared by the new request.
                        // For example, if one handle holds FILE_READ_DATA and a new request shares
                        // only Write, it is refused. Only DELETE, FILE_WRITE_DATA and
                        // FILE_READ_DATA take part in these tests.
                        sharedOpenItem = null;
                        status = OpenFileResult.SharingViolation;
                    }
                    else
                    {
                        status = OpenFileResult.Success;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// GetOrAdd keeps an entry that is already present, in which case the drivePath and
        /// openItem passed here are ignored. A new entry is created with OpenItemReleased as its
        /// release callback. The FileObj is then marked as having a handle add pending.
        /// </summary>
        private SharedOpenItem<FileSystemOpenFileHandle> SetOpenItem(FileObj fileObj, long fileId, string drivePath, IOpenItem openItem)
        {
            // Get or set initial SharedOpenItem
            var sharedOpenItem = sharedOpenItemsByFileId.GetOrAdd(fileId, _ =>
                new SharedOpenItem<FileSystemOpenFileHandle>(drivePath, openItem, OpenItemReleased));
            // Set AddFileHandlePending
            sharedOpenItem.SetAddFileHandlePending(fileObj);
            
            return sharedOpenItem;
        }

        /// <summary>
        /// True while any shared entry exists for the file id.
        /// </summary>
        public bool IsFileOpen(long fileId)
        {
            return sharedOpenItemsByFileId.ContainsKey(fileId);
        }

        /// <summary>
        /// Returns the open item shared by every handle to this file id, or null and false when the
        /// file is not open.
        /// </summary>
        public bool TryGetOpenItem(long fileId, out IOpenItem openItem)
        {
            if (sharedOpenItemsByFileId.TryGetValue(fileId, out var sharedOpenItem))
            {
                openItem = sharedOpenItem.OpenItem;
                return true;
            }
            else
            {
                openItem = null;
                return false;
            }
        }

        /// <summary>
        /// Lazy iterator, so the dictionary and handle list are read only when the caller
        /// enumerates. Each process id is reported once, and ids whose process cannot be found are
        /// skipped.
        /// </summary>
        public IEnumerable<Process> GetProcessesWithOpenFileHandlesToFile(long fileId)
        {
            if (sharedOpenItemsByFileId.TryGetValue(fileId, out var sharedOpenItem))
            {
                var pids = sharedOpenItem.OpenFileHandles.Select(o => o.ProcessId).Distinct();
                foreach (var pid in pids)
                {
                    if (ProcessHelper.TryGetProcessById(pid, out var p))
                    {
                        yield return p;
                    }
                }
            }
        }

        /// <summary>
        /// Runs under the same per-id lock as the open path, so a close cannot interleave with an
        /// open of the same file. A handle whose file id has no entry is ignored.
        /// </summary>
        protected internal override async Task CloseOpenFileHandle(FileSystemOpenFileHandle openFileHandle)
        {
            using (await fileIdLocker.LockAsync(openFileHandle.FileId))
            {
                if (sharedOpenItemsByFileId.TryGetValue(openFileHandle.FileId, out var sharedOpenItem))
                {
                    // After the handle is removed, any background listing it started is cancelled,
                    // so its producer stops filling a queue nobody will read.
                    await sharedOpenItem.RemoveFileHandle(openFileHandle);
                    // Cancel any directory list enumeration (since background task may still be filling it up)
                    openFileHandle.DIRECTORY_CONTROL_State?.CancellationTokenSource?.Cancel();
                }
            }
        }

        /// <summary>
        /// Passed to every SharedOpenItem as its release callback. It drops the entry under the
        /// open item's file id, then disposes the item that was removed from the dictionary.
        /// </summary>
        protected async Task OpenItemReleased(SharedOpenItem<FileSystemOpenFileHandle> sharedOpenItem)
        {
            sharedOpenItemsByFileId.TryRemove(sharedOpenItem.OpenItem.FileId, out sharedOpenItem);

            await sharedOpenItem.OpenItem.DisposeAsync();
        }
        /// <summary>
        /// Serves directory queries in pages. The first call, or a call with RESTART_SCAN, starts a
        /// background listing into the handle's task queue. Each call then copies finished entries
        /// into a buffer of the driver's size and leaves the rest queued for the next call.
        /// </summary>
        public override async Task<UserModeResult> Populate_DIRECTORY_CONTROL(DriverRequest driverRequest, IFileSystemRequestInfo fileSystemRequestInfo, FILE_INFORMATION_CLASS fileInformationClass, FileSystemOpenFileHandle openFileHandle, string searchPattern, DirectoryControlFlags queryDirectoryFlags)
        {
            // A stored listing error is reported exactly once and then cleared, so the following
            // call proceeds normally.
            if (openFileHandle.Populate_DIRECTORY_CONTROL_Error != null)
            {
                var populate_DIRECTORY_CONTROL_Error = openFileHandle.Populate_DIRECTORY_CONTROL_Error.Value;
                openFileHandle.Populate_DIRECTORY_CONTROL_Error = null;
                return new UserModeResult(driverRequest, populate_DIRECTORY_CONTROL_Error);
            }

            var dirControlState = openFileHandle.DIRECTORY_CONTROL_State;

            // Restarting cancels the running listing and drops its state, so the code below builds
            // a fresh queue from the start.
            if ((queryDirectoryFlags & DirectoryControlFlags.RESTART_SCAN) == DirectoryControlFlags.RESTART_SCAN)
            {
                dirControlState?.CancellationTokenSource?.Cancel();
                openFileHandle.DIRECTORY_CONTROL_State = null;
                dirControlState = null;
            }

            // A new listing is seeded with "." and "..", if the filter allows them, plus a task
            // that completes with the first real entry. The queue is empty only if none of these
            // were enqueued.
            if (dirControlState == null)
            {
                // If the directory control is not started, start it up and wait for at least one entry
                await StartDirectoryListing(openFileHandle, fileSystemRequestInfo, searchPattern);
                dirControlState = openFileHandle.DIRECTORY_CONTROL_State;

                // Check if there where no files, in which case just return NO_SUCH_FILE
                if (dirControlState.FileSystemItemTaskQueue.IsEmpty)
                {
                    return new UserModeResult(driverRequest, NTSTATUS.NoSuchFile);
                }
            }

            // Fill up the buffer with the files in the intermediate buffer
            if (!dirControlState.FileSystemItemTaskQueue.IsEmpty)
            {
                // The page buffer is exactly the size the driver asked for. Entries are added
                // until one no longer fits.
                var dirBuffer = new byte[driverRequest.ResultBufferSize];
                var dirInfoCollectionBuilder = new ReadableFileSystemItemWriter<IReadableFileSystemItem>(fileInformationClass, dirBuffer);
                NTSTATUS ntStatus;
                uint resultSize;

                try
                {
                    var returnSingleEntry = (queryDirectoryFlags & DirectoryControlFlags.RETURN_SINGLE_ENTRY) == DirectoryControlFlags.RETURN_SINGLE_ENTRY;
                    var keepIterating = !returnSingleEntry;
                    // fsi is declared outside the loop, so a null result from the head task, or an
                    // empty queue after a previous entry, ends the loop through the while
                    // condition.
                    IReadableFileSystemItem fsi = null;
                    do
                    {
                        // While the queue is not empty, peek at the next entry.
                        // If the task is completed, use the FSI or the exception and try the next one (if applicable)
                        // If the task is not completed, stop and return the partial buffer
                        // If there are no more or the next one is not completed, return the current buffer
                        if (dirControlState.FileSystemItemTaskQueue.TryPeek(out var nextFileSystemItemTask))
                        {
                            // Awaiting the head task may wait for the background producer. Only
                            // this first await can block, because later iterations continue only
                            // when the next task has already completed.
                            fsi = await nextFileSystemItemTask;
                        }

                        if (fsi != null)
                        {
                            // Copy the current FSI to buffer
                            if (dirInfoCollectionBuilder.TryAddDirEntry(fsi.Name, fsi, sharedOpenItemsByFileId))
                            {
                                // An entry leaves the queue only after it has been written into
                                // the buffer. An entry that did not fit stays at the head for the
                                // next call.
                                dirControlState.FileSystemItemTaskQueue.TryDequeue(out nextFileSystemItemTask);

                                if (returnSingleEntry)
                                {
                                    keepIterating = false;
                                }
                                else
                                {
                                    // We have added it to the buffer.
                                    // Try to see whether we can continue
                                    if (dirControlState.FileSystemItemTaskQueue.TryPeek(out nextFileSystemItemTask))
                                    {
                                        // Continuing only when the next task is already finished
                                        // returns a partial page instead of waiting for slow
                                        // items. For example, with three finished entries followed
                                        // by a pending one, the page holds three entries.
                                        keepIterating = nextFileSystemItemTask.IsCompleted;
                                    }
                                    else
                                    {
                                        keepIterating = false;
                                    }
                                }
                            }
                            else
                            {
                                // An entry too large for an empty buffer can never be returned, so
                                // BufferOverflow is reported. A partly filled buffer is returned
                                // as it is.
                                if (dirInfoCollectionBuilder.Length == 0)
                                {
                                    return new UserModeResult(driverRequest, NTSTATUS.BufferOverflow);
                                }
                                else
                                {
                                    keepIterating = false;
                                }
                            }
                        }
                    }
                    while (keepIterating && fsi != null);
                    
                    // Nothing written means the head task produced a null item, which marks the
                    // end of the listing.
                    ntStatus = dirInfoCollectionBuilder.Length > 0 ? 0 : NTSTATUS.NoMoreFiles;
                }
                catch (Exception e)
                {
                    // Clear the directory control state and allow the next call to "Directory Control" to restart and query for a result
                    openFileHandle.DIRECTORY_CONTROL_State = null;
                    log.Error($"Error occured when trying to list directory {openFileHandle.DrivePath}", e);
                    // A DirectoryListingException supplies its own status; any other failure
                    // becomes UnexpectedNetworkError. The buffer's contents so far are still
                    // returned with that status.
                    ntStatus = (NTSTATUS?)(e as DirectoryListingException)?.DirectoryListingResult ?? NTSTATUS.UnexpectedNetworkError;
                }


                // The reported size is the number of bytes actually written, not the size of the
                // buffer.
                resultSize = Convert.ToUInt32(dirInfoCollectionBuilder.Length);


                // If no dir is found and return status is 0, the driver looks at the IoStatus field or IO_STATUS_BLOCK struct and 
                // checks to see if it returns an ERROR_NO_MORE_FILES, if yes then it returns an SUCCESS with status 0 typically 


                // The IO_STATUS_BLOCK structure needs to be populated with appropriate Status and Information
                // 1. If entry is found:
                // Status = STATUS_SUCCESS and Information = Size of the entry 
                // 2. If entry is not found:
                // -- If one dir entry was requested (by looking at DIRECTORY_CONTROL -> Flags) then 
                // Status = STATUS_NO_MORE_FILES and Information = 0
                // --If many where requested       
                // Status = STATUS_NO_SUCH_FILE and Information = 0 

                return new UserModeResult(driverRequest, ntStatus, dirBuffer, resultSize);
            }
            else
            {
                // State exists but its queue has been drained, so the listing is finished.
                return new UserModeResult(driverRequest, NTSTATUS.NoMoreFiles);
            }
        }

        /// <summary>
        /// Fetches fresh attributes from the handle's open item on every call, then copies them
        /// into the structure for the requested class. A failed fetch returns its status unchanged,
        /// and classes not listed return InvalidInfoClass.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_QUERY_INFORMATION(
            DriverRequest driverRequest,
            FileSystemOpenFileHandle openFileHandle)
        {
            var queryInformationResult = await openFileHandle.OpenItem.QueryInformation();
            var getAttributesResult = queryInformationResult.Status;
            var readableFileItem = queryInformationResult.Data;

            if (getAttributesResult == 0)
            {
                switch (driverRequest.FileInformationClass)
                {
                    case FILE_INFORMATION_CLASS.FileBasicInformation:
                        return CopyAttributesToStruct_FileBasicInformation(driverRequest, readableFileItem);

                    // Files: called a couple of times per second while a foler is being listed.
                    // Folders: called a couple of times per second while a foler is opened on Windows Explorer or "cd" onto a folder and than the parent folder is returned by DOUBLE_DOT_NAME ("..") query below.
                    case FILE_INFORMATION_CLASS.FileNetworkOpenInformation:
                        return CopyAttributesToStruct_FileNetworkOpenInformation(driverRequest, readableFileItem);

                    // Files: called a few times per second
                    case FILE_INFORMATION_CLASS.FileAttributeTagInformation:
                        return CopyAttributesToStruct_FileAttributeTagInformation(driverRequest, readableFileItem);

                    // Files: called a few times per second
                    // Folders: Same N times as lowest level documentation entries
                    case FILE_INFORMATION_CLASS.FileEaInformation:
                        return CopyAttributesToStruct_FileEaInformation(driverRequest, readableFileItem);

                    // Files: called once on file open.
                    // Folders: called once on folder open. Called for every documentation entry on Windows Explorer on folders that have no children.
                    // Folders: query always for path "\..". This happens twice on folder open and once on "cd" into folders..
                    case FILE_INFORMATION_CLASS.FileNameInformation:
                        return CopyAttributesToStruct_FileNameInformation(driverRequest, readableFileItem);

                    // Discrete queries occuring on files or folders. Every second or so while a folder is listing.
                    case FILE_INFORMATION_CLASS.FileStandardInformation:
                        return CopyAttributesToStruct_FileStandardInformation(driverRequest, readableFileItem);

                    // Discrete queries occuring on files or folders. Every second or so while a folder is listing.
                    // Same N times as lowest level documentation entries
                    case FILE_INFORMATION_CLASS.FileInternalInformation:
                        return CopyAttributesToStruct_FileInternalInformation(driverRequest, readableFileItem);

                    // Folders: Same (N ^ 2) times as lowest level documentation entries
                    case FILE_INFORMATION_CLASS.FileAllInformation:
                        return CopyAttributesToStruct_FileAllInformation(driverRequest, readableFileItem);

                    default:
                        return new UserModeResult(driverRequest, NTSTATUS.InvalidInfoClass);
                }
            }
            else
            {
                return new UserModeResult(driverRequest, (NTSTATUS)getAttributesResult);
            }
        }

        /// <summary>
        /// Allocation size and end of file are computed with the shared-item dictionary passed in,
        /// so they can take the state of an open file into account.
        /// </summary>
        private unsafe UserModeResult CopyAttributesToStruct_FileNetworkOpenInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileNetworkOpenInformation = new FILE_NETWORK_OPEN_INFORMATION
            {
                allocationSize = readableFileItem.AllocationSize(sharedOpenItemsByFileId),
                changeTime = new FILETIME(readableFileItem.ChangeTimeUtc),
                creationTime = new FILETIME(readableFileItem.CreationTimeUtc),
                endOfFile = readableFileItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId),
                fileAttributes = readableFileItem.FileAttributes,
                lastAccessTime = new FILETIME(readableFileItem.LastAccessTimeUtc),
                lastWriteTime = new FILETIME(readableFileItem.LastWriteTimeUtc)
            };

            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileNetworkOpenInformation, sizeof(FILE_NETWORK_OPEN_INFORMATION));
        }

        /// <summary>
        /// Fills the basic timestamps and attributes and returns the structure by address with its
        /// size.
        /// </summary>
        private unsafe UserModeResult CopyAttributesToStruct_FileBasicInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileBasicInformation = new FILE_BASIC_INFORMATION();
            CopyAttributesToStruct(readableFileItem, ref fileBasicInformation);
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileBasicInformation, sizeof(FILE_BASIC_INFORMATION));
        }

        /// <summary>
        /// Shared by FileBasicInformation and FileAllInformation. Each DateTime is converted to a
        /// native FILETIME.
        /// </summary>
        private void CopyAttributesToStruct(
            IReadableFileSystemItem readableFileItem, ref FILE_BASIC_INFORMATION fileBasicInformation)
        {
            fileBasicInformation.changeTime = new FILETIME(readableFileItem.ChangeTimeUtc);
            fileBasicInformation.creationTime = new FILETIME(readableFileItem.CreationTimeUtc);
            fileBasicInformation.fileAttributes = readableFileItem.FileAttributes;
            fileBasicInformation.lastAccessTime = new FILETIME(readableFileItem.LastAccessTimeUtc);
            fileBasicInformation.lastWriteTime = new FILETIME(readableFileItem.LastWriteTimeUtc);
        }

        /// <summary>
        /// Returns the attributes together with the item's reparse tag.
        /// </summary>
        private unsafe UserModeResult CopyAttributesToStruct_FileAttributeTagInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileAttributeTagInformation = new FILE_ATTRIBUTE_TAG_INFORMATION
            {
                fileAttributes = readableFileItem.FileAttributes,
                reparseTag = readableFileItem.ReparseTag()
            };

            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileAttributeTagInformation, sizeof(FILE_ATTRIBUTE_TAG_INFORMATION));
        }

        private unsafe UserModeResult CopyAttributesToStruct_FileEaInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileEaInformation = new FILE_EA_INFORMATION();
            CopyAttributesToStruct(readableFileItem, ref fileEaInformation);
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileEaInformation, sizeof(FILE_EA_INFORMATION));
        }

        /// <summary>
        /// Only the extended-attribute size is filled in; the structure holds nothing else here.
        /// </summary>
        private void CopyAttributesToStruct(
            IReadableFileSystemItem readableFileItem, ref FILE_EA_INFORMATION fileEaInformation)
        {
            fileEaInformation.eaSize = readableFileItem.EaSize();
        }

        /// <summary>
        /// The name is written through the result's string overload, which copies it into the
        /// variable-length name field and sets fileNameLength by reference. For example, a full
        /// path "P:\docs" is returned as "\;P:\docs".
        /// </summary>
        private unsafe UserModeResult CopyAttributesToStruct_FileNameInformation(DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileNameInformation = new FILE_NAME_INFORMATION();
            // A path prefix is a backslash followed by a semicolon followed by the drive letter and a colon. For example, \;C: or \;LanmanRedirector.
            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa364225(v=vs.85).aspx
            var fileName = readableFileItem.FullPath.StartsWith(MUP_PREFIX)
                ? readableFileItem.FullPath
                : MUP_PREFIX + readableFileItem.FullPath;

            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileNameInformation, fileName, ref fileNameInformation.fileNameLength, &fileNameInformation.filename.FixedElementField);
        }

        private unsafe UserModeResult CopyAttributesToStruct_FileStandardInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileStandardInformation = new FILE_STANDARD_INFORMATION();
            CopyAttributesToStruct(readableFileItem, ref fileStandardInformation);
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileStandardInformation, sizeof(FILE_STANDARD_INFORMATION));
        }

        /// <summary>
        /// Shared by FileStandardInformation and FileAllInformation. The directory flag is tested
        /// bitwise from the attributes. Delete-pending comes from the shared open item, and an item
        /// with no shared entry reports false and logs a warning.
        /// </summary>
        private void CopyAttributesToStruct(
            IReadableFileSystemItem readableFileItem, ref FILE_STANDARD_INFORMATION fileStandardInformation)
        {
            fileStandardInformation.endOfFile = readableFileItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId);
            fileStandardInformation.numberOfLinks = readableFileItem.NumberOfLinks();
            fileStandardInformation.directory = (((int)readableFileItem.FileAttributes) & ((int)FileAttributes.Directory)) ==
                ((int)FileAttributes.Directory);
            fileStandardInformation.allocationSize = readableFileItem.AllocationSize(sharedOpenItemsByFileId);

            if (sharedOpenItemsByFileId.TryGetValue(readableFileItem.FileId, out var sharedOpenItem))
            {
                fileStandardInformation.deletePending = sharedOpenItem.OpenItem.DeletePending;
            }
            else
            {
                fileStandardInformation.deletePending = false;
                log.Warn(
                    $"Shared open item for item id {readableFileItem.FileId} was not found when trying to get the file standard info for item.");
            }
        }

        private unsafe UserModeResult CopyAttributesToStruct_FileInternalInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileInternalInformation = new FILE_INTERNAL_INFORMATION();
            CopyAttributesToStruct(readableFileItem, ref fileInternalInformation);
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileInternalInformation, sizeof(FILE_INTERNAL_INFORMATION));
        }

        /// <summary>
        /// The internal index reported to Windows is the item's own file id, the same key used in
        /// sharedOpenItemsByFileId.
        /// </summary>
        private void CopyAttributesToStruct(
            IReadableFileSystemItem readableFileItem, ref FILE_INTERNAL_INFORMATION fileInternalInformation)
        {
            fileInternalInformation.fileId = readableFileItem.FileId;
        }

        /// <summary>
        /// Fills the basic, standard, internal and extended-attribute parts with the same helpers
        /// as the single-class queries, then writes the name with the same prefix rule as
        /// FileNameInformation.
        /// </summary>
        private unsafe UserModeResult CopyAttributesToStruct_FileAllInformation(
            DriverRequest driverRequest, IReadableFileSystemItem readableFileItem)
        {
            var fileAllInformation = new FILE_ALL_INFORMATION();
            CopyAttributesToStruct(readableFileItem, ref fileAllInformation.basicInformation);
            CopyAttributesToStruct(readableFileItem, ref fileAllInformation.standardInformation);
            CopyAttributesToStruct(readableFileItem, ref fileAllInformation.internalInformation);
            CopyAttributesToStruct(readableFileItem, ref fileAllInformation.eaInformation);

            // A path prefix is a backslash followed by a semicolon followed by the drive letter and a colon. For example, \;C: or \;LanmanRedirector.
            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa364225(v=vs.85).aspx
            var fileName = readableFileItem.FullPath.StartsWith(MUP_PREFIX)
                ? readableFileItem.FullPath
                : MUP_PREFIX + readableFileItem.FullPath;

            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileAllInformation, fileName, ref fileAllInformation.nameInformation.fileNameLength,
                &fileAllInformation.nameInformation.filename.FixedElementField);
        }

        /// <summary>
        /// Reads at most length bytes from the given offset, holding the stream's semaphore so the
        /// position cannot move between seek and read. A handle to a directory throws
        /// InvalidDeviceRequest, and a missing stream throws AccessDenied.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_READ(DriverRequest driverRequest, FileSystemOpenFileHandle openFileHandle, long offset, uint length, int processId)
        {
            if (!(openFileHandle.OpenItem is IOpenFile openFile))
            {
                throw new FileSystemException(NTSTATUS.InvalidDeviceRequest, "The file handle to this request is for a different type of item. Path: " + openFileHandle.DrivePath);
            }

            var driveStream = openFile.Stream;
            if (driveStream is null)
            {
                throw new FileSystemException(NTSTATUS.AccessDenied, "The file is not open for this request for reading. Path: " + openFileHandle.DrivePath);
            }

            // We do sadly have to lock on the stream, despite what Microsoft documentation says (UI update - Synchronized I/O).
            // This may affect negatively the performance number in the tests.
            using (await driveStream.Semaphore.LockAsync())
            {
                // Reading at or past the end returns EndOfFile without touching the stream. For a
                // 100-byte file, offset 100 ends here, while offset 90 with length 20 reads on.
                if (offset >= driveStream.Length)
                {
                    return new UserModeResult(driverRequest, NTSTATUS.EndOfFile);
                }

                driveStream.Position = offset;

                var buffer = new byte[length];
                var resultLength = Convert.ToUInt32(await openFile.Stream.ReadAsync(buffer, 0, buffer.Length, processId));

                // No bytes read means it's EOF conceptually
                var readResult = resultLength > 0 ? ReadResult.SUCCESS : ReadResult.END_OF_FILE;


                return new UserModeResult(driverRequest, (NTSTATUS)readResult, buffer, resultLength);
            }
        }

        /// <summary>
        /// Writes the segment at the given offset under the stream's semaphore and flushes before
        /// replying. The reply reports the full segment count as written.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_WRITE(DriverRequest driverRequest, FileSystemOpenFileHandle openFileHandle, ArraySegment<byte> buffer, long offset)
        {
            var driveStream = GetStreamForWrite(openFileHandle, "write", NTSTATUS.InvalidDeviceRequest);
            using (await driveStream.Semaphore.LockAsync())
            {
                driveStream.Position = offset;
                await driveStream.WriteAsync(buffer.Array, buffer.Offset, buffer.Count);
                await driveStream.FlushAsync();
                return new UserModeResult(driverRequest, NTSTATUS.Success, buffer, Convert.ToUInt32(buffer.Count), 0, 0);
            }
        }

        /// <summary>
        /// Checks the target's parent before renaming: the parent must be found with access granted
        /// and must be a directory, or else InvalidParameter is returned. For directories, an
        /// existing item at the target blocks the rename. For example, "\a\b.txt" has "\a" as its
        /// parent path.
        /// </summary>
        protected override async Task<UserModeResult> HandleRequest_SET_INFORMATION_FileRenameInformation(
            DriverRequest driverRequest,
            FileSystemOpenFileHandle openFileHandle,
            IFileSystemRequestInfo fileSystemRequestInfo,
            FILE_INFORMATION_CLASS fileInformationClass,
            string newPathOnDrive, uint flags, bool replaceIfExists)
        {
            var lastIndexOf = newPathOnDrive.LastIndexOf(Path.DirectorySeparatorChar);
            var parentPath = newPathOnDrive.Substring(0, lastIndexOf);

            var getItemResult = await fileSystem.CheckAccessAndGetFileSystemItem(fileSystemRequestInfo, parentPath, 0, CreateDisposition.SUPERSEDE, 0);
            var accessStatus = (NTSTATUS)getItemResult.Status;

            if (accessStatus != 0)
            {
                return new UserModeResult(driverRequest, NTSTATUS.InvalidParameter);

            }

            if (!getItemResult.Data.FileAttributes.Has(FileAttributes.Directory))
            {
                return new UserModeResult(driverRequest, NTSTATUS.InvalidParameter);
            }

            if (openFileHandle.OpenItem is IOpenDirectory)
            {
                // If it's a directory, then continue with the normal flow, but accept only if directories can be replaced/overwritten.
                // It is possible to replace an empty directory with "replaceIfExists = true", so we need to make sure it doesn't happen here.
                // https://msdn.microsoft.com/en-us/library/windows/hardware/ff540232(v=vs.85).aspx

                var itemInFoldertoCheckForCollisionResult = await fileSystem.CheckAccessAndGetFileSystemItem(fileSystemRequestInfo, newPathOnDrive, 0, CreateDisposition.SUPERSEDE, 0);
                var itemInFoldertoCheckStatus = itemInFoldertoCheckForCollisionResult.Status;
                var itemInFoldertoCheck = itemInFoldertoCheckForCollisionResult.Data;

                // A failed lookup of the target counts as no collision. Only a successful lookup
                // that returns an item counts as one.
                var collision = itemInFoldertoCheckStatus != 0
                        ? false
                        : itemInFoldertoCheck != null;
                // For a directory, an existing target is never replaced. With replaceIfExists it
                // yields AccessDenied, without it ObjectNameCollision. Files skip this check and
                // pass replaceIfExists to Rename.
                if (replaceIfExists)
                {
                    if (collision)
                    {
                        return new UserModeResult(driverRequest, NTSTATUS.AccessDenied);
                    }
                }
                else
                {
                    if (collision)
                    {
                        return new UserModeResult(driverRequest, NTSTATUS.ObjectNameCollision);
                    }
                }
            }

            // The rename itself is done by the open item. The log line builds the new full path
            // from the first two characters of the old drive path plus the new path.
            var result = (NTSTATUS)await openFileHandle.OpenItem.Rename(newPathOnDrive, flags, replaceIfExists);
            LogItemInformation(openFileHandle.OpenItem is IOpenDirectory,
                fileSystemRequestInfo.ProcessId, result, "Rename/Move", openFileHandle.DrivePath, openFileHandle.DrivePath.Substring(0, 2) + newPathOnDrive);
            return new UserModeResult(driverRequest, result);
        }

        /// <summary>
        /// Setting or clearing delete-pending requires that this handle was opened with DELETE;
        /// otherwise CannotDelete is returned and a warning logged. Once set, new opens of the file
        /// are refused with DeletePending by the share check.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_SET_INFORMATION_FileDispositionInformation(DriverRequest driverRequest, FileSystemOpenFileHandle openFileHandle, bool deleteFile)
        {
            if (!openFileHandle.DesiredAccess.Has(ACCESS_MASK.DELETE))
            {
                log.Warn($"SetDeletePending called on {openFileHandle.DrivePath} without DELETE access granted.");
                return new UserModeResult(driverRequest, NTSTATUS.CannotDelete);
            }

            var result = (NTSTATUS)await openFileHandle.OpenItem.SetDeletePending(deleteFile);
            LogItemInformation(openFileHandle.OpenItem is IOpenDirectory,
                openFileHandle.ProcessId, result, "DeletePending", openFileHandle.DrivePath);
            return new UserModeResult(driverRequest, result);
        }

        /// <summary>
        /// Changes the stream length under its semaphore. A handle to a non-file fails with
        /// InvalidParameter, and a stream that cannot be written fails with AccessDenied.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_SET_INFORMATION_FileEndOfFileInformation(DriverRequest driverRequest, FileSystemOpenFileHandle openFileHandle, long endOfFile)
        {
            var driveStream = GetStreamForWrite(openFileHandle, "set end of file", NTSTATUS.InvalidParameter);
            using (await driveStream.Semaphore.LockAsync())
            {
                driveStream.SetLength(endOfFile);
            }
            return new UserModeResult(driverRequest, NTSTATUS.Success);
        }

        /// <summary>
        /// Each value is passed to the open item as given, including nulls, and its status is
        /// returned.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_SET_INFORMATION_FileBasicInformation(
            DriverRequest driverRequest,
            FileSystemOpenFileHandle openFileHandle,
            DateTime? creationTime, DateTime? lastAccessTime, DateTime? lastWriteTime, DateTime? changeTime, FileAttributes? fileAttributes)
        {
            var result = (NTSTATUS)await openFileHandle.OpenItem.SetAttributes(creationTime, lastAccessTime, lastWriteTime, changeTime, fileAttributes);
            return new UserModeResult(driverRequest, result);
        }

        /// <summary>
        /// Every supported volume class is answered synchronously from the file system's properties
        /// and wrapped in a completed task. Label information is refused, and any other class
        /// returns InvalidInfoClass.
        /// </summary>
        public override Task<UserModeResult> HandleRequest_QUERY_VOLUME_INFORMATION(DriverRequest driverRequest, FileSystemOpenFileHandle openFileHandle, FS_INFORMATION_CLASS fsInformationClass)
        {
            // The switch on QUERY VOLUME cases is tested empirically.

            switch (fsInformationClass)
            {
                case FS_INFORMATION_CLASS.FileFsVolumeInformation:
                    return Task.FromResult(HandleRequest_QUERY_VOLUME_INFORMATION_FileFsVolumeInformation(driverRequest));


                case FS_INFORMATION_CLASS.FileFsDeviceInformation:
                    return Task.FromResult(HandleRequest_QUERY_VOLUME_INFORMATION_FileFsDeviceInformation(driverRequest));

                case FS_INFORMATION_CLASS.FileFsSizeInformation:
                    return Task.FromResult(HandleRequest_QUERY_VOLUME_INFORMATION_FileFsSizeInformation(driverRequest));

                case FS_INFORMATION_CLASS.FileFsAttributeInformation:
                    return Task.FromResult(HandleRequest_QUERY_VOLUME_INFORMATION_FileFsAttributeInformation(driverRequest));

                case FS_INFORMATION_CLASS.FileFsFullSizeInformation:
                    return Task.FromResult(HandleRequest_QUERY_VOLUME_INFORMATION_FileFsFullSizeInformation(driverRequest));

                case FS_INFORMATION_CLASS.FileFsObjectIdInformation:
                    return Task.FromResult(HandleRequest_QUERY_VOLUME_INFORMATION_FileFsObjectIdInformation(driverRequest));

                case FS_INFORMATION_CLASS.FileFsLabelInformation:
                    return Task.FromResult(new UserModeResult(driverRequest, NTSTATUS.InvalidDeviceRequest));

                default:
                    return Task.FromResult(new UserModeResult(driverRequest, NTSTATUS.InvalidInfoClass));
            }
        }

        /// <summary>
        /// The label's length is set up front, and the label is copied into the variable-length
        /// field by the string overload of the result.
        /// </summary>
        private unsafe UserModeResult HandleRequest_QUERY_VOLUME_INFORMATION_FileFsVolumeInformation(DriverRequest driverRequest)
        {
            var volumeLabel = fileSystem.VolumeLabel;
            var fileFsVolumeInformation = new FILE_FS_VOLUME_INFORMATION
            {
                volumeSerialNumber = fileSystem.VolumeSerialNumber,
                supportsObjects = fileSystem.SupportsObjects,
                volumeCreationTime = new FILETIME(fileSystem.VolumeCreationTime),
                volumeLabelLength = Convert.ToUInt32(volumeLabel.Length),
            };
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileFsVolumeInformation,
                volumeLabel, ref fileFsVolumeInformation.volumeLabelLength, &fileFsVolumeInformation.volumeLabel.FixedElementField);
        }

        /// <summary>
        /// Returns the device type and characteristics exactly as the file system reports them.
        /// </summary>
        private unsafe UserModeResult HandleRequest_QUERY_VOLUME_INFORMATION_FileFsDeviceInformation(DriverRequest driverRequest)
        {
            var fileFsDeviceInformation = new FILE_FS_DEVICE_INFORMATION
            {
                deviceType = fileSystem.DeviceType,
                characteristics = fileSystem.Characteristics
            };
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileFsDeviceInformation, sizeof(FILE_FS_DEVICE_INFORMATION));
        }

        /// <summary>
        /// Byte totals are converted into allocation units by dividing by 8 and then by 512. For
        /// example, 40960 bytes of free space are reported as 10 available units.
        /// </summary>
        private unsafe UserModeResult HandleRequest_QUERY_VOLUME_INFORMATION_FileFsSizeInformation(DriverRequest driverRequest)
        {
            var fileFsSizeInformation = new FILE_FS_SIZE_INFORMATION
            {
                totalAllocationUnits = Convert.ToInt64(fileSystem.TotalSpace / sectorsPerAllocationUnit / bytesPerSector),
                availableAllocationUnits = Convert.ToInt64(fileSystem.AvailableFreeSpace / sectorsPerAllocationUnit / bytesPerSector),
                sectorsPerAllocationUnit = sectorsPerAllocationUnit,
                bytesPerSector = bytesPerSector
            };
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileFsSizeInformation, sizeof(FILE_FS_SIZE_INFORMATION));
        }

        /// <summary>
        /// The capability flags are fixed here and do not depend on the file system. The name and
        /// the maximum component length come from the file system.
        /// </summary>
        private unsafe UserModeResult HandleRequest_QUERY_VOLUME_INFORMATION_FileFsAttributeInformation(DriverRequest driverRequest)
        {
            var fileFsAttributeInformation = new FILE_FS_ATTRIBUTE_INFORMATION
            {
                fileSystemAttributes = FILE_FLAGS.FILE_CASE_PRESERVED_NAMES | FILE_FLAGS.FILE_UNICODE_ON_DISK | FILE_FLAGS.FILE_PERSISTENT_ACLS | FILE_FLAGS.FILE_SUPPORTS_OBJECT_IDS,
                maximumComponentNameLength = fileSystem.MaximumComponentNameLength
            };
            fileFsAttributeInformation.fileSystemNameLength = Convert.ToUInt32(fileSystem.FileSystemName.Length);
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileFsAttributeInformation,
                fileSystem.FileSystemName, ref fileFsAttributeInformation.fileSystemNameLength, &fileFsAttributeInformation.fileSystemName.FixedElementField);
        }

        /// <summary>
        /// Like the size query, but free space is given twice: the file system's total free space
        /// as the actual figure, and its available free space as the caller's figure.
        /// </summary>
        private unsafe UserModeResult HandleRequest_QUERY_VOLUME_INFORMATION_FileFsFullSizeInformation(DriverRequest driverRequest)
        {
            var fileFsFullSizeInformation = new FILE_FS_FULL_SIZE_INFORMATION
            {
                totalAllocationUnits = Convert.ToInt64(fileSystem.TotalSpace / sectorsPerAllocationUnit / bytesPerSector),
                actualAvailableAllocationUnits = Convert.ToInt64(fileSystem.TotalFreeSpace / sectorsPerAllocationUnit / bytesPerSector),
                callerAvailableAllocationUnits = Convert.ToInt64(fileSystem.AvailableFreeSpace / sectorsPerAllocationUnit / bytesPerSector),
                sectorsPerAllocationUnit = sectorsPerAllocationUnit,
                bytesPerSector = bytesPerSector
            };
            return new UserModeResult(driverRequest, NTSTATUS.Success, &fileFsFullSizeInformation, sizeof(FILE_FS_FULL_SIZE_INFORMATION));
        }

        /// <summary>
        /// Returns a zero-initialized object-id structure with Success.
        /// </summary>
        private unsafe UserModeResult HandleRequest_QUERY_VOLUME_INFORMATION_FileFsObjectIdInformation(DriverRequest driverRequest)
        {
            var objectIdInformation = new FILE_FS_OBJECTID_INFORMATION();
            return new UserModeResult(driverRequest, NTSTATUS.Success, &objectIdInformation, sizeof(FILE_FS_OBJECTID_INFORMATION));
        }

        /// <summary>
        /// Flushes the open item shared by every handle to this file and always reports Success.
        /// </summary>
        public override async Task<UserModeResult> HandleRequest_FLUSH_BUFFERS(DriverRequest driverRequest, FileSystemOpenFileHandle openFileHandle)
        {
            await openFileHandle.OpenItem.Flush();
            return new UserModeResult(driverRequest, NTSTATUS.Success);
        }

        /// <summary>
        /// Builds the handle's listing state and starts the directory's own listing into it. The
        /// queue begins with completed tasks for the dot entries the filter accepts, followed by
        /// the completion source's task. The method runs synchronously, and the listing call at the
        /// end is not awaited here.
        /// </summary>
        private async Task StartDirectoryListing(FileSystemOpenFileHandle openFileHandle, IFileSystemRequestInfo fileSystemRequestInfo, string searchPattern)
        {
            // The handle's own open item is used, and it is assumed to be an
            // IOpenDirectory.
            var openDirectory = (IOpenDirectory)openFileHandle.OpenItem;
            await Task.CompletedTask;
            // With a null search pattern, every name passes. Otherwise the name is matched against
            // the pattern using the drive's name comparer.
            var del = new FilterByFilenameDelegate(filename =>
            {
                // This filter function is performed for every set of ten entries. So having the dot and dotdot entries here saves a separate API call for filtering.
                var includeItem = (searchPattern == null || Pathing.SimpleWildcardMatch(DriveName, searchPattern, filename, FileSystemItemNameEqualityComparer.Default));

                return includeItem;
            });


            var initialItems = new List<IReadableFileSystemItem>(2);
            if (del(DOT_NAME))
            {
                // Use self on dot entries. Needed for FileBothDirectoryInformation, used by Windows Explorer. This means parent directories and the base directory entry "." will show up.
                initialItems.Add(openDirectory.ConstructSelfFileSystemItem(DOT_NAME));
            }

            if (del(DOUBLE_DOT_NAME))
            {
                // Use self on dot entries. Needed for FileBothDirectoryInformation, used by Windows Explorer. This means parent directories and the base directory entry "." will show up.
                initialItems.Add(openDirectory.ConstructSelfFileSystemItem(DOUBLE_DOT_NAME));
            }

            var cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            // The dot entries are wrapped in already completed tasks. Populate_DIRECTORY_CONTROL
            // can therefore copy them without waiting for the background listing.
            var fileSystemItemTaskQueue = new ConcurrentQueue<Task<IReadableFileSystemItem>>(initialItems.Select(Task.FromResult<IReadableFileSystemItem>));
            openFileHandle.DIRECTORY_CONTROL_State = new DIRECTORY_CONTROL_State
            {
                FileSystemItemTaskQueue = fileSystemItemTaskQueue,
                CancellationTokenSource = cancellationTokenSource,
                // This task completion source will be passed as AddOperationCompleted so the task is always completed when the first dir item is added
                FileSystemItemTaskCompletionSource = new TaskCompletionSource<IReadableFileSystemItem>()
            };

            var dirControlState = openFileHandle.DIRECTORY_CONTROL_State;
            // The completion source's task is queued after the dot entries. The first await on a
            // real entry therefore waits for the producer, which receives this state and with it
            // the completion source.
            dirControlState.FileSystemItemTaskQueue.Enqueue(openFileHandle.DIRECTORY_CONTROL_State.FileSystemItemTaskCompletionSource.Task);

            // The cancellation token lets CloseOpenFileHandle and RESTART_SCAN stop this listing.
            openDirectory.StartDirectoryListing(fileSystemRequestInfo, del, fileSystemRequestInfo.ProcessId, cancellationToken, dirControlState);

            // The object is referenced, must make sure that it doesn't go out of context. It needs to alive while the open handle is open (since directories are kept open because of the 
            // asynchronous/stateful way of listing files in the directory).
            // Having the open handle contain the instance of the IOpenDirectory should be enough.
        }

        /// <summary>
        /// Forwards file system change events to the drive's watcher notifications without any
        /// filtering.
        /// </summary>
        private void FileSystem_FileSystemWatcherEventOccurred(object sender, string filePath, FILE_NOTIFY_CHANGE filterMatch, FILE_ACTION action)
        {
            NotifyFileSystemWatcherEvent(filePath, filterMatch, action);
        }

        /// <summary>
        /// Writes a trace line only when API trace logging is enabled. Success is logged as info
        /// and failure as a warning with its status. The process name is empty when the process can
        /// no longer be found.
        /// </summary>
        private void LogItemInformation(bool isDirectory, int processId, NTSTATUS status, string action, string drivePath, string newPathOnDrive = null)
        {
            if (!this.apiTraceLoggingEnabled) return;
            var itemType = isDirectory ? "Directory" : "File";
            Process p;
            ProcessHelper.TryGetProcessById(processId, out p);

            string message;
            if (status == 0)
            {
                if (newPathOnDrive == null)
                {
                    message = $"| {itemType} at {drivePath} | {action} | By {p?.ProcessName}, pid {processId} |";
                }
                else
                {
                    message = $"| {itemType} at {drivePath} | {action} to '{newPathOnDrive}' | By {p?.ProcessName}, pid {processId} |";
                }
                log.Info(message);
            }
            else
            {
                if (newPathOnDrive == null)
                {
                    message = $"| {action} for {itemType} at {drivePath} | status {status} | By {p?.ProcessName}, pid {processId}";
                }
                else
                {
                    message = $"| {action} for {itemType} at {drivePath} to '{newPathOnDrive}' | status {status} | By {p?.ProcessName}, pid {processId} |";
                }
                log.Warn(message);
            }
        }

        /// <summary>
        /// Returns the stream of a file handle that can be written. A handle to a non-file throws
        /// notFileError, and a missing or read-only stream throws AccessDenied.
        /// </summary>
        private DriveStream GetStreamForWrite(FileSystemOpenFileHandle openFileHandle, string operationForLogging, NTSTATUS notFileError = NTSTATUS.InvalidDeviceRequest)
        {
            if (!(openFileHandle.OpenItem is IOpenFile openFile))
            {
                throw new FileSystemException(notFileError, $"The file handle to this request is for a different type of item, can't {operationForLogging}. Path: {openFileHandle.DrivePath}");
            }

            var stream = openFile.Stream;
            if (!(stream?.CanWrite ?? false))
            {
                throw new FileSystemException(NTSTATUS.AccessDenied, $"The file handle is open without access for this request, can't {operationForLogging}. Path: " + openFileHandle.DrivePath);
            }
            return stream;
        }

        /// <summary>
        /// Removes every handle attached to the file id through the base adapter's removal path.
        /// Each removal gets a synthetic request info carrying the handle's own FileObj. Nothing
        /// happens when the file is not open.
        /// </summary>
        public async Task ForceClose(long fileId)
        {
            if (sharedOpenItemsByFileId.TryGetValue(fileId, out var sharedOpenItem))
            {
                foreach (var fileHandle in sharedOpenItem.OpenFileHandles)
                {
                    await RemoveOpenFileHandle(fileHandle, new ForceClose_FileSystemRequestInfo(fileHandle.FileObj), "ForceClose", null, null);
                }
            }
        }

        /// <summary>
        /// Request info for forced closes. It reports the handle's FileObj, and the current process
        /// as the requester.
        /// </summary>
        private class ForceClose_FileSystemRequestInfo : IFileSystemRequestInfo
        {
            public ForceClose_FileSystemRequestInfo(FileObj fileObj)
            {
                FileObj = fileObj;
            }

            public FileObj FileObj { get; }
            /// <summary>
            /// Reports the process running this adapter, not the one that opened the handle.
            /// </summary>
            public int ProcessId => Process.GetCurrentProcess().Id;
        }
    }
}
