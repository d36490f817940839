/*
 * Holds files and folders whose remote move was refused because of a lock, and retries them later
 * on a private fiber. Callers hand items in through RetryWhenPossible. Unlock, delete and move
 * events from sync and IO all publish to one channel, which collapses bursts of events into a
 * single retry. Each retry refreshes the held items from the cache and asks the move strategy
 * again. Every item no longer blocked by a lock is then published on MovesAvailable. A five-minute
 * polling timer runs only while items remain held.
 */
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Sync;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.MoveRename
{
    internal class LockedItemsRemoteMoveRetryHandler : ILockedItemsRemoteMoveRetryHandler
    {
        /// <summary>
        /// Window used by SubscribeToLast, so that any number of events published within five
        /// seconds cause only one retry.
        /// </summary>
        static readonly TimeSpan RETRY_BATCH_INTERVAL = TimeSpan.FromSeconds(5);
        static readonly TimeSpan UNCONDITIONAL_RETRY_INTERVAL = TimeSpan.FromMinutes(5);

        readonly IFiber fiber;
        readonly ServiceLocator serviceLocator;
        ITimerControl unconditionalRetryTimerControl;

        /// <summary>
        /// Held items are keyed by Id, so handing in the same item twice keeps one entry, holding
        /// the newest instance.
        /// </summary>
        Dictionary<long, Cache.TrackedFile> trackedFiles = new Dictionary<long, Cache.TrackedFile>();
        Dictionary<long, Cache.TrackedFolder> trackedFolders = new Dictionary<long, Cache.TrackedFolder>();

        readonly IChannel<object> retryRequired = new Channel<object>();

        public LockedItemsRemoteMoveRetryHandler(ServiceLocator serviceLocator)
        {
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.serviceLocator = serviceLocator;

            retryRequired.SubscribeToLast(fiber, _ => RetryRemoteMoveProcessing(), RETRY_BATCH_INTERVAL);

            serviceLocator.Sync.FileUnlocked.Subscribe(fiber, _ => retryRequired.Publish(null));
            serviceLocator.IO.FileDeleted.Subscribe(fiber, _ => retryRequired.Publish(null));
            serviceLocator.IO.FileMoved.Subscribe(fiber, _ => retryRequired.Publish(null));
            serviceLocator.IO.FolderMoved.Subscribe(fiber, _ => retryRequired.Publish(null));
            serviceLocator.IO.FolderDeleted.Subscribe(fiber, _ => retryRequired.Publish(null));
        }

        public void RetryWhenPossible(IEnumerable<Cache.TrackedFile> cantMoveTrackedFiles, IEnumerable<Cache.TrackedFolder> cantMoveTrackedFolders)
        {
            // The work is queued on the fiber so the dictionaries and the timer field are only
            // changed there. The passed sequences are enumerated when the action runs, not when
            // this method returns.
            fiber.Enqueue(() =>
            {
                foreach (Cache.TrackedFile trackedFile in cantMoveTrackedFiles)
                {
                    trackedFiles[trackedFile.Id] = trackedFile;
                }

                foreach (Cache.TrackedFolder trackedFolder in cantMoveTrackedFolders)
                {
                    trackedFolders[trackedFolder.Id] = trackedFolder;
                }

                RefreshTrackedItems();
                SetupUnconditionalRetry();
            });
        }

        /// <summary>
        /// Rebuilds both dictionaries from fresh cache copies. An item that comes back null, or
        /// that is no longer moved in the cloud, is dropped because there is nothing left to retry.
        /// </summary>
        private void RefreshTrackedItems()
        {
            trackedFiles = trackedFiles.Values
                .Select(f => { serviceLocator.Cache.SyncDataCache.TryRefresh(ref f); return f; })
                .Where(f => f != null && f.IsMovedInCloud)
                .ToDictionary(f => f.Id);

            trackedFolders = trackedFolders.Values
                .Select(f => { serviceLocator.Cache.SyncDataCache.TryRefresh(ref f); return f; })
                .Where(f => f != null && f.IsMovedInCloud)
                .ToDictionary(f => f.Id);
        }

        private void RetryRemoteMoveProcessing()
        {
            this.RefreshTrackedItems();

            // An item is reported when its answer is anything other than CannotMoveDueToLock, even
            // when the move now fails for another reason. Items that are still locked stay held.
            var filesToReport = trackedFiles.Values.Where(trackedFile =>
            {
                CanRemoteMove canMove = serviceLocator.MoveRename.MoveRenameStrategy.CanRemoteMove(trackedFile, out SyncPoint syncPoint, out Cache.TrackedFolder parentTrackedFolder).CanRemoteMove;
                return (canMove != CanRemoteMove.CannotMoveDueToLock);
            }).ToList();

            var foldersToReport = trackedFolders.Values.Where(trackedFolder =>
            {
                CanRemoteMove canMove = serviceLocator.MoveRename.MoveRenameStrategy.CanRemoteMove(trackedFolder, out SyncPoint syncPoint, out Cache.TrackedFolder parentTrackedFolder).CanRemoteMove;
                return (canMove != CanRemoteMove.CannotMoveDueToLock);
            }).ToList();

            if (filesToReport.Count + foldersToReport.Count > 0)
            {
                // Reported items are removed before publishing, so a later retry does not report
                // them again.
                filesToReport.ForEach(f => trackedFiles.Remove(f.Id));
                foldersToReport.ForEach(f => trackedFolders.Remove(f.Id));
                serviceLocator.MoveRename.MovesAvailable.Publish(new TrackedFoldersAndFiles(foldersToReport, filesToReport));
            }

            // Called after every retry, so the timer stops once nothing is held.
            SetupUnconditionalRetry();
        }

        private void SetupUnconditionalRetry()
        {
            var anyFileOrFolderDelayedDueToLock = trackedFiles.Any() || trackedFolders.Any();
            // The timer is created once and then reused. For example, the first call with one held
            // file creates it and later calls leave it alone. The retry that empties both
            // dictionaries cancels it and clears the field, so a later call can create a new
            // timer.
            bool timerAlreadySetup = unconditionalRetryTimerControl != null;
            if (anyFileOrFolderDelayedDueToLock)
            {
                // File system events don't cover every case, so poll periodically as well.
                if (!timerAlreadySetup)
                {
                    unconditionalRetryTimerControl = fiber.ScheduleOnInterval(RetryRemoteMoveProcessing, UNCONDITIONAL_RETRY_INTERVAL, UNCONDITIONAL_RETRY_INTERVAL);
                }
            }
            else
            {
                //needs to be cancelled if it was setup previously
                if (timerAlreadySetup)
                {
                    unconditionalRetryTimerControl.Cancel();
                    unconditionalRetryTimerControl = null;
                }
            }
        }
    }
}
