/*
 * A subset of FileSystemWatcher's events and settings behind an interface. EnableRaisingEvents can
 * only be set, which switches event delivery on or off.
 */
using System.IO;

namespace Dordalor.Client.IO
{
    public interface IFileSystemWatcher
    {
        event FileSystemEventHandler Changed;
        event FileSystemEventHandler Created;
        event RenamedEventHandler Renamed;
        event FileSystemEventHandler Deleted;
        event ErrorEventHandler Error;

        string Path { get; set; }
        bool IncludeSubdirectories { get; set; }
        bool EnableRaisingEvents { set; }
    }
}
