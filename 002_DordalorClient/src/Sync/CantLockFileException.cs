/*
 * Builds the exceptions raised when a file-lock operation on a sync path fails. An abstract base
 * holds the path and the reason, and there is one subclass per operation: lock, unlock, update and
 * get-info. ConstructException picks the subclass from a FileLockOperation. Each subclass then
 * formats its own message from the path, the reason and an optional description, and passes
 * everything to the base. The parameterless and message-only constructors leave SyncPath null and
 * Reason at its enum default.
 */
using System;
using Dordalor.Client.Cache;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync
{
    public abstract class FileLockException : Exception
    {
        protected FileLockException()
        { }

        protected FileLockException(string message)
            : base(message)
        { }

        protected FileLockException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Chains to the (message, inner) constructor so that Exception.Message and InnerException
        /// are set before the path and reason are stored.
        /// </summary>
        protected FileLockException(SyncPath syncPath, CanChangeFileLock reason, string message, Exception inner = null)
            : this(message, inner)
        {
            SyncPath = syncPath;
            Reason = reason;
        }

        /// <summary>
        /// Null when the exception was built through one of the constructors that take no path.
        /// </summary>
        public SyncPath SyncPath { get; }

        /// <summary>
        /// Holds the enum's default value when no reason was supplied to the constructor.
        /// </summary>
        public CanChangeFileLock Reason { get; }

        /// <summary>
        /// Returns the exception rather than throwing it, so the caller decides where to throw. For
        /// example, UnlockFile gives a CantUnlockFileException whose message comes from the unlock
        /// format string.
        /// </summary>
        public static FileLockException ConstructException(FileLockOperation operation, SyncPath syncPath,
            CanChangeFileLock reason, string reasonDescription = null, Exception inner = null)
        {
            switch (operation)
            {
                case FileLockOperation.LockFile:
                    return new CantLockFileException(syncPath, reason, reasonDescription, inner);

                case FileLockOperation.UnlockFile:
                    return new CantUnlockFileException(syncPath, reason, reasonDescription, inner);

                case FileLockOperation.UpdateFileLock:
                    return new CantUpdateFileLockException(syncPath, reason, reasonDescription, inner);

                case FileLockOperation.GetFileLockInfo:
                    return new CantGetFileLockException(syncPath, reason, reasonDescription, inner);
            }

            // Reached only for a value that matches none of the four cases, such as an integer
            // cast to FileLockOperation. It throws instead of returning null.
            throw new InvalidOperationException(string.Format(Strings.Invalid, Strings.FileLockOperation, operation));
        }
    }

    public class CantLockFileException : FileLockException
    {
        public CantLockFileException()
        { }

        public CantLockFileException(string message)
            : base(message)
        { }

        public CantLockFileException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// A null reasonDescription is rendered by string.Format as an empty string, so the message
        /// still formats.
        /// </summary>
        public CantLockFileException(SyncPath syncPath, CanChangeFileLock reason, string reasonDescription = null,
            Exception inner = null)
            : base(syncPath, reason, string.Format(Strings.CantLockFileException_Format, syncPath, reason, reasonDescription), inner)
        { }
    }

    public class CantUnlockFileException : FileLockException
    {
        public CantUnlockFileException()
        { }

        public CantUnlockFileException(string message)
            : base(message)
        { }

        public CantUnlockFileException(string message, Exception inner)
            : base(message, inner)
        { }

        public CantUnlockFileException(SyncPath syncPath, CanChangeFileLock reason, string reasonDescription = null,
            Exception inner = null)
            : base(syncPath, reason, string.Format(Strings.CantUnlockFileException_Format, syncPath, reason, reasonDescription), inner)
        { }
    }

    public class CantUpdateFileLockException : FileLockException
    {
        public CantUpdateFileLockException()
        { }

        public CantUpdateFileLockException(string message)
            : base(message)
        { }

        public CantUpdateFileLockException(string message, Exception inner)
            : base(message, inner)
        { }

        public CantUpdateFileLockException(SyncPath syncPath, CanChangeFileLock reason, string reasonDescription = null,
            Exception inner = null)
            : base(syncPath, reason, string.Format(Strings.CantUpdateFileLockException_Format, syncPath, reason, reasonDescription), inner)
        { }
    }

    public class CantGetFileLockException : FileLockException
    {
        public CantGetFileLockException()
        { }

        public CantGetFileLockException(string message)
            : base(message)
        { }

        public CantGetFileLockException(string message, Exception inner)
            : base(message, inner)
        { }

        public CantGetFileLockException(SyncPath syncPath, CanChangeFileLock reason, string reasonDescription = null,
            Exception inner = null)
            : base(syncPath, reason, string.Format(Strings.CantGetFileLockException_Format, syncPath, reason, reasonDescription), inner)
        { }
    }
}
