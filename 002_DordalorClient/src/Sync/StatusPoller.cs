/*
 * Polls one regional orchestration layer's status on the sync point set's fiber, either on a timer
 * or, after a 200 ms debounce, when a news feed or remote file lock event for the same layer
 * arrives. Each refresh reads the session status and may update batch size, policy, storage
 * endpoints, sync points and quotas. The first refresh signals the supplied reset event.
 * Per-sync-point event markers parsed from the status are compared with the previous poll's
 * markers, and a cloud-events notice is published for each sync point whose marker changed.
 */
namespace Dordalor.Client.Sync
{
    using Resources = Dordalor.Client.Properties.Resources;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using Retlang.Channels;
	using Events;
	using Rest;
	using log4net;

	public class StatusPoller : IDisposable
	{
		#region Constants and Fields

		private static readonly ILog log = LogManager.GetLogger(typeof(StatusPoller));

		public static readonly TimeSpan WEBSOCKET_EVENT_NAGLE_DELAY = TimeSpan.FromMilliseconds(200);
		public static readonly TimeSpan DEFAULT_POLL_INTERVAL = TimeSpan.FromSeconds(10);
		private static readonly char[] MAPPED_SYNCPOINT_ID_SPLIT = { ':' };
		private static readonly char[] MAPPED_SYNCPOINT_STATUS_SPLIT = { ';' };
		/// <summary>
		/// Sentinel stored for mapped sync points that have no entry in the status string; it is
		/// compared by reference so the error is logged once per gap rather than on every poll.
		/// </summary>
		private static readonly object MISSING_EVENT = new object();
		
		private readonly ServiceLocator serviceLocator;
		private readonly ISyncPointSet syncPointSet;
		private readonly ISession session;
		private readonly bool homeROL;

		private readonly IChannel<object> startStatusPollerChannel = new Channel<object>();
		/// <summary>
		/// Stays true until the first RefreshStatus completes; it forces a sync point load and
		/// makes that load signal the reset event instead of refreshing quotas.
		/// </summary>
		private bool first = true;

		private CallBackPoller statusPoller;
		
		private readonly List<IDisposable> subscriptions = new List<IDisposable>();
		
		private readonly ManualResetEvent manualResetEvent;
		/// <summary>
		/// Guarded by sync together with Dispose, so RefreshStatus never calls Set on an event that
		/// Dispose has already disposed.
		/// </summary>
		private bool isManualResetEventDisposed;
		private readonly object sync = new object();

		/// <summary>
		/// Markers from the previous poll, replaced wholesale at the end of each refresh.
		/// </summary>
		private Dictionary<SyncPointId, object> lastEvents = new Dictionary<SyncPointId, object>();

		#endregion

		#region Construction

		public StatusPoller(ServiceLocator serviceLocator,
			int regionalOrchestrationLayerId,
			bool homeROL,
			ManualResetEvent manualResetEvent)
		{
			this.serviceLocator = serviceLocator;
			this.syncPointSet = serviceLocator.Sync.SyncPointSet;
			this.session = serviceLocator.Sync.Session;
			this.RegionalOrchestrationLayerId = regionalOrchestrationLayerId;
			this.homeROL = homeROL;
			this.manualResetEvent = manualResetEvent;
			
			this.subscriptions.Add(serviceLocator.Events.NewsFeedEvent.SubscribeOnProducerThreads(CompareAndPublishToStartStatusPollerChannel));

			this.subscriptions.Add(serviceLocator.Events.FileLock_LockAddedOnRemoteComputer.SubscribeOnProducerThreads(CompareAndPublishToStartStatusPollerChannel));
			this.subscriptions.Add(serviceLocator.Events.FileLock_LockUpdatedOnRemoteComputer.SubscribeOnProducerThreads(CompareAndPublishToStartStatusPollerChannel));
			this.subscriptions.Add(serviceLocator.Events.FileLock_LockRemovedOnRemoteComputer.SubscribeOnProducerThreads(CompareAndPublishToStartStatusPollerChannel));
			
			// SubscribeToLast collapses a burst of publications within the delay into one
			// StartStatusPoller call on the fiber.
			this.subscriptions.Add(startStatusPollerChannel.SubscribeToLast(serviceLocator.Sync.SyncPointSet.Fiber, args => StartStatusPoller(), WEBSOCKET_EVENT_NAGLE_DELAY));

			// RefreshStatus returns the interval taken from the status, or TimeSpan.MaxValue while
			// an unlink is under way.
			statusPoller = new CallBackPoller(RefreshStatus);
			statusPoller.Initialize(serviceLocator, this.serviceLocator.Sync.SyncPointSet.Fiber);
			statusPoller.Interval = DEFAULT_POLL_INTERVAL;
		}

