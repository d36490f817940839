/*
 * Keeps one watcher for each locally mapped sync point. Watchers are added, replaced or dropped as
 * sync points are added, modified, deleted or about to be remotely wiped, and subclasses supply
 * the concrete watcher type T through AddWatcher, RemoveWatcher and UpdateWatcher. Initialize must
 * run first: it captures the services and subscribes the handlers, which run on the IO fiber. When
 * sync points first become ready, it adds watchers for every sync point in the set. The watchers
 * dictionary, keyed by sync point id, is the state every handler reads and changes.
 */
using System;
using System.Collections.Generic;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Retlang.Channels;

namespace Dordalor.Client.IO
{
	public abstract class BaseWatcher<T> : IWatcher, IInitializable
	{
		private static readonly ILog log =
			LogManager.GetLogger(typeof (BaseWatcher<>));

		public TimeSpan Delay { get; set; }

		protected ServiceLocator serviceLocator;
		protected IFileSystemAdapter fileSystem;
		protected ISyncPointSet syncPointSet;

		public virtual void Initialize(
			ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;
			fileSystem = serviceLocator.IO.FileSystemAdapter;
			syncPointSet = serviceLocator.Sync.SyncPointSet;
			
			serviceLocator.Sync.SyncPointAdded.Subscribe(
				this.serviceLocator.IO.Fiber.WithMessage("Add watcher for sync point"),
				BaseAddWatcher);
			
			serviceLocator.Sync.SyncPointModified.Subscribe(
				this.serviceLocator.IO.Fiber.WithMessage("Update watcher for sync point"),
				pair =>
					BaseUpdateWatcher(pair.Modified));
			
			serviceLocator.Sync.SyncPointDeleted.Subscribe(
				this.serviceLocator.IO.Fiber.WithMessage("Remove watcher for deleted sync point"),
				m =>
					BaseRemoveWatcher(m.OriginalSyncPoint));
			
			// This event is taken on the producer's thread, and the removal is passed to the IO
			// fiber's LockAndRun instead of being queued on the fiber like the other handlers.
			this.serviceLocator.Delete.WillRemoteWipeSyncPoint.SubscribeOnProducerThreads(
				syncPoint =>
					this.serviceLocator.IO.Fiber.LockAndRun("Remove watcher before remote wipe", () =>
						BaseRemoveWatcher(syncPoint)));

			serviceLocator.Sync.SyncPointsReady.SubscribeOnce(
				serviceLocator.IO.Fiber.WithMessage("Add watchers for ready sync points"),
				x =>
			{
				foreach (var syncPoint in syncPointSet)
				{
					BaseAddWatcher(syncPoint);
				}
			});
		}

		public virtual void RemoveAllWatchers()
		{
			foreach (var syncPoint in syncPointSet)
			{
				if (syncPoint.State.IsMapped())
				{
					BaseRemoveWatcher(syncPoint);
				}
			}
		}
		
		/// <summary>
		/// Returns true only for a MappedLocally sync point whose directory exists. A MappedLocally
		/// point with no directory is unmapped as a side effect, and any other state gives false.
		/// </summary>
		private bool CanWatch(SyncPoint syncPoint)
		{
			// Watching Syncpoints which are mapped locally but don't actually 
			// exist locally may cause problems.
			if (syncPoint.State == SyncPointState.MappedLocally)
			{
				if (fileSystem.GetDirectory(syncPoint.SyncPath).Exists)
				{
					return true;
				}
				syncPointSet.UnmapDueToNotFound(syncPoint.Id);
			}
			return false;
		}
		
		/// <summary>
		/// Runs the action and absorbs any exception without rethrowing. On failure it logs,
		/// publishes a CantSyncLocation alert, and unmaps the sync point if its directory is gone.
		/// </summary>
		void WarnIfCantMap(SyncPoint syncPoint, Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				log.Error($"Failed to map directory {syncPoint.Path} into {syncPointSet.GetNameForLogging(syncPoint.Id)}", ex);
				var m = new AlertMessage(AlertType.CantSyncLocation, syncPoint.SyncPath);
				serviceLocator.Events.AlertMessage.Publish(m);

				if (!fileSystem.GetDirectory(syncPoint.SyncPath).Exists)
				{
					syncPointSet.UnmapDueToNotFound(syncPoint.Id);
				}
			}
		}

		protected void BaseAddWatcher(
			SyncPoint syncPoint)
		{
			WarnIfCantMap(syncPoint, () =>
			{
				if (!CanWatch(syncPoint))
				{
					return;
				}
				
				// A second add for the same id keeps the existing watcher and publishes nothing.
				if (!watchers.ContainsKey(syncPoint.Id))
				{
					log.InfoFormat("Adding watcher for {0}", syncPoint.Path);
					watchers[syncPoint.Id] = AddWatcher(syncPoint.Path);

					serviceLocator.IO.SyncPointBeingWatched.Publish(syncPoint);
				}
			});
		}

		protected void BaseRemoveWatcher(
			SyncPoint syncPoint)
		{
			if (!watchers.TryGetValue(syncPoint.Id, out var watcher))
			{
				return;
			}

			log.InfoFormat("Removing watcher for {0}", syncPoint.Path);
			RemoveWatcher(watcher);
			watchers.Remove(syncPoint.Id);
		}

		protected IDictionary<SyncPointId, T> watchers = new Dictionary<SyncPointId, T>();
		/// <summary>
		/// Throws KeyNotFoundException for an id with no watcher, because the default dictionary
		/// indexer is used.
		/// </summary>
		public T GetWatcher(SyncPointId syncPointId)
		{
			return watchers[syncPointId];
		}

		protected abstract T AddWatcher(
			string path);

		protected abstract void RemoveWatcher(
			T watcher);

		protected abstract T UpdateWatcher(
			T watcher,
			string path);

		protected void BaseUpdateWatcher(
			SyncPoint syncPoint)
		{
			// A point that cannot be watched loses any watcher, and a watchable one without a
			// watcher gets one added. Otherwise the subclass's result replaces the entry; if
			// UpdateWatcher throws, the old watcher stays in place.
			if (CanWatch(syncPoint))
			{
				if (!watchers.TryGetValue(syncPoint.Id, out var watcher))
				{
					BaseAddWatcher(syncPoint);
					return;
				}

				WarnIfCantMap(syncPoint, () =>
				{
					watchers[syncPoint.Id] = UpdateWatcher(watcher, syncPoint.Path);
					serviceLocator.IO.SyncPointBeingWatched.Publish(syncPoint);
				});
			}
			else
			{
				BaseRemoveWatcher(syncPoint);
			}
		}
	}
}
