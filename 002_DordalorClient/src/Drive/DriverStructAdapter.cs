using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using log4net;
using Microsoft.Win32;
using Dordalor.Client.Drive.Driver;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.Drive.Interop.NtDll;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Turns the driver's raw request records into calls on typed handlers. It keeps the open
    /// handles by the driver's file object, runs every request on a handle through
    /// OpenFileHandle.RunRequest, and reads the SET_INFORMATION buffers (the Windows
    /// FILE_*_INFORMATION layouts).
    /// </summary>
    public abstract class DriverStructAdapter<TOpenFileHandle> : IDriverStructAdapter
        where TOpenFileHandle : OpenFileHandle
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(DriverStructAdapter<TOpenFileHandle>));

        /// <summary>FILE_RENAME_REPLACE_IF_EXISTS; with the older BOOLEAN form the same low bit is set.</summary>
        private const uint FILE_RENAME_REPLACE_IF_EXISTS = 0x1;

        /// <summary>Explorer reads a network drive's label from this key, named by the remote name with '#' for '\'.</summary>
        private const string MOUNT_POINTS_KEY = @"Software\Microsoft\Windows\CurrentVersion\Explorer\MountPoints2\";

        protected readonly DriverOptions driverOptions;
        protected readonly bool apiTraceLoggingEnabled;

        /// <summary>
        /// The drive letter and colon, "X:", put in front of every requested path to give the path
        /// on the drive.
        /// </summary>
        protected readonly string drivePathPrefix;

        /// <summary>
        /// Every open handle, keyed by the driver's file object, from CREATE until CLEANUP.
        /// </summary>
        protected readonly ConcurrentDictionary<FileObj, TOpenFileHandle> openFileHandles =
            new ConcurrentDictionary<FileObj, TOpenFileHandle>();

        public event FileSystemWatcherEventHandler FileSystemWatcherEventOccurred;

        protected DriverStructAdapter(DriverOptions driverOptions)
        {
            this.driverOptions = driverOptions;
            apiTraceLoggingEnabled = driverOptions.ApiTraceLoggingEnabled;
            // With DriveLetter 'X' this is "X:", two characters. That length is what gets cut off
            // DrivePath when a bare rename name is resolved.
            drivePathPrefix = driverOptions.DriveLetter + ":";
        }

        protected abstract string DriveName { get; }

        /// <summary>
        /// Gives the mapped network drive its label in Explorer.
        /// </summary>
        public virtual void SetDriveName()
        {
            // Every '\' in the remote name becomes '#', so "\\server\share" gives the subkey
            // "##server#share".
            var keyName = MOUNT_POINTS_KEY + driverOptions.RemoteName.Replace('\\', '#');
            using (var key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                // A null DriveName writes an empty label rather than leaving any earlier one in
                // place. The ?. skips the write when no key comes back.
                key?.SetValue("_LabelFromReg", DriveName ?? string.Empty);
            }
        }

        public virtual void Dispose()
        {
            // This only empties the table. Handles still in it get no Cleanup, CloseOpenFileHandle
            // or Dispose here; CloseOpenFiles is the path that runs those.
            openFileHandles.Clear();
        }

        protected void NotifyFileSystemWatcherEvent(string path, FILE_NOTIFY_CHANGE filter, FILE_ACTION action)
        {
            // With no subscriber the change is dropped.
            FileSystemWatcherEventOccurred?.Invoke(this, path, filter, action);
        }

        public abstract Task<OpenFileHandleResult<TOpenFileHandle>> GenerateOpenFileHandle(DriverRequest driverRequest, string requestedPath, IFileSystemRequestInfo fileSystemRequestInfo, ACCESS_MASK desiredAccess, FileAttributes fileAttributes, FileShare shareAccess, CreateDisposition createDisposition, CreateOptions createOptions);

        public abstract Task<OpenFileHandleResult<TOpenFileHandle>> GenerateOpenFileHandle(DriverRequest driverRequest, long id, IFileSystemRequestInfo fileSystemRequestInfo, ACCESS_MASK desiredAccess, FileAttributes fileAttributes, FileShare shareAccess, CreateDisposition createDisposition, CreateOptions createOptions);

        protected internal abstract Task CloseOpenFileHandle(TOpenFileHandle openFileHandle);

        public abstract Task<UserModeResult> Populate_DIRECTORY_CONTROL(DriverRequest driverRequest, IFileSystemRequestInfo fileSystemRequestInfo, FILE_INFORMATION_CLASS fileInformationClass, TOpenFileHandle openFileHandle, string searchPattern, DirectoryControlFlags queryDirectoryFlags);

        public abstract Task<UserModeResult> HandleRequest_QUERY_INFORMATION(DriverRequest driverRequest, TOpenFileHandle openFileHandle);

        public abstract Task<UserModeResult> HandleRequest_QUERY_VOLUME_INFORMATION(DriverRequest driverRequest, TOpenFileHandle openFileHandle, FS_INFORMATION_CLASS fsInformationClass);

        public abstract Task<UserModeResult> HandleRequest_FLUSH_BUFFERS(DriverRequest driverRequest, TOpenFileHandle openFileHandle);

        public abstract Task<UserModeResult> HandleRequest_READ(DriverRequest driverRequest, TOpenFileHandle openFileHandle, long offset, uint length, int processId);

        public abstract Task<UserModeResult> HandleRequest_WRITE(DriverRequest driverRequest, TOpenFileHandle openFileHandle, ArraySegment<byte> buffer, long offset);

        protected abstract Task<UserModeResult> HandleRequest_SET_INFORMATION_FileRenameInformation(DriverRequest driverRequest, TOpenFileHandle openFileHandle, IFileSystemRequestInfo fileSystemRequestInfo, FILE_INFORMATION_CLASS fileInformationClass, string newPathOnDrive, uint flags, bool replaceIfExists);

        public abstract Task<UserModeResult> HandleRequest_SET_INFORMATION_FileDispositionInformation(DriverRequest driverRequest, TOpenFileHandle openFileHandle, bool deleteFile);

        public abstract Task<UserModeResult> HandleRequest_SET_INFORMATION_FileEndOfFileInformation(DriverRequest driverRequest, TOpenFileHandle openFileHandle, long endOfFile);

        public abstract Task<UserModeResult> HandleRequest_SET_INFORMATION_FileBasicInformation(DriverRequest driverRequest, TOpenFileHandle openFileHandle, DateTime? creationTime, DateTime? lastAccessTime, DateTime? lastWriteTime, DateTime? changeTime, FileAttributes? fileAttributes);

        public async Task<UserModeResult> HandleRequest_CREATE(DriverRequest driverRequest, CREATE_EVENT request, CreateFileOptions options, ArraySegment<byte> path)
        {
            OpenFileHandleResult<TOpenFileHandle> result;
            try
            {
                // With OPEN_BY_FILE_ID the name is the 8-byte file id instead of a path.
                if (request.createOptions.HasFlag(CreateOptions.OPEN_BY_FILE_ID) && path.Count >= sizeof(long))
                {
                    // Only the first 8 bytes are read. If the flag is set but the name is shorter
                    // than 8 bytes, it goes down the path branch instead.
                    var id = BitConverter.ToInt64(path.Array, path.Offset);
                    result = await GenerateOpenFileHandle(driverRequest, id, request, request.desiredAccess, request.fileAttributes, request.shareAccess, request.createDisposition, request.createOptions);
                }
                else
                {
                    // GetString drops trailing NULs, so a NUL-terminated path and a counted one
                    // give the same string.
                    result = await GenerateOpenFileHandle(driverRequest, GetString(path), request, request.desiredAccess, request.fileAttributes, request.shareAccess, request.createDisposition, request.createOptions);
                }
            }
            catch (FileSystemException e)
            {
                // An open that throws adds nothing to the table and writes no trace line.
                return new UserModeResult(driverRequest, e.Status);
            }

            // A result without a handle is returned as it is, with nothing stored or traced.
            if (result.OpenFileHandle != null)
            {
                // Each file object has one entry, and a later CREATE on the same file object
                // overwrites it.
                openFileHandles[request.FileObj] = result.OpenFileHandle;
                Trace(result.OpenFileHandle, driverRequest, result.UserModeResult);
            }
            return result.UserModeResult;
        }

        /// <summary>
        /// The last user handle on the file object is closed: its share access is released here,
        /// as Windows does at cleanup, once the requests still running on it have ended.
        /// </summary>
        public async Task<UserModeResult> HandleRequest_CLEANUP(DriverRequest driverRequest, CLEANUP_EVENT request)
        {
            // CLEANUP and CLOSE both try to remove the handle. The later of the two, or a request
            // for an unknown file object, still answers Success.
            if (openFileHandles.TryGetValue(request.FileObj, out var openFileHandle))
            {
                await RemoveOpenFileHandle(openFileHandle, request, "Cleanup", driverRequest, null);
            }
            return new UserModeResult(driverRequest, NTSTATUS.Success);
        }

        public async Task<UserModeResult> HandleRequest_CLOSE(DriverRequest driverRequest, CLOSE_EVENT request)
        {
            if (openFileHandles.TryGetValue(request.FileObj, out var openFileHandle))
            {
                await RemoveOpenFileHandle(openFileHandle, request, "Close", driverRequest, null);
            }
            return new UserModeResult(driverRequest, NTSTATUS.Success);
        }

        /// <summary>
        /// The payload holds the folder's path and, from offsetSecondString on, the search pattern;
        /// no pattern lists every entry.
        /// </summary>
        public Task<UserModeResult> HandleRequest_DIRECTORY_CONTROL(DriverRequest driverRequest, FILE_INFORMATION_CLASS fileInformationClass, DIR_CONTROL_EVENT request, DirectoryControlFlags flags, ArraySegment<byte> path)
        {
            string searchPattern = null;
            // The offset counts bytes into the payload. For example, with a 20-byte payload and an
            // offset of 12, the pattern is the last 8 bytes, which is four UTF-16 characters.
            var patternOffset = (int)request.offsetSecondString;
            // An offset at or past the end of the payload means there is no pattern.
            if (patternOffset < path.Count)
            {
                searchPattern = GetString(new ArraySegment<byte>(path.Array, path.Offset + patternOffset, path.Count - patternOffset));
                // This also covers a pattern made only of NULs, which GetString trims to empty.
                if (searchPattern.Length == 0)
                {
                    searchPattern = null;
                }
            }
            return Run(driverRequest, request, h => Populate_DIRECTORY_CONTROL(driverRequest, request, fileInformationClass, h, searchPattern, flags));
        }

        public Task<UserModeResult> HandleRequest_QUERY_INFORMATION(DriverRequest driverRequest, QUERYINFO_CONTROL_EVENT request)
        {
            return Run(driverRequest, request, h => HandleRequest_QUERY_INFORMATION(driverRequest, h));
        }

        public Task<UserModeResult> HandleRequest_QUERY_VOLUME_INFORMATION(DriverRequest driverRequest, FS_INFORMATION_CLASS fsInformationClass, QUERYINFO_CONTROL_EVENT request)
        {
            return Run(driverRequest, request, h => HandleRequest_QUERY_VOLUME_INFORMATION(driverRequest, h, fsInformationClass));
        }

        public Task<UserModeResult> HandleRequest_FLUSH_BUFFERS(DriverRequest driverRequest, FLUSH_BUFFERS_EVENT request)
        {
            return Run(driverRequest, request, h => HandleRequest_FLUSH_BUFFERS(driverRequest, h));
        }

        public Task<UserModeResult> HandleRequest_READ(DriverRequest driverRequest, READFILE_CONTROL_EVENT request)
        {
            return Run(driverRequest, request, h => HandleRequest_READ(driverRequest, h, request.byteOffset, request.length, request.ProcessId));
        }

        public Task<UserModeResult> HandleRequest_WRITE(DriverRequest driverRequest, WRITEFILE_CONTROL_EVENT request, ArraySegment<byte> buffer)
        {
            return Run(driverRequest, request, h => HandleRequest_WRITE(driverRequest, h, buffer, request.byteOffset));
        }

        public Task<UserModeResult> HandleRequest_SET_INFORMATION(DriverRequest driverRequest, FILE_INFORMATION_CLASS fileInformationClass, QUERYINFO_CONTROL_EVENT request, uint resultBufferSize, ArraySegment<byte> inputBuffer)
        {
            return Run(driverRequest, request, h => SetInformation(driverRequest, fileInformationClass, request, h, inputBuffer));
        }

        private Task<UserModeResult> SetInformation(DriverRequest driverRequest, FILE_INFORMATION_CLASS fileInformationClass, IFileSystemRequestInfo request, TOpenFileHandle openFileHandle, ArraySegment<byte> input)
        {
            switch (fileInformationClass)
            {
                case FILE_INFORMATION_CLASS.FileBasicInformation:
                {
                    // A time of 0 (or -1) leaves that time as it is; attributes of 0 leave the
                    // attributes.
                    var info = ArraySegmentEx.BlitTo<FILE_BASIC_INFORMATION>(input);
                    return HandleRequest_SET_INFORMATION_FileBasicInformation(driverRequest, openFileHandle,
                        info.creationTime.ToDateTime_Nullable(), info.lastAccessTime.ToDateTime_Nullable(),
                        info.lastWriteTime.ToDateTime_Nullable(), info.changeTime.ToDateTime_Nullable(),
                        info.fileAttributes == 0 ? (FileAttributes?)null : info.fileAttributes);
                }
                case FILE_INFORMATION_CLASS.FileDispositionInformation:
                    // FILE_DISPOSITION_INFORMATION: one BOOLEAN DeleteFile.
                    return HandleRequest_SET_INFORMATION_FileDispositionInformation(driverRequest, openFileHandle, input.Count > 0 && input.Array[input.Offset] != 0);
                case FILE_INFORMATION_CLASS.FileEndOfFileInformation:
                    // FILE_END_OF_FILE_INFORMATION: one LARGE_INTEGER EndOfFile.
                    return HandleRequest_SET_INFORMATION_FileEndOfFileInformation(driverRequest, openFileHandle, BitConverter.ToInt64(input.Array, input.Offset));
                case FILE_INFORMATION_CLASS.FileRenameInformation:
                {
                    // FILE_RENAME_INFORMATION: the ReplaceIfExists/Flags union, the RootDirectory
                    // handle, ULONG FileNameLength and the name, laid out at pointer alignment.
                    var flags = BitConverter.ToUInt32(input.Array, input.Offset);
                    // FileNameLength follows two pointer-sized slots, the flags union and
                    // RootDirectory. On x64 it sits at byte 16 and the name starts at byte 20.
                    var nameLengthOffset = 2 * IntPtr.Size;
                    // The length is in bytes and is used directly as the byte count, so 10 bytes
                    // give a five-character name.
                    var nameLength = BitConverter.ToInt32(input.Array, input.Offset + nameLengthOffset);
                    var newName = Encoding.Unicode.GetString(input.Array, input.Offset + nameLengthOffset + sizeof(uint), nameLength);
                    var newPathOnDrive = newName;
                    // A name that contains a separator is taken as it stands, as a full path on
                    // the drive.
                    if (newName.IndexOf(Path.DirectorySeparatorChar) < 0)
                    {
                        // A bare name renames the item within its own folder.
                        var requestedPath = openFileHandle.DrivePath.Substring(drivePathPrefix.Length);
                        // This keeps the folder up to and including its last separator. A handle
                        // on "X:\a\b.txt" renamed to "c.txt" gives "\a\c.txt".
                        newPathOnDrive = requestedPath.Substring(0, requestedPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + newName;
                    }
                    return HandleRequest_SET_INFORMATION_FileRenameInformation(driverRequest, openFileHandle, request, fileInformationClass,
                        newPathOnDrive, flags, (flags & FILE_RENAME_REPLACE_IF_EXISTS) != 0);
                }
                default:
                    // Any other class is refused without reaching a handler.
                    return Task.FromResult(new UserModeResult(driverRequest, NTSTATUS.InvalidInfoClass));
            }
        }

        /// <summary>
        /// Runs a request on the handle open for the request's file object; a file object with no
        /// handle gets InvalidHandle, a FileSystemException its own status.
        /// </summary>
        private async Task<UserModeResult> Run(DriverRequest driverRequest, IFileSystemRequestInfo request, Func<TOpenFileHandle, Task<UserModeResult>> func)
        {
            // Once CLEANUP or CLOSE has removed the handle, later requests on its file object end
            // up here.
            if (!openFileHandles.TryGetValue(request.FileObj, out var openFileHandle))
            {
                return new UserModeResult(driverRequest, NTSTATUS.InvalidHandle);
            }

            UserModeResult result;
            try
            {
                // Only a FileSystemException becomes a status. Any other exception leaves Run
                // without a trace line and goes to the caller.
                result = await openFileHandle.RunRequest(driverRequest, () => func(openFileHandle));
            }
            catch (FileSystemException e)
            {
                result = new UserModeResult(driverRequest, e.Status);
            }
            // Failures are traced as well, so the trace holds every request that got an answer.
            Trace(openFileHandle, driverRequest, result);
            return result;
        }

        /// <summary>
        /// Takes the handle out of the table, waits for its running requests, closes it and, with
        /// API tracing on, logs what was done on it.
        /// </summary>
        protected async Task RemoveOpenFileHandle(TOpenFileHandle openFileHandle, IFileSystemRequestInfo fileSystemRequestInfo, string operation, DriverRequest driverRequest, UserModeResult userModeResult)
        {
            // TryRemove lets only one of CLEANUP, CLOSE and CloseOpenFiles proceed for a given
            // handle, so the close and Dispose below run once.
            if (!openFileHandles.TryRemove(openFileHandle.FileObj, out _))
            {
                return;
            }

            // The order matters: the listing is aborted and Cleanup awaited before the handle is
            // closed, and Dispose runs last, after the trace has been read.
            openFileHandle.AbortOpenDirectoryListing();
            await openFileHandle.Cleanup();
            await CloseOpenFileHandle(openFileHandle);

            if (openFileHandle.APIUsageTrace != null)
            {
                // CloseOpenFiles passes no request and no result, and a null interpolates as empty
                // text.
                openFileHandle.APIUsageTrace.AppendLine($"{operation} {driverRequest?.ToString()} by pid {fileSystemRequestInfo.ProcessId} {userModeResult?.ToString()}");
                log.Info($"{openFileHandle}:{Environment.NewLine}{openFileHandle.APIUsageTrace}");
            }
            openFileHandle.Dispose();
        }

        public IEnumerable<PathAndProcess> GetOpenFiles()
        {
            // ToArray takes a snapshot, because the enumeration is lazy and the table can change
            // between yields. Handles whose process can no longer be found are skipped.
            foreach (var openFileHandle in openFileHandles.Values.ToArray())
            {
                if (ProcessHelper.TryGetProcessById(openFileHandle.ProcessId, out Process process))
                {
                    process.TryGetFriendlyNameForProcess(out var friendlyName);
                    yield return new PathAndProcess(openFileHandle.DrivePath, process.ProcessName, openFileHandle.ProcessId, friendlyName);
                }
            }
        }

        public async Task CloseOpenFiles()
        {
            foreach (var openFileHandle in openFileHandles.Values.ToArray())
            {
                // Handles are closed one after another, each waiting for its own running requests.
                // The requester is reported as this process.
                await RemoveOpenFileHandle(openFileHandle, new EventHeaderInfo(openFileHandle), "CloseOpenFiles", null, null);
            }
        }

        private void Trace(TOpenFileHandle openFileHandle, DriverRequest driverRequest, UserModeResult result)
        {
            openFileHandle.APIUsageTrace?.AppendLine($"{driverRequest} {result}");
        }

        private static string GetString(ArraySegment<byte> bytes)
        {
            // Names arrive as UTF-16LE and trailing NULs are dropped, so "a\0\0" becomes "a".
            return Encoding.Unicode.GetString(bytes.Array, bytes.Offset, bytes.Count).TrimEnd('\0');
        }

        /// <summary>
        /// Request info for closes this process starts itself, naming the handle's file object.
        /// </summary>
        private class EventHeaderInfo : IFileSystemRequestInfo
        {
            public EventHeaderInfo(OpenFileHandle openFileHandle)
            {
                FileObj = openFileHandle.FileObj;
            }

            public FileObj FileObj { get; }

            /// <summary>
            /// This is read afresh on every access.
            /// </summary>
            public int ProcessId => Process.GetCurrentProcess().Id;
        }
    }
}
