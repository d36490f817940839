/*
 * Polls each mapped sync point's news feed on the server and advances the stored LastPollUtc
 * cursor, which marks where the next read starts. For FileCorrupted events it hands the file to
 * the base class, which republishes it for upload. A sync point is polled right away on the fiber
 * when it is added or modified. Regular polling starts once sync points are ready.
 */
using System;

namespace Dordalor.Client.Sync
{
    using log4net;
    using Rest;
    using Threading;

    public class NewsFeedPoller : FileNotStoredPoller, INewsFeedPoller
    {
        private static ILog log = LogManager.GetLogger(typeof(NewsFeedPoller));

        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);

            // These channels deliver a sync point, so the method group resolves to
            // Poll(SyncPoint), which polls only that one.
            serviceLocator.Sync.SyncPointAdded.Subscribe(fiber, Poll);
            serviceLocator.Sync.SyncPointModified.Subscribe(fiber, Poll);
            serviceLocator.Sync.SyncPointsReady.Subscribe(fiber, x => Start());
        }

        protected override TimeSpan Poll()
        {
            foreach (var syncPoint in syncPointSet)
            {
                Poll(syncPoint);
            }

            return TimeSpan.Zero;
        }

        private void Poll(SyncPoint syncPoint)
        {
            // Unmapped sync points are not polled.
            if (!syncPoint.Mapped) return;

            var lastPollUtc = syncPoint.LastPollUtc;
            Event[] events;
            try
            {
                // The cursor is passed by ref so the server can advance it. On an exception, this
                // sync point is skipped with its stored cursor unchanged, and the loop over the
                // others continues.
                events = session.GetNewsFeed(syncPoint.Id, ref lastPollUtc);
            }
            catch (Exception e)
            {
                log.Debug(string.Format("GetNewsFeed exception for {0}, {1}", syncPoint.Id, syncPoint.Name), e);
                return;
            }

            if (events != null && events.Length > 0)
            {
                foreach (var @event in events)
                {
                    Publish(syncPoint, @event);
                }
            }

            // A new cursor is saved only when it differs from the stored one. An empty reply after
            // a stored value is logged, and the old value is kept.
            if (!string.IsNullOrEmpty(lastPollUtc))
            {
                if (lastPollUtc != syncPoint.LastPollUtc)
                {
                    syncPointSet.UpdateSyncPoint(syncPoint.SetLastPollUtc(lastPollUtc));
                }
            }
            else if (!string.IsNullOrEmpty(syncPoint.LastPollUtc))
            {
                log.WarnFormat("Server returned a null LastPollUtc for SyncPoint {0}", syncPointSet.GetNameForLogging(syncPoint.Id));
            }
        }

        private void Publish(SyncPoint syncPoint, Event @event)
        {
            // Rejects events that belong to another sync point; event types other than
            // FileCorrupted are ignored.
            if (syncPoint.Id != @event.SyncPointId) throw new ArgumentException("Wrong syncpoint id, given: " + @event.SyncPointId + ", expected: " + syncPoint.Id);
            switch (@event.Type)
            {
                case EventType.FileCorrupted:
                    PublishFileNotStored(syncPoint, @event.File);
                    break;
            }
        }
    }
}
