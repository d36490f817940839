using System;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// A path the sync service refuses, with the reason why. The Thrift service (007) hands it to
    /// its user interfaces as the generated InvalidPathException, and its client raises it again.
    /// </summary>
    public class InvalidPathException : Exception
    {
        public InvalidPathException(string path, string reason)
            : base(string.Format("{0}: {1}", reason, path))
        {
            Path = path;
            Reason = reason;
        }

        public string Path { get; }
        public string Reason { get; }
    }
}
