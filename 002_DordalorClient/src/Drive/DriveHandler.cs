/*
 * Declares an abstract base for drive handlers that holds shared settings and the family of
 * exceptions that drive operations raise. Its constants give cache sizes in gigabytes (default 10,
 * mean 3, minimum 1) and a ceiling on available space of 10 × 2^50 = 11258999068426240 bytes.
 * Static read-only TimeSpans set the folder expiry, the thread shutdown wait and the alert delay.
 * Every nested exception derives from DriveException, so a caller can catch that single type.
 * Several exceptions take a TrackedFile or SyncPath and build their message from a localized
 * format string in Strings.
 */
using Dordalor.Client.Resources;
namespace Dordalor.Client.Drive
{
    using Dordalor.Client.Cache;
    using System;

    /// <summary>
    /// Holds no instance state and declares no abstract members here. Its public const values are
    /// compile-time constants, so other assemblies copy them into their own code when built and
    /// keep the old value until rebuilt.
    /// </summary>
    public abstract class DriveHandler
    {
        protected const string FOREGROUND_DOWNLOAD_THREAD_NAME_WHEN_TOO_MANY_IN_USE = "RR";

        /// <summary>
        /// Drive is size is zero default in GB (10)
        /// </summary>
        public const int DRIVE_CACHE_SIZE_DEFAULT_IN_GIGABYTES = 10;

        /// <summary>
        /// Mean Drive size in GB (3)
        /// </summary>
        public const int DRIVE_CACHE_SIZE_MEAN_IN_GIGABYTES = 3;

        /// <summary>
        /// Minimum driver size in GB (1)
        /// </summary>
        public const int DRIVE_CACHE_SIZE_MINIMUM_IN_GIGABYTES = 1;

        /// <summary>
        /// Max Drive Available Size = disk size (10PB)
        /// </summary>
        public const ulong DRIVE_SPACE_AVAILABLE = 11258999068426240UL; // 10x(1 PB)

