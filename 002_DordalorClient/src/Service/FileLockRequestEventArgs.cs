/*
 * Immutable request naming a file path and the action that triggered it, compared by value on
 * both.
 */
using System;

using Dordalor.Client.Rest;

namespace Dordalor.Client.Service
{
    public class FileLockRequestEventArgs
    {
        public FileLockRequestEventArgs(string filePath, FileLockTriggeringAction triggeringAction)
        {
            Path = filePath ?? throw new ArgumentNullException(nameof(filePath));
            // Only the path is checked for null; the action is stored as given.
            TriggeringAction = triggeringAction;
        }

        public string Path { get; }
        public FileLockTriggeringAction TriggeringAction { get; }

        public override bool Equals(object obj)
        {
            var that = obj as FileLockRequestEventArgs;
            return that != null && string.Equals(Path, that.Path) && TriggeringAction == that.TriggeringAction;
        }

        /// <summary>
        /// The anonymous type combines both hashes, so instances that Equals calls equal also hash
        /// alike.
        /// </summary>
        public override int GetHashCode() => new{ Path, TriggeringAction }.GetHashCode();
    }
}
