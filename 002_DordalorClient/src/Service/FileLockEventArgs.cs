/*
 * Immutable pairing of a file path with a FileLock, compared by value.
 */
using System;

using Dordalor.Client.Cache;

namespace Dordalor.Client.Service
{
    public class FileLockEventArgs
    {
        public FileLockEventArgs(string filePath, FileLock fileLock)
        {
            Path = filePath ?? throw new ArgumentNullException(nameof(filePath));
            Lock = fileLock ?? throw new ArgumentNullException(nameof(fileLock));
        }

        public string Path { get; }
        public FileLock Lock { get; }

        public override bool Equals(object obj)
        {
            var that = obj as FileLockEventArgs;
            // Path compares ordinally and case-sensitively, so paths that differ only in letter
            // case are unequal; Lock compares through its own Equals.
            return that != null && string.Equals(Path, that.Path) && Equals(Lock, that.Lock);
        }

        public override int GetHashCode() => new{ Path, Lock }.GetHashCode();
    }
}
