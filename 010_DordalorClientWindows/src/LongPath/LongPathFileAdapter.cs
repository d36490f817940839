using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Dordalor.Client.IO;

namespace Dordalor.Client.Windows.LongPath
{
    /// <summary>
    /// A file adapter that uses the Windows API directly in Win32 Unicode mode - 
    /// required to handle long paths and other unusual path formats.
    /// </summary>
    public class LongPathFileAdapter : FileAdapter
    {
        /// <summary>
        /// Long path prefix required to trigger long path processing by the Windows API.
        /// </summary>
        private const string LONG_PATH_PREFIX = @"\\?\";

        /// <summary>
        /// Path with the long path prefix added.
        /// </summary>
        private readonly string longPath;
        
        /// <summary>
        /// Flag whether the file attribute data has been loaded
        /// </summary>
        private bool fileAttributeDataLoaded;

        /// <summary>
        /// A structure that contains information about the file.
        /// </summary>
        private NativeMethods.Win32FileAttributeData fileAttributeData;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LongPathFileAdapter"/> class.
        /// </summary>
        /// <param name="path">The file path to wrap with an adapter.</param>
        public LongPathFileAdapter(string path)
            : base(path)
        {
            // Empty paths are rejected as well as null, because GetLongPath would turn them into a
            // null long path.
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException(nameof(path));
            // The prefixed form is computed once and used for every native call on this file.
            this.longPath = GetLongPath(path);
        }

