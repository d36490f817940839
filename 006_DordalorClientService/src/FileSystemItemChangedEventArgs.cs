namespace Dordalor.Client.Service
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Dordalor.Client.IO;

    /// <summary>
    /// File system item changed event args
    /// </summary>
    public class FileSystemItemChangedEventArgs
    {
        /// <summary>
        /// The path.
        /// </summary>
        private readonly string path;

        /// <summary>
        /// The file system state.
        /// </summary>
        private readonly FileSystemItemState fileSystemState;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemItemChangedEventArgs"/> class.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="fileSystemState">
        /// The file system state.
        /// </param>
        public FileSystemItemChangedEventArgs(string path, FileSystemItemState fileSystemState)
        {
            // Both values are stored as given; a null path is kept and then hashes by state alone.
            this.path = path;
            this.fileSystemState = fileSystemState;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }
        }

        /// <summary>
        /// Gets the file system state.
        /// </summary>
        public FileSystemItemState FileSystemState
        {
            get
            {
                return fileSystemState;
            }
        }

        public override bool Equals(object otherArgs)
        {
            // IfIs is not shown, so what it returns for null or another type is not stated here;
            // for a matching type, equality needs both the same path (ordinal string compare) and
            // the same state.
            return otherArgs.IfIs<FileSystemItemChangedEventArgs>((other) => path == other.path && fileSystemState == other.fileSystemState);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only the path when it is non-null, and the state only when the path is
            // null, so reports equal by Equals always hash alike.
            return
                path != null ? path.GetHashCode() : fileSystemState.GetHashCode();
        }
    }
}
