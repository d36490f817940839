/*
 * Defines the flag sets, result codes and log levels used by a WebDrive client, plus a struct that
 * holds one delegate per drive operation. The struct's fields keep declaration order because C#
 * structs default to sequential layout, so inserting or reordering fields changes that layout.
 */
using System;

namespace Dordalor.Client.Windows.WebDrive
{
    [Flags]
    public enum WebDriveBeginReadFlags : int
    {
        /// <summary>
        /// WaitForDownload is zero, so HasFlag(WaitForDownload) is true for every value; test for
        /// the absence of IncompleteDownload instead.
        /// </summary>
        WaitForDownload = 0x00000000,
        IncompleteDownload = 0x00000001,
    }

    public enum WebDriveResult : int
    {
        Success = 0,
        NotImplemented = 1, 
        DiscontinueDownload = 2, 
        UnexpectedError = 3, 
        
        DriveLetterConflict = 4, 
        FilesOpen = 5, 
        InvalidFileHandle = 6,

        OperationFailed = 7,
        FileChanged = 8,
        FileNotFound = 9,
        Disconnected = 10,
        DownloadInProgress = 11,

        NetProviderNotConfigured = 12,
        NetProviderNotInstalled = 13,
        /// <summary>
        /// Kept at Int32.MaxValue, well apart from the sequential codes 0 to 13.
        /// </summary>
        InstallationProblem = Int32.MaxValue
    }

    [Flags]
    public enum WebDriveFileFlags
    {
        InCache = 0x01,
        Offline = 0x02,
    }

    [Flags]
    public enum WebDriveRemoveFlags : int
    {
        None = 0x00,
        CacheOnly = 0x01,
        NoSubDir = 0x02,
        DirOnly = 0x04,
        DontNotify = 0x08
    }

    [Flags]
    public enum WebDriveDedicatedLogLevel : int
    {
        /// <summary>
        /// Each level is a single bit so levels combine, for example Info | Error gives 0x03.
        /// </summary>
        None = 0x00000000,
        Info = 0x00000001,
        Error = 0x00000002,
        Verbose = 0x00000004,
        FileIO = 0x00000008,
        Debug = 0x00000010,
        Protocol = 0x00000020,
        ProtocolVerbose = 0x00000040,
        ResourceSynchronization = 0x00000080
    }
    /// <summary>
    /// Numeric order here is not severity order: Error is 4 while Debug is 3, so comparing with
    /// &lt; or &gt;= does not rank severity.
    /// </summary>
    public enum WebDriveLogLevel : int
    {
        Warn = 1,
        Info = 2, 
        Debug = 3,
        Error = 4,
    }
    

    /// <summary>
    /// A default instance leaves every delegate field null and every reserved field IntPtr.Zero.
    /// </summary>
    public struct WebDriveOperations
    {
        public BeginTransactionDelegate beginTransaction;
        public CommitTransactionDelegate commitTransaction;
        public RollbackTransactionDelegate rollbackTransaction;

        public CheckChangedDelegate checkChanged; 
        public ListDirectoryDelegate listDirectory; 
        public LogMessageDelegate logMessage; 

        public UploadDelegate uploadFileWithTransaction; 
        public MoveDirectoryDelegate moveDirectoryWithTransaction; 
        public MoveFileDelegate moveFileWithTransaction; 
        public DeleteDelegate deleteDirectoryWithTransaction; 
        /// <summary>
        /// Files and directories share the DeleteDelegate signature.
        /// </summary>
        public DeleteDelegate deleteFileWithTransaction;

        public BeginDownloadDelegate beginDownload;
        public DownloadDelegate endDownload; 
        public CanCreateDirectoryDelegate canCreateDirectory; 
        public CanCreateFileDelegate canCreateFile; 
        
        public CreateDirectoryDelegate createDirectoryWithTransaction; 
        public GetQuotaDelegate getQuota; 
        public RemoveFromCache removeFromCacheWithTransaction; 
        public ChangingAttributes changingAttributesWithTransaction; 

        public CanDeleteFileDelegate canDeleteFile;
        public CanDeleteDirectoryDelegate canDeleteDirectory;
        /// <summary>
        /// Both offline setters share the DownloadDelegate signature with endDownload.
        /// </summary>
        public DownloadDelegate setOfflineDownloadForeground;
        public DownloadDelegate setOfflineDownloadBackground;
        public ListDirectoryAddItemDelegate listDirectoryAddItem; 
        public ListDirectoryStopDelegate listDirectoryStop; 
        /// <summary>
        /// Ten reserved pointer-sized slots follow the delegates.
        /// </summary>
        public IntPtr reserved0;
        public IntPtr reserved1;
        public IntPtr reserved2;
        public IntPtr reserved3;
        public IntPtr reserved4;
        public IntPtr reserved5;
        public IntPtr reserved6;
        public IntPtr reserved7;
        public IntPtr reserved8;
        public IntPtr reserved9;
    }
}