        /// <summary>
        /// Gets whether the file exists on the file system.
        /// </summary>
        public override bool Exists
        {
            get
            {
                // Never throws for a missing file. IOException from the attribute load is reported
                // as not existing.
                try
                {
                    ReloadFileAttributeDataIfNeeded(throwError: false);
                    // A path whose attributes are exactly Directory does not count as an existing
                    // file.
                    return this.fileAttributeDataLoaded &&
                        (fileAttributeData.FileAttributes != FileAttributes.Directory);
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> of when then file was created.
        /// </summary>
        public override DateTime CreationTimeUtc
        {
            get
            {
                // Throws FileNotFoundException if the item is missing or is a directory.
                ReloadFileAttributeDataIfNeeded();
                return this.fileAttributeData.CreationTime;
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> of when then file was modified.
        /// </summary>
        public override DateTime LastWriteTimeUtc
        {
            get
            {
                ReloadFileAttributeDataIfNeeded();
                return this.fileAttributeData.LastWriteTime;
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> of when then file was accessed.
        /// </summary>
        public override DateTime LastAccessTimeUtc
        {
            get
            {
                ReloadFileAttributeDataIfNeeded();
                return this.fileAttributeData.LastAccessTime;
            }
        }

        /// <summary>
        /// Gets the size of this file.
        /// </summary>
        public override long Length
        {
            get
            {
                ReloadFileAttributeDataIfNeeded();
                return this.fileAttributeData.FileSize;
            }
        }

        /// <summary>
        /// Creates the file.
        /// </summary>
        public override void Create()
        {
            // FileMode.Create truncates an existing file. The stream is opened only to create the
            // file and is closed at once.
            using (this.GetStream(FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
            }

            // The cached attributes are cleared after each change, so the next read reloads them
            // from disk.
            fileAttributeDataLoaded = false;
        }

        /// <summary>
        /// Opens a stream for the file.
        /// </summary>
        /// <param name="mode">A <see cref="T:System.IO.FileMode"/> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="fileAccess">A <see cref="T:System.IO.FileAccess"/> value that specifies the operations that can be performed on the file.</param>
        /// <param name="share">A <see cref="T:System.IO.FileShare"/> value specifying the type of access other threads have to the file.</param>
        /// <returns>A <see cref="T:System.IO.FileStream"/> on the specified path, having the specified mode with read, write, or read/write access and the specified sharing option.</returns>
        public override Stream GetStream(FileMode mode, FileAccess fileAccess, FileShare share)
        {
            return GetFileStream(mode, fileAccess, share);
        }

        /// <summary>
        /// Sets the path's attributes.
        /// </summary>
        /// <param name="attributes">A bitwise combination of the enumeration values that represent the file attributes to set e.g. Hidden, ReadOnly</param>
        public override void SetAttributes(FileAttributes attributes)
        {
            if (!NativeMethods.SetFileAttributesW(this.longPath, attributes))
                ThrowExceptionForLastWin32Error();
            
            fileAttributeDataLoaded = false;
        }

        /// <summary>
        /// Sets the file's creation, and last write time.
        /// </summary>
        /// <param name="creationTimeUtc">The creation time.</param>
        /// <param name="lastWriteTimeUtc">Last write time.</param>
        public override void SetTimes(DateTime creationTimeUtc, DateTime lastWriteTimeUtc)
        {
            // Read-only state is read before the times change, so it can be put back in the
            // finally block.
            bool isReadonly = (this.FileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            try
            {
                if (isReadonly)
                    SetAttributes(this.FileAttributes & ~FileAttributes.ReadOnly);
                using (var stream = GetFileStream(FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    var handle = stream.SafeFileHandle;
                    NativeMethods.FileTime createFileTime, lastAccessFileTime, lastWriteFileTime;
                    // The current times are read first so the last-access time can be written back
                    // unchanged.
                    if (!NativeMethods.GetFileTime(handle, out createFileTime, out lastAccessFileTime, out lastWriteFileTime))
                        ThrowExceptionForLastWin32Error();

                    createFileTime = new NativeMethods.FileTime(creationTimeUtc);
                    lastWriteFileTime = new NativeMethods.FileTime(lastWriteTimeUtc);
                    
                    if (!NativeMethods.SetFileTime(handle, ref createFileTime, ref lastAccessFileTime,
                                                   ref lastWriteFileTime))
                        ThrowExceptionForLastWin32Error();
                }

                fileAttributeDataLoaded = false;
            }
            finally
            {
                // Runs even when setting times fails, so the read-only flag is put back either
                // way.
                if (isReadonly)
                    base.SetReadOnly();
            }
        }

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// </summary>
        /// <param name="dest">The new path and name for the file.</param>
        public override void Move(string dest)
        {
            // A missing source throws FileNotFoundException before any native call.
            if (!Exists)
                this.ThrowException(Win32Error.ERROR_FILE_NOT_FOUND);

            string destLongPath = GetLongPath(dest);
            if (!NativeMethods.MoveFileW(this.longPath, destLongPath))
                ThrowExceptionForLastWin32Error();
            
            fileAttributeDataLoaded = false;
        }
        
        /// <summary>
        /// Moves the current file to <paramref name="dest"/> replacing the item there if needed.
        /// </summary>
        /// <param name="dest">The destination path.</param>
        public override void MoveWithReplace(string dest)
        {
            string destLongPath = GetLongPath(dest);
            // Moving a file onto itself is a no-op. Otherwise the delete would remove the source.
            if (!this.longPath.Equals(destLongPath, StringComparison.OrdinalIgnoreCase))
            {
                // An existing destination is deleted before the move; a missing one is skipped.
                try
                {
                    InternalDelete(dest);
                }
                catch (FileNotFoundException)
                {
                }
                this.Move(dest);
            }
        }

        /// <summary>
        /// Deletes the file from disk.
        /// </summary>
        public override void Delete()
        {
            // Errors are reported with this file's path.
            InternalDelete(path);
            fileAttributeDataLoaded = false;
        }

        /// <summary>
        /// Clears the last cached file attributes and reloads it from the disk again.
        /// </summary>
        public override void Refresh()
        {
            // Never throws for a missing file; it only refreshes the cache and the loaded flag.
            LoadFileAttributeData(throwError: false);
        }

        /// <summary>
        /// Gets a value that represents the files current attributes.
        /// </summary>
        public override FileAttributes FileAttributes
        {
            get
            {
                ReloadFileAttributeDataIfNeeded();
                return fileAttributeData.FileAttributes;
            }
        }

        /// <summary>
        /// Gets the full path for this path.
        /// </summary>
        /// <returns>The full path for this path.</returns>
        public override string GetFullPath()
        {
            // The buffer starts 10 characters larger than the path. If the API reports a larger
            // size, it is called once more with a buffer of that size.
            var fullPath = new StringBuilder(this.path.Length + 10);
            // Critical-error dialogs are suppressed for the call, for example on drives that are
            // not ready. The old mode is restored in finally.
            NativeMethods.ErrorMode oldErrorMode = NativeMethods.SetErrorMode(NativeMethods.ErrorMode.FailCriticalErrors);
            try
            {
                uint num = NativeMethods.GetFullPathNameW(this.path, (uint)fullPath.Capacity, fullPath, null);
                if (num > (uint)fullPath.Capacity)
                {
                    fullPath = new StringBuilder((int)num);
                    num = NativeMethods.GetFullPathNameW(this.path, (uint)fullPath.Capacity, fullPath, null);
                }
                if (num == 0)
                    ThrowExceptionForLastWin32Error();
                // Only the returned character count is taken, not the whole buffer.
                return fullPath.ToString(0, (int)num);
            }
            finally
            {
                NativeMethods.SetErrorMode(oldErrorMode);
            }
        }

        /// <summary>
        /// Internal delete of a file system item.
        /// </summary>
        /// <param name="pathToDelete">The path of the item to delete.</param>
        private void InternalDelete(string pathToDelete)
        {
            // Errors are reported with the path being deleted, not this file's path.
            if (!NativeMethods.DeleteFileW(GetLongPath(pathToDelete)))
                ThrowExceptionForLastWin32Error(pathToDelete);
        }

        /// <summary>
        /// Gets a stream on this file.
        /// </summary>
        /// <param name="mode">A <see cref="T:System.IO.FileMode"/> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="access">A <see cref="T:System.IO.FileAccess"/> value that specifies the operations that can be performed on the file.</param>
        /// <param name="share">A <see cref="T:System.IO.FileShare"/> value specifying the type of access other threads have to the file.</param>
        /// <returns>A <see cref="T:System.IO.FileStream"/> on the specified path, having the specified mode with read, write, or read/write access and the specified sharing option.</returns>
        /// <exception cref="T:System.IO.FileNotFoundException">The file cannot be found, such as when mode is FileMode.Truncate or  FileMode.Open, and the file specified by path does not exist. The file must already exist in these modes.</exception>
        /// <exception cref="T:System.IO.IOException">An I/O error, such as specifying FileMode.CreateNew when the file specified by path already exists, occurred. -or-The system is running Windows 98 or Windows 98 Second Edition and share is set to FileShare.Delete.-or- The stream has been closed.</exception>
        /// <exception cref="T:System.ArgumentException">Path is empty or contains only white spaces.-or- Path contains the name of a system device (com1, com2, and so on).</exception>
        /// <exception cref="T:System.ArgumentNullException">path is null.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Mode contains an invalid value. </exception>
        /// <exception cref="T:System.IO.IOException">An I/O error, such as specifying FileMode.CreateNew when the file specified by path already exists, occurred. -or-The system is running Windows 98 or Windows 98 Second Edition and share is set to FileShare.Delete.-or- The stream has been closed.</exception>
        /// <exception cref="T:System.IO.DirectoryNotFoundException">The specified path is invalid, such as being on an unmapped drive.</exception>
        /// <exception cref="T:System.UnauthorizedAccessException">The user does not have the required permission to create the file.</exception>
        /// <exception cref="T:System.IO.PathTooLongException">The specified path, file name, or both exceed the system-defined maximum  length. For example, on Windows-based platforms, paths must not exceed 248 characters. </exception>
        /// <exception cref="T:System.Security.SecurityException">The user does not have  required permission to create the file. </exception>
        private FileStream GetFileStream(FileMode mode, FileAccess access, FileShare share)
        {
            // The handle is opened with the prefixed path so long paths work. Sequential-scan is
            // always requested.
            var handle = NativeMethods.CreateFile(this.longPath, NativeMethods.ToFileHandleAccess(access), share,
                                                  IntPtr.Zero, mode,
                                                  FileOptions.SequentialScan, IntPtr.Zero);

            if (handle.IsInvalid)
                ThrowExceptionForLastWin32Error();
            // The FileStream takes ownership of the handle and uses an 8192-byte buffer.
            return new FileStream(handle, access, 8192);
        }
        
        /// <summary>
        /// If current cached file attributes are not valid, then loads them.
        /// </summary>
        private void ReloadFileAttributeDataIfNeeded(bool throwError = true)
        {
            // Loads only when the cache has been cleared or was never loaded.
            if (!fileAttributeDataLoaded)
            {
                LoadFileAttributeData(throwError);
            }

            if (throwError)
            {
                // In throwing mode, a cached directory counts as a missing file.
                if (!fileAttributeDataLoaded
                    || fileAttributeData.FileAttributes == FileAttributes.Directory)
                {
                    this.ThrowException(Win32Error.ERROR_FILE_NOT_FOUND);
                }
            }
        }

        /// <summary>
        /// Gets the specified path in long version.
        /// </summary>
        /// <param name="path">The path to get in long version.</param>
        /// <returns>Returns the specified path in long version.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1806:Do not ignore method results", Justification = "The GetLongPath method doesn't change state, it's the only purpose is to return the long path.")]
        private static string GetLongPath(string path)
        {
            // Null or empty input gives null. An already prefixed path is returned unchanged, so
            // the prefix is never doubled.
            if (string.IsNullOrEmpty(path))
                return null;
            if (path.StartsWith(LONG_PATH_PREFIX))
                return path;
            return LONG_PATH_PREFIX + path;
        }

        /// <summary>
        /// Loads file attributes form the disk and caches them for later use.
        /// </summary>
        /// <param name="throwError">If <c>true</c> and the file does not exists it throws an exception.</param>
        /// <exception cref="FileNotFoundException">
        /// Thrown when <paramref name="throwError"/> is <c>true</c>
        /// and the file does not exists.</exception>
        /// <exception cref="DirectoryNotFoundException">
        /// Thrown when <paramref name="throwError"/> is <c>true</c>
        /// and the file system cannot find the path.</exception>
        /// <exception cref="Win32Exception">
        /// Thrown for all other errors, see the representing error codes for clarification.</exception>
        private void LoadFileAttributeData(bool throwError = true)
        {
            // The cache is cleared first, so a failed load never leaves stale data marked as
            // loaded.
            fileAttributeDataLoaded = false;
            fileAttributeData = new NativeMethods.Win32FileAttributeData();

            bool result = false;
            NativeMethods.ErrorMode errorMode = NativeMethods.SetErrorMode(NativeMethods.ErrorMode.FailCriticalErrors);
            try
            {
                result = NativeMethods.GetFileAttributesExW(longPath,
                    NativeMethods.FileExInfoLevel.Standard, out fileAttributeData);
            }
            finally
            {
                NativeMethods.SetErrorMode(errorMode);
            }

            if (!result)
            {
                Win32Error lastWin32Error = Win32Exception.GetLastWin32Error();

                // Not-found errors, including ERROR_NOT_READY, skip the fallback lookup.
                if (IsFileNotFoundError(lastWin32Error))
                {
                    if (throwError)
                        ThrowException(lastWin32Error);
                    return;
                }
                
                // Other failures, such as a file in use, fall back to the directory-listing
                // lookup.
                LoadFileAttributeDataOnError(throwError);
                return;
            }

            fileAttributeDataLoaded = true;
        }
        /// <summary>
        /// Tries to load file attribute. If the file is in use by another process then it try tries to guess the attributes.
        /// </summary>
        /// <param name="throwError">If <c>true</c> and the file does not exists it throws an exception.</param>
        /// <exception cref="DirectoryNotFoundException">
        /// Thrown when <paramref name="throwError"/> is <c>true</c>
        /// and the file system cannot find the path.</exception>
        /// <exception cref="Win32Exception">
        /// Thrown for all other errors, see the representing error codes for clarification.</exception>
        private void LoadFileAttributeDataOnError(bool throwError = true)
        {
            // Fills the cache from FindFirstFileW data when the direct attribute read failed.
            fileAttributeDataLoaded = false;
            NativeMethods.ErrorMode oldErrorMode = NativeMethods.SetErrorMode(NativeMethods.ErrorMode.FailCriticalErrors);
            try
            {
                NativeMethods.Win32FindData findData = new NativeMethods.Win32FindData();
                using (NativeMethods.SafeFindHandle handle =
                        NativeMethods.FindFirstFileW(longPath, findData))
                {
                    if (!handle.IsInvalid)
                    {
                        fileAttributeData.CopyFrom(findData);
                        fileAttributeDataLoaded = true;
                        return;
                    }

                    Win32Error lastWin32Error = Win32Exception.GetLastWin32Error();
                    // Not-found errors never throw here, even when throwError is true.
                    if (throwError && !IsFileNotFoundError(lastWin32Error))
                        ThrowException(lastWin32Error);
                    return;
                }
            }
            finally
            {
                NativeMethods.SetErrorMode(oldErrorMode);
            }
        }
        
        /// <summary>
        /// Throws a FileNotFoundException or a DirectoryNotFoundException if <paramref name="error"/>
        /// is equal to <c>ERROR_FILE_NOT_FOUND</c> or <c>ERROR_PATH_NOT_FOUND</c> respecively and
        /// a Win32Exception otherwise.
        /// </summary>
        /// <param name="error">Win32 error that is mapped to an exception that is thrown.</param>
        /// <exception cref="FileNotFoundException">
        /// Thrown when <paramref name="error"/> is equal to <c>ERROR_FILE_NOT_FOUND</c>.</exception>
        /// <exception cref="DirectoryNotFoundException">
        /// Thrown when <paramref name="error"/> is equal to <c>ERROR_PATH_NOT_FOUND</c>.</exception>
        /// <exception cref="Win32Exception">
        /// Thrown for all other unmapped errors.</exception>
        private void ThrowException(Win32Error error)
        {
            ThrowException(error, this.path);
        }

        /// <summary>
        /// Gets the last windows error and throws a mapped exception.
        /// </summary>
        private void ThrowExceptionForLastWin32Error(string filePath = null)
        {
            // Defaults to this file's path when no path is given.
            ThrowException(Win32Exception.GetLastWin32Error(), filePath ?? this.path);
        }

        /// <summary>
        /// Throws a FileNotFoundException or a DirectoryNotFoundException if <paramref name="error"/>
        /// is equal to <c>ERROR_FILE_NOT_FOUND</c> or <c>ERROR_PATH_NOT_FOUND</c> respecively and
        /// a Win32Exception otherwise.
        /// </summary>
        /// <param name="error">Win32 error that is mapped to an exception that is thrown.</param>
        /// <param name="filePath">The file path.</param>
        /// <exception cref="FileNotFoundException">
        /// Thrown when <paramref name="error"/> is equal to <c>ERROR_FILE_NOT_FOUND</c>.</exception>
        /// <exception cref="DirectoryNotFoundException">
        /// Thrown when <paramref name="error"/> is equal to <c>ERROR_PATH_NOT_FOUND</c>.</exception>
        /// <exception cref="Win32Exception">
        /// Thrown for all other unmapped errors.</exception>
        private static void ThrowException(Win32Error error, string filePath)
        {
            // Maps known Win32 errors to the matching .NET exception types. Any other error
            // becomes a Win32Exception.
            switch (error)
            {
                case Win32Error.ERROR_FILE_NOT_FOUND:
                    throw new FileNotFoundException(
                        string.Format("Could not find file '{0}'.", filePath));
                case Win32Error.ERROR_PATH_NOT_FOUND:
                    throw new DirectoryNotFoundException(
                        string.Format("Could not find a part of the path '{0}'.", filePath));
                case Win32Error.ERROR_ACCESS_DENIED:
                    // Preserves the .Net behavior of raising an
                    // UnauthorizedAccessException and not a more general IOException
                    throw new UnauthorizedAccessException(
                        string.Format("Access to the path '{0}' is denied.", filePath));
                case Win32Error.ERROR_ALREADY_EXISTS:
                    throw new IOException(
                        string.Format("Cannot create '{0}' because a file or directory with the same name already exists.", filePath));
                case Win32Error.ERROR_FILENAME_EXCED_RANGE:
                    throw new PathTooLongException(string.Format("The specified path '{0}' is too long.", filePath));
                case Win32Error.ERROR_INVALID_DRIVE:
                    throw new DriveNotFoundException(
                        string.Format("Could not find the drive '{0}'. The drive might not be ready or might not be mapped.", filePath));
                case Win32Error.ERROR_FILE_EXISTS:
                    throw new IOException(string.Format("The file '{0}' already exists.", filePath));
                case Win32Error.ERROR_SHARING_VIOLATION:
                    throw new IOException(
                        string.Format("The process cannot access the file '{0}' because it is being used by another process.", filePath));
                case Win32Error.ERROR_OPERATION_ABORTED:
                    // Aborted operations surface as cancellation, not as IO errors.
                    throw new OperationCanceledException();
            }
            throw new Win32Exception(error);
        }

        /// <summary>
        /// Returns whether a Win32 error is a error that indicates the file or path does not exist.
        /// </summary>
        /// <param name="error">Win32 error to test.</param>
        /// <returns><c>true</c>, if the error is related to a file or path does not exist; otherwise <c>false</c>.</returns>
        private static bool IsFileNotFoundError(Win32Error error)
        {
            // A drive that is not ready is treated the same as a missing path.
            return error == Win32Error.ERROR_FILE_NOT_FOUND
                   || error == Win32Error.ERROR_PATH_NOT_FOUND
                   || error == Win32Error.ERROR_NOT_READY;
        }
        
    }
}
