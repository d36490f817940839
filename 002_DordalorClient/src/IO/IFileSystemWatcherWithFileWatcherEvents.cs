/*
 * Watcher that raises file change, error and ignored-path events, started and stopped explicitly
 * and disposable.
 */
using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client.IO
{
    public interface IFileSystemWatcher : IDisposable
    {
        event EventHandler<FileWatcherEvent> FileWatcherEvent;
        event EventHandler<FileWatcherError> FileWatcherError;
        event PathIgnoredHandler PathIgnored;

        void Start();
        void Stop();
    }
}
