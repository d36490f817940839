using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.CloudEvents
{
    /// <summary>
    /// Follows the service's news feed of each mapped sync point, and of each mapped implicitly
    /// inside one: when new cloud events are reported, the events after the newest one the cache
    /// has seen are read page by page, each page handed to the cloud event processor inside one
    /// cache modification that also records its newest event id. Processing is announced on the
    /// events' started and ended channels.
    /// When the service no longer keeps the events after that id, the sync point's metadata is
    /// recovered and the newest event id is taken from the sync point as the service gives it.
    /// </summary>
    public class CloudEventTracker : ICloudEventTracker, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CloudEventTracker));

        private ServiceLocator serviceLocator;
        private IFiber fiber;
        private volatile bool processingCloudEvents;

        public bool ProcessingCloudEvents => this.processingCloudEvents;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            serviceLocator.CloudEvents.NewCloudEventsAvailable.Subscribe(this.fiber, syncPointId =>
            {
                if (serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var syncPoint) && syncPoint.State.IsMappedOrImplicitlyMapped())
                {
                    this.GetEventsForSyncPoint(syncPoint, new Dictionary<SyncPath, TrackedFile>(), new Dictionary<SyncPath, TrackedFolder>());
                }
            });
        }

        public void GetEventsForSyncPoint(SyncPoint syncPoint, Dictionary<SyncPath, TrackedFile> updatedTrackedFiles, Dictionary<SyncPath, TrackedFolder> updatedTrackedFolders)
        {
            var cache = this.serviceLocator.Cache.SyncDataCache;
            this.processingCloudEvents = true;
            this.serviceLocator.Events.CloudEventProcessingStarted.Publish(syncPoint);
            try
            {
                long lastKnownEventId;
                if (!cache.TryGetNewestEventId(syncPoint.Id, out lastKnownEventId))
                {
                    lastKnownEventId = 0;
                }
                foreach (var page in this.serviceLocator.Sync.Session.GetNewsFeed(syncPoint.Id, lastKnownEventId, hash: true))
                {
                    var events = page.Where(e => e.Id > lastKnownEventId).OrderBy(e => e.Id).ToArray();
                    if (events.Length == 0)
                    {
                        continue;
                    }
                    // The cache is modified on the IO thread only.
                    this.serviceLocator.IO.Fiber.LockAndRun("CloudEventTracker.ProcessEvents", () => cache.ModifySyncData(modifier =>
                    {
                        this.serviceLocator.CloudEvents.CloudEventProcessor.ProcessEvents(modifier, syncPoint, events, updatedTrackedFiles, updatedTrackedFolders);
                        modifier.SetNewestEventId(syncPoint.Id, events[events.Length - 1].Id);
                    }));
                    lastKnownEventId = events[events.Length - 1].Id;
                    log.DebugFormat("{0} cloud events of {1} processed, newest {2}", events.Length, syncPoint, lastKnownEventId);
                }
            }
            catch (EventIdOutdatedException)
            {
                // The service no longer keeps the events after ours: the sync point's metadata is
                // recovered from the cloud, and the feed goes on from its newest event.
                var newestEventId = this.serviceLocator.Sync.Session.GetSyncPoint(syncPoint.Id, lastnewsfeedevent: true).NewestEventId ?? 0;
                log.WarnFormat("Cloud events of {0} are outdated: its metadata is recovered, newest event {1}", syncPoint, newestEventId);
                this.serviceLocator.IO.Fiber.LockAndRun("CloudEventTracker.CatchUpMetadata", () => cache.ModifySyncData(modifier =>
                {
                    TrackedFolder rootFolder;
                    if (modifier.TryGetDirectory(syncPoint.Id, syncPoint.SyncPath, out rootFolder))
                    {
                        this.serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.CatchUpMetadata, rootFolder, modifier);
                    }
                    modifier.SetNewestEventId(syncPoint.Id, newestEventId);
                }));
            }
            finally
            {
                this.processingCloudEvents = false;
                this.serviceLocator.Events.CloudEventProcessingEnded.Publish(syncPoint);
            }
        }
    }
}