		#endregion

		#region Destruction

		public void Dispose()
		{
			this.Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (this.sync)
				{
					foreach (var subscription in this.subscriptions)
					{
						subscription.Dispose();
					}
					this.subscriptions.Clear();

					if (this.statusPoller != null)
					{
						this.statusPoller.Dispose();
						this.statusPoller = null;
					}

					if (this.manualResetEvent != null)
					{
						this.manualResetEvent.Dispose();
						this.isManualResetEventDisposed = true;
					}
				}
			}
		}

		#endregion
		#region Properties

		public int RegionalOrchestrationLayerId { get; }

		#endregion
		#region Implementation

		private void CompareAndPublishToStartStatusPollerChannel(NewsFeedEventMessage newsfeedMessage)
		{
			// Events for any other layer are ignored.
			if (newsfeedMessage.SyncPointId.RegionalOrchestrationLayerId != this.RegionalOrchestrationLayerId)
			{
				return;
			}

			this.startStatusPollerChannel.Publish(null);
		}

		private void CompareAndPublishToStartStatusPollerChannel(FileLockEventMessage fileLockEventMessage)
		{
			if (fileLockEventMessage.SyncPointId.RegionalOrchestrationLayerId != this.RegionalOrchestrationLayerId)
			{
				return;
			}
			this.startStatusPollerChannel.Publish(null);
		}
		
		public void StartStatusPoller()
		{
			var poller = this.statusPoller;
			if (poller != null)
			{
				poller.StartPolling();
			}
		}

		public void EnqueueStatusPoller(bool unitTestMode = false)
		{
			if (unitTestMode)
			{
				this.StartStatusPoller();
			}
			else
			{
				// Runs StartPolling on the same fiber as the debounced events; unit test mode
				// calls it synchronously instead.
				this.serviceLocator.Sync.SyncPointSet.Fiber.Enqueue(this.statusPoller.StartPolling);
			}
		}

		public void StopStatusPoller()
		{
			this.statusPoller.CancelTimer();
		}

