/*
 * Bit-flag test: Is returns true only when every bit of the queried state is also set, so a zero
 * query always matches.
 */
namespace Dordalor.Client.IO
{
    public static class FileSystemItemStateExtensions
    {
        public static bool Is(this FileSystemItemState fileSystemItemState, FileSystemItemState isFileSystemItemState)
        {
            return ((fileSystemItemState & isFileSystemItemState) == isFileSystemItemState);
        }
    }
}
