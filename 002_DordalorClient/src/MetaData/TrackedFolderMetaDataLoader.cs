/*
 * Loads the child items of one tracked folder in the background and lets any number of readers
 * stream them while loading continues. The constructor starts loading at once. Items are pulled
 * from the metadata verifier's iterative folder verification and appended to a shared list in
 * pages of 1000, waking readers that wait on that list's monitor. Each reader walks the list with
 * its own index and blocks when it has caught up; after the last item it gets any loading
 * exception rethrown. The number of open enumerators marks the folder as opened or closed, and a
 * closed folder stops loading after a delay that shortens when many loaders are active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Retlang.Core;
using Dordalor.Client.Cache;

namespace Dordalor.Client.MetaData
{
    /// <summary>
    /// Exception for metadata recovery that only passes an optional message and inner exception on
    /// to the base constructors.
    /// </summary>
    public class ServerErrorOnMetaDataRecoveryException : Exception
    {
        public ServerErrorOnMetaDataRecoveryException()
        {
        }

        public ServerErrorOnMetaDataRecoveryException(string message) : base(message)
        {
        }

        public ServerErrorOnMetaDataRecoveryException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Enumerating yields items as they arrive; disposing cancels the background loading and
    /// releases readers with what has been loaded so far.
    /// </summary>
    public class TrackedFolderMetaDataLoader : IEnumerable<TrackedItem>, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TrackedFolderMetaDataLoader));
        private readonly ServiceLocator serviceLocator;
        private readonly ISyncDataCache syncDataCache;
        /// <summary>
        /// Only ever appended to, so each reader's index stays valid; it is also the monitor that
        /// loading, readers and Dispose lock and pulse.
        /// </summary>
        private readonly List<TrackedItem> loadedItems = new List<TrackedItem>();
        /// <summary>
        /// Guarded by its own lock; its size decides whether the folder counts as opened.
        /// </summary>
        private readonly List<IEnumerator<TrackedItem>> activeEnumerators = new List<IEnumerator<TrackedItem>>();
        private TrackedFolder trackedFolder;
        /// <summary>
        /// Starts true; it is cleared under the loadedItems lock together with a PulseAll, so no
        /// reader stays blocked once loading ends.
        /// </summary>
        private bool isRunning = true;
        /// <summary>
        /// Set only for failures other than cancellation; readers rethrow it after draining the
        /// list.
        /// </summary>
        private Exception loadingException;
        private const int BUFFER_SIZE = 1000;

        /// <summary>
        /// Once the folder is closed, loading stops after 30 s in any case, or after 5 s when more
        /// loaders than MAX_THREADS_WITHOUT_THROTTLING are active.
        /// </summary>
        internal static readonly TimeSpan STOP_METADATA_LOADING_AFTER_CLOSE_DELAY = TimeSpan.FromSeconds(5);
        internal static readonly TimeSpan STOP_METADATA_LOADING_AFTER_CLOSE_DELAY_MAX = TimeSpan.FromSeconds(30);
        internal static readonly TimeSpan NOT_FIRST_PAGE_DELAY = TimeSpan.FromSeconds(0.5);

        /// <summary>
        /// Null while at least one enumerator is open; otherwise the UTC time at which the last one
        /// was removed.
        /// </summary>
        internal DateTime? folderClosingTime;

        internal const int MAX_THREADS_RUNNING_IN_BACKGROUND_WITHOUT_ANY_CALLERS = 2;
        internal const int MAX_THREADS_WITHOUT_THROTTLING = 2;
        /// <summary>
        /// Queried at each full page to decide on throttling and early stopping.
        /// </summary>
        private readonly Func<int> activeLoadersCount;

        private readonly CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Optional process id, used only to add that process's name and executable to the start
        /// log line.
        /// </summary>
        private readonly int? processId;

        internal TrackedFolderMetaDataLoader(ServiceLocator serviceLocator,
            TrackedFolder trackedFolder, Func<int> activeLoadersCount, int? processId = null)
        {
            this.serviceLocator = serviceLocator;
            syncDataCache = serviceLocator.Cache.SyncDataCache;
            this.trackedFolder = trackedFolder;
            this.activeLoadersCount = activeLoadersCount;
            this.processId = processId;

            cancellationTokenSource = new CancellationTokenSource();
            // Because the token is also passed to Task.Run, a loader cancelled before the task
            // starts never runs the body; the work itself goes through the shared executor.
            Task.Run(() =>
                {
                    var result = false;
                    serviceLocator.Threading.Executor.Execute(() =>
                        {
                            try
                            {
                                result = RunMetaDataLoading(cancellationTokenSource.Token);
                            }
                            catch (OperationCanceledException)
                            {
                                log.Debug($"Metadata loader was cancelled while working for {this.trackedFolder}");
                                result = false;
                            }
                            catch (Exception e)
                            {
                                loadingException = e;
                                result = false;
                            }
                            // Clearing isRunning and pulsing under the lock releases every waiting
                            // reader. Completed fires only when loading ran to the end; Faulted
                            // fires after an exception, a cancellation or an early stop. Both are
                            // raised while the lock is held.
                            lock (loadedItems)
                            {
                                isRunning = false;
                                Monitor.PulseAll(loadedItems);
                                if (result)
                                {
                                    Completed?.Invoke();
                                }
                                else
                                {
                                    Faulted?.Invoke();
                                }
                            }
                        });
                    return result;
                }, cancellationTokenSource.Token);
        }

        public void Dispose()
        {
            // Readers are released first so they end with the items already loaded; cancelling
            // then makes the loading loop throw at its next item.
            if (isRunning)
            {
                log.Debug($"Metadata loader was prematurely disposed while working for {trackedFolder}");
                lock (loadedItems)
                {
                    isRunning = false;
                    Monitor.PulseAll(loadedItems);
                }
            }
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Each enumeration keeps its own index into the shared list and waits for the next page
        /// when it has caught up while loading still runs. Each item is refreshed from the cache
        /// before it is handed out, so readers get its current record. The yield happens outside
        /// the lock, so a slow reader never blocks the loader. The loop ends only once loading has
        /// stopped and no item was left, so items added before the stop are still drained.
        /// </summary>
        internal IEnumerable<TrackedItem> TrackedItems
        {
            get
            {
                var index = 0;
                TrackedItem nextItem;
                do
                {
                    nextItem = null;
                    lock (loadedItems)
                    {
                        if (index >= loadedItems.Count && isRunning)
                        {
                            // A single wait, not a loop: a wake-up without new items yields
                            // nothing, and the do-while simply tries again.
                            Monitor.Wait(loadedItems);
                        }
                        if (index < loadedItems.Count)
                        {
                            nextItem = loadedItems[index++];
                            if (nextItem is TrackedFile file)
                            {
                                syncDataCache.TryRefresh(ref file);
                                nextItem = file;
                            }
                            else if (nextItem is TrackedFolder folder)
                            {
                                syncDataCache.TryRefresh(ref folder);
                                nextItem = folder;
                            }
                        }
                    }
                    if (nextItem != null)
                    {
                        yield return nextItem;
                    }
                } while (isRunning || nextItem != null);

                // Rethrown only after every loaded item was yielded, so readers get the partial
                // listing before the failure.
                if (loadingException != null)
                {
                    throw loadingException;
                }
            }
        }

        public long TrackedFolderId => trackedFolder.Id;

        public bool IsFolderOpened => !folderClosingTime.HasValue;

        public bool IsFaulted => loadingException != null;

        /// <summary>
        /// True once loading finished, failed, was stopped or the loader was disposed.
        /// </summary>
        public bool IsCompleted => !isRunning;

        public event Action Faulted;

        public event Action Completed;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The first active enumerator reopens the folder by clearing the closing time, so a
        /// pending stop is abandoned while someone is reading again.
        /// </summary>
        public IEnumerator<TrackedItem> GetEnumerator()
        {
            lock (activeEnumerators)
            {
                var enumerator = new TrackedFolderMetaDataLoaderEnumerator(this);
                activeEnumerators.Add(enumerator);
                if (activeEnumerators.Count == 1)
                {
                    FolderOpened();
                }
                return enumerator;
            }    
        }

        /// <summary>
        /// When the last enumerator is removed, the folder counts as closed and the stop delay
        /// counts from now.
        /// </summary>
        internal void RemoveEnumerator(IEnumerator<TrackedItem> enumerator){
            lock (activeEnumerators)
            {
                activeEnumerators.Remove(enumerator);
                if (activeEnumerators.Count == 0)
                {
                    FolderClosed();
                    if (!IsCompleted && !IsFaulted)
                    {
                        log.Debug($"Metadata loader was prematurely disposed while working for {trackedFolder.SyncPath}");
                    }
                }
            }
        }

        private void FolderClosed()
        {
            folderClosingTime = serviceLocator.GetUtcNow();
            log.Debug($"{trackedFolder.SyncPath} is closed.");
        }

        private void FolderOpened()
        {
            folderClosingTime = null;
            log.Debug($"{trackedFolder.SyncPath} is opened.");
        }

        /// <summary>
        /// Returns true when all of the verifier's items were read, and false when loading stopped
        /// early because the folder left the cache or stayed closed too long; cancellation throws
        /// instead.
        /// </summary>
        private bool RunMetaDataLoading(CancellationToken cancelationToken)
        {
            if (processId != null)
            {
                var processInfo = serviceLocator.OS.ProcessUtil.GetApplicationInfo(processId.Value);
                log.Info($"Metadata recovery for {trackedFolder}. Reason: {trackedFolder.MetaDataRecoveryReason}. PID: {processId} Name: {processInfo?.Name} ({processInfo?.Executable})");
            }
            else
            {
                log.Info($"Metadata recovery for {trackedFolder}. Reason: {trackedFolder.MetaDataRecoveryReason}");
            }

            var t0 = serviceLocator.GetUtcNow();
            var trackedItems = serviceLocator.MetaData.MetaDataVerifier.RunForegroundIterativeFolderVerification(trackedFolder);
            var foldersLoaded = 0;
            var filesLoaded = 0;

            // Items collect in a fixed buffer and are published one page at a time, which keeps
            // lock traffic down; AddRange copies the references, so the buffer can be reused.
            var buffer = new TrackedItem[BUFFER_SIZE];
            var totalLoaded = 0;
            var stoppedLoading = false;

            // The stop checks and throttling run only when a page fills, so a folder with fewer
            // than 1000 items always loads fully.
            foreach (var trackedItem in trackedItems)
            {
                cancelationToken.ThrowIfCancellationRequested();

                if (trackedItem is TrackedFolder)
                {
                    foldersLoaded++;
                }
                else
                {
                    filesLoaded++;
                }

                buffer[totalLoaded++] = trackedItem;
                if (totalLoaded == BUFFER_SIZE)
                {
                    totalLoaded = 0;
                    lock (loadedItems)
                    {
                        loadedItems.AddRange(buffer);
                        Monitor.PulseAll(loadedItems);

                        var trackedFolderCopy = trackedFolder;
                        // If the folder is no longer in the cache, loading stops; the page just
                        // added stays visible to readers.
                        if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFolderCopy))
                        {
                            stoppedLoading = true;
                            // This break leaves the foreach, not just the lock; totalLoaded is
                            // already 0, so the final flush adds nothing.
                            break;
                        }
                        trackedFolder = trackedFolderCopy;

                        // Favorited folders keep loading after they are closed. Example: a folder
                        // closed 10 s ago with 3 active loaders stops; with 2 loaders it continues
                        // until 30 s have passed.
                        if (folderClosingTime != null && trackedFolder.MetaDataRecoveryReason != MetaDataRecoveryReason.FavoritedFolder)
                        {
                            //wait a bit after folder closing and stop loading
                            var time = serviceLocator.GetUtcNow();
                            if (time - folderClosingTime.Value > STOP_METADATA_LOADING_AFTER_CLOSE_DELAY_MAX || (time - folderClosingTime.Value > STOP_METADATA_LOADING_AFTER_CLOSE_DELAY && activeLoadersCount() > MAX_THREADS_WITHOUT_THROTTLING))
                            {
                                stoppedLoading = true;
                                break;
                            }
                        }
                    }

                    //delay between pages
                    if (activeLoadersCount() > MAX_THREADS_WITHOUT_THROTTLING)
                    {
                        // Runs after the lock is released, so waiting readers are not held up
                        // during the pause.
                        serviceLocator.Threading.Sleeper.Sleep(NOT_FIRST_PAGE_DELAY);
                    }
                }
            }
            // Flushes the last partial page; for example, 2500 items give two full pages, and the
            // remaining 500 are added here.
            if (totalLoaded != 0)
            {
                lock (loadedItems)
                {
                    for (int j = 0; j < totalLoaded; j++)
                    {
                        loadedItems.Add(buffer[j]);
                    }
                    Monitor.PulseAll(loadedItems);
                }
            }

            var elapsed = serviceLocator.GetUtcNow() - t0;

            if (!stoppedLoading)
            {
                log.InfoFormat("Metadata recovery of folder {0} completed in {1}s, (folders: {2}, files: {3})",
                    trackedFolder.SyncPath, elapsed.TotalSeconds, foldersLoaded, filesLoaded);
                return true;
            }

            log.InfoFormat("Metadata recovery of folder {0} stopped loading in {1}s (folders: {2}, files: {3})",
                trackedFolder.SyncPath, elapsed.TotalSeconds, foldersLoaded, filesLoaded);
            return false;
        }
    }
}