        /// <summary>
        /// The logger is static, so one instance serves every subclass. Because it is keyed to
        /// typeof(DriveHandler) rather than the runtime type, entries written by derived handlers
        /// are logged under this class's name.
        /// </summary>
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DriveHandler));

        /// <summary>
        /// How long before folder dirty data can expire and list contents is required
        /// </summary>
        public static readonly System.TimeSpan FOLDER_TTL = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Maximum time to wait for all threads to end after signaling that they all should end
        /// </summary>
        protected readonly static TimeSpan DOWNLOAD_THREAD_END_TIMEOUT = TimeSpan.FromSeconds(10);

        /// <summary>
        ///  How long to wait until complaining that a common failure is caused
        /// </summary>
        protected internal readonly static TimeSpan CANT_LIST_DIRECTORY_ALERT_DELAY = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Maximum time to wait for SetFavorite requests
        /// </summary>
        protected static readonly TimeSpan MAX_TIME_TO_REMOVE_FAVORITES = TimeSpan.FromSeconds(1);

        #region protected ctor
        /// <summary>
        /// Protected and empty: only subclasses can call it, and it initializes nothing, so any
        /// per-instance state must come from the derived types.
        /// </summary>
        protected DriveHandler()
        {
        }
        #endregion

        /// <summary>
        ///  Exception base class
        /// </summary>
        public abstract class DriveException : Exception
        {
            /// <summary>
            /// Every constructor is protected and the class is abstract, so a DriveException is
            /// only ever thrown as one of its concrete subclasses.
            /// </summary>
            protected DriveException() { }

            protected DriveException(string message) : base(message) { }

            protected DriveException(string message, Exception innerException) : base(message, innerException) { }

            /// <summary>
            /// Serialization constructor that hands the saved state to Exception, so derived types
            /// can chain to it from their own serialization constructors.
            /// </summary>
            protected DriveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// The only exception here that keeps structured data: when built from a SyncPath it
        /// exposes that path, so handlers can read it without parsing the message.
        /// </summary>
        public class NotInDriveSyncPointException : DriveHandler.DriveException
        {
            /// <summary>
            /// String.Format runs while the chained call's argument is evaluated, putting
            /// syncPath's text into the resource pattern before the base constructor runs. The
            /// property is assigned only after that whole chain returns.
            /// </summary>
            public NotInDriveSyncPointException(SyncPath syncPath) : this(string.Format(Strings.NotInDrivePointExceptionMessage, syncPath))
            {
                this.SyncPath = syncPath;
            }

            /// <summary>
            /// Leaves SyncPath at its default and uses Exception's default message text.
            /// </summary>
            public NotInDriveSyncPointException()
            {
            }

            public NotInDriveSyncPointException(string message) : base(message)
            {
            }

            public NotInDriveSyncPointException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected NotInDriveSyncPointException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }

            /// <summary>
            /// Get-only auto-property, so it can be set only inside a constructor. Every
            /// constructor except the SyncPath one leaves it at its default value.
            /// </summary>
            public SyncPath SyncPath { get; }
        }

        /// <summary>
        /// Carries no extra data: instances differ only by message and optional inner exception,
        /// and the four constructors follow the standard Exception pattern.
        /// </summary>
        public class ReadOnlyException : DriveHandler.DriveException
        {
            public ReadOnlyException()
            {
            }

            public ReadOnlyException(string message) : base(message)
            {
            }

            public ReadOnlyException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected ReadOnlyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Same message-only shape as ReadOnlyException; the type itself is the only signal a catch
        /// block can test.
        /// </summary>
        public class NoSyncPointException : DriveHandler.DriveException
        {
            public NoSyncPointException()
            {
            }

            public NoSyncPointException(string message) : base(message)
            {
            }

            public NoSyncPointException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected NoSyncPointException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Also message-only; the text is supplied entirely by whoever throws it, since no
        /// constructor here builds one from a resource.
        /// </summary>
        public class SetFavoriteUnexpectedException : DriveHandler.DriveException
        {
            public SetFavoriteUnexpectedException()
            {
            }

            public SetFavoriteUnexpectedException(string message) : base(message)
            {
            }

            public SetFavoriteUnexpectedException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected SetFavoriteUnexpectedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        public class DownloadFavoriteFileException : DriveHandler.DriveException
        {
            public DownloadFavoriteFileException()
            {
            }

            public DownloadFavoriteFileException(string message) : base(message)
            {
            }

            public DownloadFavoriteFileException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected DownloadFavoriteFileException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Message-only like its siblings, with serialization support through the base class.
        /// </summary>
        public class FileIsSensitiveException : DriveHandler.DriveException
        {
            public FileIsSensitiveException()
            {
            }

            public FileIsSensitiveException(string message) : base(message)
            {
            }

            public FileIsSensitiveException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected FileIsSensitiveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Declares only the parameterless, message and message-plus-inner constructors, so it can
        /// be created only with default text, a message, or a wrapped cause.
        /// </summary>
        public class DirectoryNotEmpty : DriveHandler.DriveException
        {
            public DirectoryNotEmpty()
            {
            }

            public DirectoryNotEmpty(string message) : base(message)
            {
            }

            public DirectoryNotEmpty(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Same three constructors as DirectoryNotEmpty and no extra data.
        /// </summary>
        public class DisconnectedException : DriveHandler.DriveException
        {
            public DisconnectedException()
            {
            }

            public DisconnectedException(string message) : base(message)
            {
            }

            public DisconnectedException(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Like the three types after it, this one offers a TrackedFile constructor that takes only
        /// trackedFile.SyncPath into the message; the file object itself is not kept.
        /// </summary>
        public class DriveErrorWhileDownloadingException : DriveHandler.DriveException
        {
            public DriveErrorWhileDownloadingException()
            {
            }

            /// <summary>
            /// trackedFile is dereferenced while the chained call's argument is evaluated, so
            /// passing null throws NullReferenceException before any base constructor runs.
            /// </summary>
            public DriveErrorWhileDownloadingException(TrackedFile trackedFile) : this(string.Format(Strings.ErrorWhileDownloading, trackedFile.SyncPath))
            {
            }

            public DriveErrorWhileDownloadingException(string message) : base(message)
            {
            }

            public DriveErrorWhileDownloadingException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected DriveErrorWhileDownloadingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        public class FileTooLargeForDriveException : DriveHandler.DriveException
        {
            public FileTooLargeForDriveException()
            {
            }

            /// <summary>
            /// The message comes from Strings.FileTooLargeForDriveExceptionMessage. Nothing here
            /// compares sizes, so the throwing code alone decides when a file counts as too large.
            /// </summary>
            public FileTooLargeForDriveException(TrackedFile trackedFile) : this(string.Format(Strings.FileTooLargeForDriveExceptionMessage, trackedFile.SyncPath))
            {
            }

            public FileTooLargeForDriveException(string message) : base(message)
            {
            }

            public FileTooLargeForDriveException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected FileTooLargeForDriveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        public class UserClosedFileInDriveWhileDownloadingException : DriveHandler.DriveException
        {
            public UserClosedFileInDriveWhileDownloadingException()
            {
            }

            /// <summary>
            /// Builds its text from Strings.UserClosedFileWhileDownloading and the file's SyncPath,
            /// with the same null rule as the other TrackedFile constructors.
            /// </summary>
            public UserClosedFileInDriveWhileDownloadingException(TrackedFile trackedFile) : this(string.Format(Strings.UserClosedFileWhileDownloading, trackedFile.SyncPath))
            {
            }

            public UserClosedFileInDriveWhileDownloadingException(string message) : base(message)
            {
            }

            public UserClosedFileInDriveWhileDownloadingException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected UserClosedFileInDriveWhileDownloadingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        public class DownloadAbortedInDriveException : DriveHandler.DriveException
        {
            public DownloadAbortedInDriveException()
            {
            }

            /// <summary>
            /// Formats Strings.DownloadAbortedInDriveExceptionMessage with trackedFile.SyncPath;
            /// only the resulting string survives in the exception.
            /// </summary>
            public DownloadAbortedInDriveException(TrackedFile trackedFile) : this(string.Format(Strings.DownloadAbortedInDriveExceptionMessage, trackedFile.SyncPath))
            {
            }

            public DownloadAbortedInDriveException(string message) : base(message)
            {
            }

            public DownloadAbortedInDriveException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected DownloadAbortedInDriveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Separate from DownloadAbortedInDriveException so callers can tell an unmount-driven
        /// abort apart by type alone; the two types share no hierarchy beyond DriveException.
        /// </summary>
        public class DownloadAbortedDueToDriveUnmountException : DriveHandler.DriveException
        {
            public DownloadAbortedDueToDriveUnmountException()
            {
            }

            /// <summary>
            /// Uses the resource Strings.DownloadAbortedDueToDriveUnmountException as the format
            /// pattern, filled with trackedFile.SyncPath.
            /// </summary>
            public DownloadAbortedDueToDriveUnmountException(TrackedFile trackedFile) : this(string.Format(Strings.DownloadAbortedDueToDriveUnmountException, trackedFile.SyncPath))
            {
            }

            public DownloadAbortedDueToDriveUnmountException(string message) : base(message)
            {
            }

            public DownloadAbortedDueToDriveUnmountException(string message, Exception innerException) : base(message, innerException)
            {
            }

            /// <summary>
            /// Lets the runtime rebuild this exception from serialized data. The type adds no
            /// fields, so only the base Exception state is restored.
            /// </summary>
            protected DownloadAbortedDueToDriveUnmountException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }
    }
}