		protected TimeSpan RefreshStatus()
		{
			if (this.serviceLocator.Settings.RegistrySettings.UnlinkInitiated)
			{
				log.Warn(Resources.StatusPoller_RefreshStatus_Will_not_refresh_status_while_computer_being_unlinked__waiting_for_SelfWipe);
				return TimeSpan.MaxValue;
			}
			var localSyncPoints = syncPointSet.Where(sp => sp.State.IsMapped() &&
										 sp.Id.RegionalOrchestrationLayerId == this.RegionalOrchestrationLayerId).ToArray();
			var status = session.GetStatus(this.RegionalOrchestrationLayerId, true);
			
			// Only the home layer's status sets the submitter's batch size.
			if (this.RegionalOrchestrationLayerId == this.serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer.Id)
			{
				this.serviceLocator.Sync.Submitter.MaxBatchSize = status.MaxBatchSize;
			}
			
			if (this.first)
			{
				// Forces the sync point branch on the first poll, so sync points and storage
				// endpoints load whatever the server reported.
				status.Syncpoint = true;
			}
			
			if (status.Policy && this.homeROL)
			{
				session.UpdatePolicy(true);
			}

			if (status.Syncpoint)
			{
				this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoints(this.RegionalOrchestrationLayerId, status.Syncpoint);
			}

			if (status.Syncpoint || status.RemoteWipeSyncpoints)
			{
				syncPointSet.GetSyncPoints(this.RegionalOrchestrationLayerId);

				// The first load releases whoever waits on the reset event; later loads refresh
				// quotas instead.
				if (this.first)
				{
					lock (this.sync)
					{
						if (this.manualResetEvent != null &&
							!this.isManualResetEventDisposed)
						{
							this.manualResetEvent.Set();
						}
					}
				}
				else
				{
					this.serviceLocator.Sync.QuotaState.RefreshQuotas(this.RegionalOrchestrationLayerId);
				}									
			}

			this.first = false;


			// Keeps only sync points still in the set after GetSyncPoints, so removed ones get no
			// MISSING_EVENT entry or error.
			localSyncPoints = localSyncPoints.Where(sp => this.serviceLocator.Sync.SyncPointSet.HasSyncPointWithId(sp.Id)).ToArray();


			var syncpointEvents = GetSyncpointEvents(localSyncPoints, status);
			CheckAndPublishNewCloudEventsAvailable(syncpointEvents);
			// Sync points absent from this poll drop out of the history; their disappearance
			// publishes nothing.
			this.lastEvents = syncpointEvents;
			
			// Interval is in seconds.
			return TimeSpan.FromSeconds(status.Interval);
			
		}

		private Dictionary<SyncPointId, object> GetSyncpointEvents(SyncPoint[] mappedSyncPoints, Status status)
		{
			// For example, "12:a;13:b;" splits into "12:a" and "13:b" (the empty trailing entry is
			// dropped), giving id 12 with marker "a" and id 13 with "b". Entries without ':' or
			// with a non-numeric id are skipped, and for a duplicate id the last entry wins.
			var statusEntries = (status.MappedSyncpointStatus ?? String.Empty).
				Split(MAPPED_SYNCPOINT_STATUS_SPLIT, StringSplitOptions.RemoveEmptyEntries);
			var syncpointEvents = new Dictionary<SyncPointId, object>(statusEntries.Length);
			foreach (var entry in statusEntries)
			{
				var split = entry.Split(MAPPED_SYNCPOINT_ID_SPLIT);
				long id;
				if (split.Length >= 2 && long.TryParse(split[0], out id))
				{
					var syncPointId = new SyncPointId(id, this.RegionalOrchestrationLayerId);
					syncpointEvents[syncPointId] = split[1];
				}
			}

			// A mapped sync point without an entry is logged when it was present or unseen on the
			// previous poll, then marked MISSING_EVENT.
			foreach (var sp in mappedSyncPoints.Where(sp => !syncpointEvents.ContainsKey(sp.Id)).ToArray())
			{
				object oldValue = null;
				lastEvents.TryGetValue(sp.Id, out oldValue);
				if (oldValue != MISSING_EVENT)
				{
					log.ErrorFormat(Resources.StatusPoller_GetSyncpointEvents_For_SyncPoint__0__received_no_event, sp);
				}
				syncpointEvents[sp.Id] = MISSING_EVENT;
			}
			return syncpointEvents;
		}

		private void CheckAndPublishNewCloudEventsAvailable(Dictionary<SyncPointId, object> syncpointEvents)
		{
			foreach (var kvp in syncpointEvents)
			{
				var syncpointId = kvp.Key;
				var newValue = kvp.Value;
				object oldValue = null;
				lastEvents.TryGetValue(syncpointId, out oldValue);
				// Strings compare by value and the sentinel by reference; a sync point with no
				// previous value counts as changed and is published.
				if (!Equals(newValue, oldValue))
				{
					serviceLocator.CloudEvents.NewCloudEventsAvailable.Publish(syncpointId);
				}
			}
		}

		public void Poll()
		{
			// Queues a refresh outside the timer; the returned interval is discarded.
			this.serviceLocator.Sync.SyncPointSet.Fiber.Enqueue(() => this.RefreshStatus());
		}

		#endregion
	}
}
