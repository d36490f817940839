namespace Dordalor.Client
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Microsoft.Win32.SafeHandles;
    using log4net;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Drive.Interop;
    using Dordalor.Client.IO;
    using static Dordalor.Client.Drive.Interop.NtDll;
    using FILETIME = Dordalor.Client.Drive.Interop.FILETIME;

    /// <summary>
    /// Base of the local-disk file and folder adapters: holds the item's network-open
    /// information (attributes, times, sizes) and reloads it after a change.
    /// </summary>
    public abstract class FileSystemItemAdapter : IFileSystemItemAdapter
    {
        internal static readonly ILog log = LogManager.GetLogger(typeof(FileSystemItemAdapter));

        /// <summary>
        /// Why LoadFileNetworkInformation found nothing.
        /// </summary>
        public enum CannotOpenFileReason
        {
            None,
            NotFound,
            AccessDenied,
            Other,
        }

        /// <summary>
        /// Null when the last load found nothing. Exists and every getter read this field, so it
        /// reflects the disk only as of the last Refresh.
        /// </summary>
        protected FILE_NETWORK_OPEN_INFORMATION? fileNetworkInformation;

        protected bool needsRefresh;

        /// <summary>
        /// Without existing information the first Exists call loads it from disk; until then
        /// nothing is read.
        /// </summary>
        protected FileSystemItemAdapter(SyncPath syncPath)
        {
            SyncPath = syncPath ?? throw new ArgumentNullException(nameof(syncPath));
            needsRefresh = true;
        }

        /// <summary>
        /// The supplied information is used as given until Refresh runs, because needsRefresh stays
        /// false.
        /// </summary>
        protected FileSystemItemAdapter(SyncPath syncPath, FILE_NETWORK_OPEN_INFORMATION fileNetworkInformation)
        {
            SyncPath = syncPath ?? throw new ArgumentNullException(nameof(syncPath));
            this.fileNetworkInformation = fileNetworkInformation;
        }

        public SyncPath SyncPath { get; }

        /// <summary>
        /// True when the path holds an item of this adapter's kind (a file for a file adapter, a
        /// folder for a folder adapter).
        /// </summary>
        public bool Exists
        {
            get
            {
                RefreshIfNeeded();
                // Information loads for a file or a folder alike, so a path holding the other kind
                // counts as missing here.
                return fileNetworkInformation.HasValue && IsFileSystemItemAttribute(fileNetworkInformation.Value.fileAttributes);
            }
        }

        public virtual bool ExistsInCache => Exists;

        public FileAttributes FileAttributes
        {
            get
            {
                AssertExists();
                return fileNetworkInformation.Value.fileAttributes;
            }
        }

        public DateTime CreationTimeUtc => ToDateTimeUtc(Info().creationTime);

        public DateTime LastWriteTimeUtc => ToDateTimeUtc(Info().lastWriteTime);

        public DateTime LastAccessTimeUtc => ToDateTimeUtc(Info().lastAccessTime);

        /// <summary>
        /// Throws FileNotFoundException for a missing item rather than returning false.
        /// </summary>
        public bool IsReparsePoint => FileAttributes.Has(FileAttributes.ReparsePoint);

        public void Refresh()
        {
            // The reason is dropped, so a missing, denied or unreadable item all read as not
            // existing.
            fileNetworkInformation = LoadFileNetworkInformation(SyncPath, out _);
            needsRefresh = false;
        }

        public abstract void Create();

        public abstract void Delete();

        public abstract void SoftDelete();

        public abstract void Move(SyncPath destSyncPath);

        protected abstract bool IsFileSystemItemAttribute(FileAttributes attributes);

        /// <summary>
        /// Throws FileNotFoundException when the item is missing or of the other kind.
        /// </summary>
        protected void AssertExists()
        {
            if (!Exists)
            {
                throw new FileNotFoundException($"{SyncPath} does not exist", SyncPath.ToString());
            }
        }

        public override string ToString() => SyncPath.ToString();

        private FILE_NETWORK_OPEN_INFORMATION Info()
        {
            AssertExists();
            return fileNetworkInformation.Value;
        }

        private void RefreshIfNeeded()
        {
            if (needsRefresh)
            {
                Refresh();
            }
        }

        private static DateTime ToDateTimeUtc(FILETIME fileTime)
        {
            // FromFileTimeUtc throws for negative values, so zero or less maps to the FILETIME
            // epoch, 1601-01-01 UTC.
            return fileTime.filetime <= 0 ? DateTime.FromFileTimeUtc(0) : DateTime.FromFileTimeUtc(fileTime.filetime);
        }

        /// <summary>
        /// Reads the attributes, times and sizes of the file or folder at syncPath; null, with the
        /// reason, when it cannot be read.
        /// </summary>
        public static FILE_NETWORK_OPEN_INFORMATION? LoadFileNetworkInformation(SyncPath syncPath, out CannotOpenFileReason reason)
        {
            var path = syncPath.CalculateOriginalPath().ToLongPath();
            try
            {
                // FileInfo.Exists is false for a folder, so a folder falls through to the
                // DirectoryInfo check.
                FileSystemInfo info = new FileInfo(path);
                if (!info.Exists)
                {
                    info = new DirectoryInfo(path);
                    if (!info.Exists)
                    {
                        reason = CannotOpenFileReason.NotFound;
                        return null;
                    }
                }

                // Folders report zero, and the allocation size is the length, not the space used
                // on disk.
                var length = (info as FileInfo)?.Length ?? 0;
                reason = CannotOpenFileReason.None;
                // changeTime repeats the last write time, as FileSystemInfo exposes no change
                // time.
                return new FILE_NETWORK_OPEN_INFORMATION
                {
                    creationTime = new FILETIME(info.CreationTimeUtc),
                    lastAccessTime = new FILETIME(info.LastAccessTimeUtc),
                    lastWriteTime = new FILETIME(info.LastWriteTimeUtc),
                    changeTime = new FILETIME(info.LastWriteTimeUtc),
                    allocationSize = length,
                    endOfFile = length,
                    fileAttributes = info.Attributes,
                };
            }
            catch (UnauthorizedAccessException ex)
            {
                // Denied access is kept apart from other I/O failures; exceptions of other types,
                // such as ArgumentException for an invalid path, reach the caller.
                log.Debug($"Cannot read {syncPath}", ex);
                reason = CannotOpenFileReason.AccessDenied;
                return null;
            }
            catch (IOException ex)
            {
                log.Debug($"Cannot read {syncPath}", ex);
                reason = CannotOpenFileReason.Other;
                return null;
            }
        }

        /// <summary>
        /// Opens a handle on the file or folder at syncPath for overlapped use (folders with
        /// backup semantics, as listing them needs).
        /// </summary>
        protected static SafeFileHandle OpenFileHandle(SyncPath syncPath, ACCESS_MASK desiredAccess, FileShare shareAccess, CreateDisposition createDisposition)
        {
            // CreateFile cannot open a folder without backup semantics. With the overlapped flag
            // every read or write on the handle must pass an OVERLAPPED structure.
            const uint FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
            const uint FILE_FLAG_OVERLAPPED = 0x40000000;
            var handle = CreateFile(syncPath.CalculateOriginalPath().ToLongPath(), desiredAccess, shareAccess, IntPtr.Zero,
                ToCreationDisposition(createDisposition), FILE_FLAG_BACKUP_SEMANTICS | FILE_FLAG_OVERLAPPED, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                // This reads the error from the CreateFile call, which SetLastError on the import
                // keeps; another interop call first would overwrite it.
                throw new IOException($"Cannot open {syncPath}", Marshal.GetHRForLastWin32Error());
            }

            return handle;
        }

        /// <summary>
        /// The CreateFile disposition (OPEN_EXISTING and so on) for an NT create disposition.
        /// </summary>
        private static uint ToCreationDisposition(CreateDisposition createDisposition)
        {
            // SUPERSEDE and OVERWRITE_IF both become CREATE_ALWAYS. Any value not listed opens an
            // existing item only and never creates one.
            switch (createDisposition)
            {
                case CreateDisposition.CREATE:
                    return 1; // CREATE_NEW
                case CreateDisposition.SUPERSEDE:
                case CreateDisposition.OVERWRITE_IF:
                    return 2; // CREATE_ALWAYS
                case CreateDisposition.OPEN_IF:
                    return 4; // OPEN_ALWAYS
                case CreateDisposition.OVERWRITE:
                    return 5; // TRUNCATE_EXISTING
                default:
                    return 3; // OPEN_EXISTING
            }
        }

        /// <summary>
        /// CharSet.Unicode binds CreateFileW, so the path is passed as UTF-16.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern SafeFileHandle CreateFile(string lpFileName, ACCESS_MASK dwDesiredAccess, FileShare dwShareMode,
            IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
    }
}
