/*
 * Base for submitters that batch items keyed by TKey through a TimedBatchSubscriber. Initialize
 * takes the shared services from the ServiceLocator. A derived class must create subscriber before
 * CountChanged, Flush or GetCount is used, since each of them calls into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    public abstract class Submitter<T, TKey> : ISubmitter
    {
        /// <summary>
        /// Wait before failed items are re-queued; DirectorySubmitter passes it to fiber.Schedule.
        /// </summary>
        public static readonly TimeSpan RESUBMITDELAY = TimeSpan.FromMinutes(1);

        protected IDataStore dataStore;
        protected ISession session;
        protected ISyncPointSet syncPointSet;
        protected TimedBatchSubscriber<T, TKey> subscriber;
        protected IDeleter deleter;

        public int Count { get; set; }

        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Handlers attach directly to the subscriber, so adding one before subscriber exists
        /// throws.
        /// </summary>
        public event EventHandler<EventArgs<int>> CountChanged
        {
            add { subscriber.CountChanged += value; }
            remove { subscriber.CountChanged -= value; }
        }

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            dataStore = serviceLocator.IO.DataStore;
            session = serviceLocator.Sync.Session;
            syncPointSet = serviceLocator.Sync.SyncPointSet;
            deleter = serviceLocator.Delete.Deleter;
        }

        /// <summary>
        /// Filters to mapped sync points, so unmapped ancestors never receive submissions.
        /// </summary>
        protected IList<SyncPoint> GetAncestors(SyncPath syncPath)
        {
            return syncPointSet.GetAncestors(syncPath).Where(x => x.Mapped).ToList();
        }

        public void Flush()
        {
            subscriber.Flush();
        }

        public int GetCount()
        {
            return subscriber.GetCount();
        }
    }
}
