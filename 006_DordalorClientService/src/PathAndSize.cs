/*
 * Read-only pair of a path and a size, kept in protected fields so that subclasses such as
 * TransferItem can read them.
 */
namespace Dordalor.Client.Service
{
    public class PathAndSize
    {
        protected readonly string path;
        protected readonly long size;

        public PathAndSize(string path, long size)
        {
            this.path = path;
            this.size = size;
        }

        public string Path => path;

        public long Size => size;
    }
}
