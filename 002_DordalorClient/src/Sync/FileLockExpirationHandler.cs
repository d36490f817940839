/*
 * Removes file locks from the sync data cache once their expiry time passes. Lock events and
 * machine-time changes are handled on a private fiber. Lock events pass through a channel that
 * delivers only the last message in each one-second window, so a burst causes one rescheduling.
 * Scheduling finds the earliest expiry and sets a timer on the IO fiber to run the removal. The
 * removal clears expired locks, publishes unlock messages and asks for the next schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

// ReSharper disable once CheckNamespace
namespace Dordalor.Client.Sync
{
    public class FileLockExpirationHandler : IFileLockExpirationHandler, IInitializable, IStartable
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FileLockExpirationHandler));

        /// <summary>
        /// Only the last lock event in each second reaches the scheduler.
        /// </summary>
        private static readonly TimeSpan PROCESS_FILELOCK_EVENTS_BATCH_INTERVAL = TimeSpan.FromSeconds(1);

        private ServiceLocator serviceLocator;
        private ITimerControl lockRemovalScheduler;
        private IFiber fiber;
        /// <summary>
        /// Expiry of the currently scheduled removal run, or null when no locked files were found;
        /// compared with the new minimum to skip redundant scheduling.
        /// </summary>
        protected DateTime? nextFileLockExpiresAtUtc;
        private readonly IChannel<object> scheduleExpiredLocksRemovalChannel = new Channel<object>();

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Every handler below runs on this fiber, so Initialize must run before Start, which
            // enqueues on it.
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);

            serviceLocator.Events.MachineTimeChanged.Subscribe(this.fiber, _ =>
            {
                // A clock change can make the pending timer fire too early or too late, so it is
                // cancelled and rescheduled even if the earliest expiry is unchanged.
                this.ScheduleNextExpiredLocksRemoval(isMachineTimeChanged: true);
            });

            serviceLocator.Sync.FileLocked.Subscribe(this.fiber, _ =>
            {
                this.scheduleExpiredLocksRemovalChannel.Publish(null);
            });

            serviceLocator.Sync.FileLockUpdated.Subscribe(this.fiber, _ =>
            {
                this.scheduleExpiredLocksRemovalChannel.Publish(null);
            });

            // SubscribeToLast drops earlier messages within the interval, so a burst of lock
            // events yields a single scheduling call.
            this.scheduleExpiredLocksRemovalChannel.SubscribeToLast(this.fiber, _ =>
            {
                this.ScheduleNextExpiredLocksRemoval();
            }, PROCESS_FILELOCK_EVENTS_BATCH_INTERVAL);
        }

        public void Start()
        {
            this.fiber.Enqueue(this.HandleFileLocksAtStartup);
        }

        internal void HandleFileLocksAtStartup()
        {
            int existingLockCount = serviceLocator.Cache.SyncDataCache.GetFilesWithLock().Count();
            log.Info(string.Format(g.awv.mvc(), existingLockCount));

            // Triggers the first schedule for locks already in the cache.
            this.scheduleExpiredLocksRemovalChannel.Publish(null);
        }

        protected virtual void RemoveExpiredLocks()
        {
            List<TrackedFile> filesWithLockBefore = serviceLocator.Cache.SyncDataCache.GetFilesWithLock().ToList();
            try
            {
                DateTime now = serviceLocator.GetUtcNow();

                // This is a lazy query over the snapshot, evaluated by Any and again inside
                // ModifySyncData.
                var trackedFilesToRemoveLock = filesWithLockBefore
                    .Where(tf => tf.Lock.ExpiresAtUtc <= now);

                if (trackedFilesToRemoveLock.Any())
                {
                    log.Info(g.awv.mvd());
                    var removedFileLocksBySyncPath = new Dictionary<SyncPath, FileLock>();
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        foreach (var fileWithLockBefore in trackedFilesToRemoveLock)
                        {
                            var changedFile = fileWithLockBefore;

                            // The snapshot may be stale, so the record is re-read and its lock
                            // rechecked; a lock removed or extended meanwhile is left alone.
                            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref changedFile)
                                && changedFile.Lock != null
                                && changedFile.Lock.ExpiresAtUtc <= now)
                            {
                                FileLock fileLock = changedFile.Lock;
                                removedFileLocksBySyncPath[changedFile.SyncPath] = fileLock;

                                var newTrackedFile = syncDataCacheModifier.UpdateRecord(
                                    changedFile.Set_LockFields_ToNull());

                                syncDataCacheModifier.PublishAfterCommit(
                                    serviceLocator.Sync.FileUnlocked,
                                    new FileUnlockedMessage(newTrackedFile, fileLock));
                            }
                        }
                    });

                    if (removedFileLocksBySyncPath.Count > 0)
                    {
                        var removedFilesInfo = removedFileLocksBySyncPath
                            .Select(kvp => new
                            {
                                SyncPath = kvp.Key,
                                FileLock = kvp.Value
                            })
                            .Select(p => string.Format(g.awv.mvl(), p.SyncPath, p.FileLock.ToLogString(serviceLocator)));
                        log.Info(string.Format(g.awv.mve(), removedFileLocksBySyncPath.Count, Extensions.Join(removedFilesInfo, g.awv.kvr())));
                    }
                    else
                    {
                        log.Info(g.awv.mvf());
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed; the finally block still reschedules.
                log.Warn(g.awv.mvg(), e);
            }
            finally
            {
                // Rescheduling whenever locks existed before the run keeps the loop going for
                // locks not yet expired. With none, it waits for a new lock event.
                if (filesWithLockBefore.Any())
                {
                    log.Debug(g.awv.mvh());
                    this.scheduleExpiredLocksRemovalChannel.Publish(null);
                }
                else
                {
                    log.Debug(g.awv.mvi());
                }
            }
        }

        protected internal virtual void ScheduleNextExpiredLocksRemoval(bool isMachineTimeChanged = false)
        {
            DateTime nextFileLockExpiresAtUtc = serviceLocator.Cache.SyncDataCache.GetFilesWithLock()
                .Select(tf => tf.Lock.ExpiresAtUtc)
                .DefaultIfEmpty(DateTime.MinValue)
                .Min();

            // DefaultIfEmpty makes MinValue the marker for no locked files, so nothing is
            // scheduled.
            if (nextFileLockExpiresAtUtc == DateTime.MinValue)
            {
                this.nextFileLockExpiresAtUtc = null;
                return;
            }
            DateTime now = serviceLocator.GetUtcNow();

            // Without a clock change, an expiry still in the future that equals the one already
            // scheduled means the pending timer covers it.
            if (isMachineTimeChanged)
            {
                this.lockRemovalScheduler?.Cancel();
            }
            else if (nextFileLockExpiresAtUtc > now
                     && nextFileLockExpiresAtUtc == this.nextFileLockExpiresAtUtc)
            {
                return;
            }

            this.nextFileLockExpiresAtUtc = nextFileLockExpiresAtUtc;

            // Negative delays clamp to zero. An expiry of 10:00:00 with now at 10:00:05 runs at
            // once, while 10:00:30 with now at 10:00:00 waits 30 seconds.
            TimeSpan dueTime = new TimeSpan(Math.Max(0, (this.nextFileLockExpiresAtUtc.Value - now).Ticks));
            // The removal runs on the IO fiber, not this handler's fiber. The returned control is
            // kept so a clock change can cancel it.
            this.lockRemovalScheduler = serviceLocator.IO.Fiber.WithMessage(g.awv.mvj())
                .Schedule(this.RemoveExpiredLocks, dueTime);
            log.Debug(string.Format(g.awv.mvk(), (now + dueTime).ToLocalTime()));
        }
    }
}
