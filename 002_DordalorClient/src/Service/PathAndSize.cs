/*
 * Immutable path and size pair with no validation, so a null path or a negative size is kept;
 * protected fields let subclasses read them directly.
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

        public string Path
        {
            get { return path; }
        }

        public long Size
        {
            get { return size; }
        }
    }
}
