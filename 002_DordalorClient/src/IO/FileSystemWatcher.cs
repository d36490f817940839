/*
 * Wraps the framework file watcher so callers can work through IFileSystemWatcher instead of the
 * concrete class. Each interface event is implemented explicitly and forwards add and remove to
 * the matching base event, so handlers attached through the interface are raised by the base
 * watcher itself.
 */
using System.IO;

namespace Dordalor.Client.IO
{
    public class FileSystemWatcher : System.IO.FileSystemWatcher, IFileSystemWatcher
    {
        public FileSystemWatcher(string path)
            : base(path)
        {
        }

        event FileSystemEventHandler IFileSystemWatcher.Changed
        {
            add => Changed += value;
            remove => Changed -= value;
        }

        event FileSystemEventHandler IFileSystemWatcher.Created
        {
            add => Created += value;
            remove => Created -= value;
        }

        event RenamedEventHandler IFileSystemWatcher.Renamed
        {
            add => Renamed += value;
            remove => Renamed -= value;
        }

        event FileSystemEventHandler IFileSystemWatcher.Deleted
        {
            add => Deleted += value;
            remove => Deleted -= value;
        }

        event ErrorEventHandler IFileSystemWatcher.Error
        {
            add => Error += value;
            remove => Error -= value;
        }

        string IFileSystemWatcher.Path
        {
            get => base.Path;
            set => base.Path = value;
        }

        /// <summary>
        /// The interface exposes EnableRaisingEvents as write-only; reading it still needs the base
        /// class.
        /// </summary>
        bool IFileSystemWatcher.EnableRaisingEvents
        {
            set => base.EnableRaisingEvents = value;
        }
    }
}
